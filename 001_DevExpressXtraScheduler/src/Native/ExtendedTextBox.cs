/*
 * Provides the two controls the scheduler uses to edit an appointment's subject in place, along
 * with the DevExpress editor plumbing for the richer one. ExtendedTextBox is a skinned memo editor
 * registered under the name in RepositoryItemExtendedTextBox. That registration ties it to
 * ExtendedTextBoxViewInfo for layout and hit testing, and to ExtendedTextBoxPainter for drawing.
 * The view info insets the text area by a DPI-scaled padding whose tall top strip holds a close
 * glyph taken from the current skin; the painter fills the frame and draws that glyph, and a mouse
 * release on it raises CloseButtonClick. TransparentBackColorReadyTextBox is a plain WinForms
 * alternative, and both follow the same call order: Initialize while hidden, Activate with a
 * subject, then Deactivate.
 */
#region #using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraScheduler.Accessibility;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
#endregion

namespace DevExpress.XtraScheduler.Native {
    #region ExtendedTextBox

    [
    ComVisible(false),
    DXToolboxItem(false)]
    public class ExtendedTextBox : MemoEdit, IInplaceEditor {
        /// <summary>
        /// Runs the registration before the first instance exists, so lookups by EditorTypeName
        /// find the view info and painter bound to this class.
        /// </summary>
        static ExtendedTextBox() {
            RepositoryItemExtendedTextBox.RegisterCustomEdit();
        }
        public ExtendedTextBox()
            : base() {
        }

        #region Properties

        public override string EditorTypeName { get { return RepositoryItemExtendedTextBox.EditorName; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemExtendedTextBox Properties { get { return base.Properties as RepositoryItemExtendedTextBox; } }

        protected ExtendedTextBoxViewInfo ViewInfo { get { return base.ViewInfo as ExtendedTextBoxViewInfo; } }

        #endregion

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // A press outside every hit area (HitTest None, see CalcHitInfo) raises LostFocus on
            // the editor, which the owning in-place editor treats as a commit.
            EditHitInfo hitInfo = ViewInfo.CalcHitInfo(e.Location);
            if (hitInfo.HitTest == EditHitTest.None)
                OnLostFocus(EventArgs.Empty);
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            EditHitInfo hitInfo = ViewInfo.CalcHitInfo(e.Location);
            // Only a release on the close glyph counts; the mouse args are passed on so handlers
            // can check which button was used.
            if (hitInfo.HitTest == EditHitTest.Button) 
                OnCloseButtonMouseClick(e);
        }
        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            // Copies the parent's look and feel so skin colors and the close glyph match it; a
            // parent that does not implement ISupportLookAndFeel, or no parent at all, leaves the
            // current style in place.
            ISupportLookAndFeel lookAndFeelHolder = Parent as ISupportLookAndFeel;
            if (lookAndFeelHolder == null)
                return;
            LookAndFeel.Assign(lookAndFeelHolder.LookAndFeel);
        }

        public event MouseEventHandler CloseButtonClick;
        protected virtual void OnCloseButtonMouseClick(MouseEventArgs e) {
            if (CloseButtonClick == null)
                return;
            CloseButtonClick(this, e);
        }
        public void Initialize(SchedulerInplaceEditorEventArgs inplaceEditorArgs) {
            // Stays hidden until Activate; HideSelection true hides the selection while the editor
            // is unfocused.
            this.Visible = false;
            Properties.HideSelection = true;
            this.Parent = (Control)inplaceEditorArgs.Control;
            Properties.Appearance.BackColor = inplaceEditorArgs.BackColor;
            Properties.Appearance.BackColor2 = inplaceEditorArgs.BackColor2;
            Properties.Appearance.ForeColor = inplaceEditorArgs.ForeColor;
            Properties.Appearance.Font = inplaceEditorArgs.Font;
            this.Bounds = inplaceEditorArgs.Bounds;
            AccessibleName = AccSchedulerLocalizer.GetString(AccSchedulerStringId.AppiontmentIsBeingEdited);
            AccessibleRole = AccessibleRole.Document;
           }
        public void Activate(string subject, bool isNewAppointment) {
            this.Text = subject;
            this.Visible = true;
            Focus();
            // A new appointment gets the caret after the text with nothing selected; an existing
            // one has its whole subject selected, so typing replaces it.
            if (isNewAppointment) {
                SelectionLength = 0;
                SelectionStart = Text.Length;
            }
            else {
                SelectAll();
            }
        }
        public void Deactivate() {
            this.Visible = false;
        }
        public string GetSubject() {
            return this.Text;
        }
        public void SetBounds(Rectangle bounds) {
            this.Bounds = bounds;
        }
 
        #region IInplaceEditor Members

        /// <summary>
        /// The interface events forward to the control's own LostFocus and KeyDown, so handlers
        /// attached through IInplaceEditor receive the standard control events.
        /// </summary>
        event EventHandler IInplaceEditor.LostFocus { add { LostFocus += value; } remove { LostFocus -= value; } }
        event KeyEventHandler IInplaceEditor.KeyDown { add { KeyDown += value; } remove { KeyDown -= value; } }

        #endregion
    }

    #endregion

    #region RepositoryItemExtendedTextBox
    [UserRepositoryItem("RegisterExtendedTextBox")]
    public class RepositoryItemExtendedTextBox : RepositoryItemMemoEdit {
        #region Static
        public const string EditorName = "CustomEdit";
        static RepositoryItemExtendedTextBox() {
            RegisterCustomEdit();
        }
        #endregion
        public RepositoryItemExtendedTextBox() : base() {
            this.ScrollBars = ScrollBars.None;
        }
        public override string EditorTypeName { get { return EditorName; } }
        /// <summary>
        /// Binds the editor name to the editor, repository item, view info and painter types; the
        /// category groups it under the scheduler.
        /// </summary>
        public static void RegisterCustomEdit() {
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo(EditorName, typeof(ExtendedTextBox), typeof(RepositoryItemExtendedTextBox),
                    typeof(ExtendedTextBoxViewInfo), new ExtendedTextBoxPainter(), false) { Category = "SchedulerControl" }
                );
        }
        public override void Assign(RepositoryItem item) {
            // BeginUpdate and EndUpdate batch the property changes made by base.Assign into one
            // update; the finally block makes EndUpdate run even if Assign throws.
            this.BeginUpdate();
            try {
                base.Assign(item);
                RepositoryItemExtendedTextBox source = item as RepositoryItemExtendedTextBox;
            }
            finally{
                this.EndUpdate();
            }
        }
    }
    #endregion

    #region ExtendedTextBoxViewInfo
    public class ExtendedTextBoxViewInfo : MemoEditViewInfo {
        /// <summary>
        /// Both cached fields are built lazily on first use and cleared by StyleChanged.
        /// </summary>
        AppearanceDefaultInfo selectionAppearance;
        SkinElement closeButtonSkinElement;
        public ExtendedTextBoxViewInfo(RepositoryItem item)
            : base(item) {
            // Paired with UnsubscribeEvents in Dispose, so skin changes reset the caches for as
            // long as this view info lives.
            SubscribeEvents();
        }

        public override void CalcViewInfo(Graphics g) {
            base.CalcViewInfo(g);
            // Computed after the base layout because CalcCloseButton reads the freshly set Bounds.
            CloseButtonBounds = CalcCloseButton();
        }
        protected override System.Drawing.Rectangle CalcMaskBoxRect(System.Drawing.Rectangle content, ref Rectangle contextImageBounds) {
            // The text area is the content rectangle shrunk by MaskPadding, and contextImageBounds
            // is not used. With scale 1 and content (0,0,200,100), the result is (3,25,192,70).
            return new Rectangle(content.X + MaskPadding.Left, content.Top + MaskPadding.Top, content.Width - MaskPadding.Horizontal, content.Height - MaskPadding.Vertical);
        }
        protected ExtendedTextBox Editor { get { return OwnerEdit as ExtendedTextBox; } }
        protected float ScaleFactor { get { return DpiProvider.Default.DpiScaleFactor; } }
        /// <summary>
        /// Left, top, right and bottom are in pixels, scaled by DPI and truncated to int: 3,25,5,5
        /// at scale 1 and 4,37,7,7 at scale 1.5. The 25-pixel top strip is where CalcCloseButton
        /// places the glyph.
        /// </summary>
        protected Padding MaskPadding { get { return new Padding((int)(3 * ScaleFactor), (int)(25f * ScaleFactor), (int)(5f * ScaleFactor), (int)(5f * ScaleFactor)); } }

        public override void Dispose() {
            UnsubscribeEvents();
            base.Dispose();
        }
        protected virtual void SubscribeEvents() {
            LookAndFeel.StyleChanged += new EventHandler(StyleChanged);
        }
        protected virtual void UnsubscribeEvents() {
            // Skips detaching when LookAndFeel is already null.
            if(LookAndFeel != null)
                LookAndFeel.StyleChanged -= new EventHandler(StyleChanged);
        }
        /// <summary>
        /// Drops the cached skin element and selection appearance so the next paint picks them
        /// up from the new skin.
        /// </summary>
        protected void StyleChanged(object sender, EventArgs e) {
            this.closeButtonSkinElement = null;
            this.selectionAppearance = null;
        }

        public override EditHitInfo CalcHitInfo(Point p) {
            ExtendedTextBoxEditHitInfo hitInfo = CreateHitInfo(p) as ExtendedTextBoxEditHitInfo;
            if (hitInfo == null)
                return new EditHitInfo();
            // Checks run from outer to inner and each overrides the last, so the close glyph beats
            // the text area, which beats the rest of the bounds. A point outside Bounds keeps its
            // initial hit test.
            if (Bounds.Contains(p))
                hitInfo.SetHitTest(EditHitTest.TextEdit); 
            if (MaskBoxRect.Contains(p))
                hitInfo.SetHitTest(EditHitTest.Text);
            if (CloseButtonBounds.Contains(p))
                hitInfo.SetHitTest(EditHitTest.Button);
            return hitInfo;
        }
        protected override EditHitInfo CreateHitInfo(Point p) {
            return new ExtendedTextBoxEditHitInfo(p);
        }
        protected virtual AppearanceDefaultInfo SelectionAppearance {
            get {
                // Built from the skin with centered horizontal alignment on first use, and rebuilt
                // after StyleChanged clears it.
                if (selectionAppearance == null)
                    selectionAppearance = HeaderAppearanceSkinHelper.CreateSelectionAppearance(LookAndFeel, HorzAlignment.Center);
                return selectionAppearance;
            }
        }

        public Color GetBorderColor() {
            // When BackColor2 is empty, the skin's selection color is used instead. The painter
            // fills the whole editor with this color, which makes it the frame seen around the
            // text area.
            return Editor.Properties.Appearance.BackColor2.IsEmpty ? SelectionAppearance.DefaultAppearance.BackColor : Editor.Properties.Appearance.GetBackColor2();
        }

        public Rectangle CloseButtonBounds { get; set; }
        protected virtual Rectangle CalcCloseButton() {
            SkinElement element = GetCloseButtonSkinElement();
            Size size = element.Glyph.ImagePartSize;
            // Centers the glyph vertically in the top strip of MaskPadding and uses the same gap
            // from the side edge. With top 25 and a 16-pixel glyph, margin is 4; for Bounds
            // (0,0,200,100) the button is (180,4,16,16), or (4,4,16,16) when right to left.
            int margin = (MaskPadding.Top - size.Height) / 2;
            int x = RightToLeft ? (Bounds.Left + margin) : (Bounds.Right - size.Width - margin);
            return new Rectangle(x, Bounds.Top + margin, size.Width, size.Height);
        }

        /// <summary>
        /// Caches the lookup; StyleChanged clears the cache so the next access reads the new skin.
        /// </summary>
        protected virtual SkinElement CloseButtonSkinElement { get { return this.closeButtonSkinElement ?? (this.closeButtonSkinElement = GetCloseButtonSkinElement()); } }
        public Image GetCloseButtonImage() {
            if (CloseButtonSkinElement == null)
                return null;
            // Uses the image at index 1 of the glyph's image collection. With no skin element
            // there is no image, and the painter then draws no button.
            ImageCollection images = CloseButtonSkinElement.Glyph.GetImages();
            return images.Images[1];
        }
        protected virtual SkinElement GetCloseButtonSkinElement() {
            if (LookAndFeel == null)
                return null;
            // Prefers the docking skin's active document-group tab button and falls back to the
            // tab header button when that skin has no such element.
            return DockingSkins.GetSkin(LookAndFeel)[DockingSkins.SkinDocumentGroupActiveTabPageButton] ??
                TabSkins.GetSkin(LookAndFeel)[TabSkins.SkinTabHeaderButton];
        }
    }
    #endregion
    #region ExtendedTextBoxPainter
    class ExtendedTextBoxPainter : MemoEditPainter {
        /// <summary>
        /// Does not call the base Draw: it fills the background first and then draws the close
        /// glyph, so the glyph ends up on top.
        /// </summary>
        public override void Draw(ControlGraphicsInfoArgs info) {
            DrawBackground(info);
            DrawCloseButton(info);
        }

        protected virtual void DrawBackground(ControlGraphicsInfoArgs info) {
            ExtendedTextBoxViewInfo textViewInfo = info.ViewInfo as ExtendedTextBoxViewInfo;
            info.Cache.FillRectangle(info.Cache.GetSolidBrush(textViewInfo.GetBorderColor()), info.Bounds);
        }
        protected virtual void DrawCloseButton(ControlGraphicsInfoArgs info) {
            ExtendedTextBoxViewInfo textViewInfo = info.ViewInfo as ExtendedTextBoxViewInfo;
            Image closeButtonImage = textViewInfo.GetCloseButtonImage();
            if (closeButtonImage == null)
                return;
            info.Cache.DrawImage(textViewInfo.GetCloseButtonImage(), textViewInfo.CloseButtonBounds);
        }
    }
    #endregion
    #region ExtendedTextBoxEditHitInfo
    class ExtendedTextBoxEditHitInfo : EditHitInfo {
        public ExtendedTextBoxEditHitInfo(Point hitPoint)
            : base(hitPoint) {
        }
        /// <summary>
        /// Public entry to the base SetHitTest, used by ExtendedTextBoxViewInfo.CalcHitInfo.
        /// </summary>
        public void SetHitTest(EditHitTest hitTest) {
            base.SetHitTest(hitTest);
        }
    }
    #endregion
    #region TransparentBackColorReadyTextBox

    [
    ComVisible(false),
    DXToolboxItem(false)]
    public class TransparentBackColorReadyTextBox : TextBox, IInplaceEditor {
        #region Constructors
        public TransparentBackColorReadyTextBox()
            : base() {
            // Lets a BackColor with transparency from the scheduler be assigned; WinForms rejects
            // such colors on controls without this style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        #endregion


        #region IInplaceEditor Members

        event KeyEventHandler IInplaceEditor.KeyDown { add { KeyDown += value; } remove { KeyDown -= value; } }
        event EventHandler IInplaceEditor.LostFocus { add { LostFocus += value; } remove { LostFocus -= value; } }

        public event MouseEventHandler CloseButtonClick;
        protected virtual void OnCloseButtonMouseClick(MouseEventArgs e) {
            if (CloseButtonClick == null)
                return;
            CloseButtonClick(this, e);
        }

        public void Initialize(SchedulerInplaceEditorEventArgs inplaceEditorArgs) {
            Visible = false;
            // Multiline with no border. Unlike ExtendedTextBox, HideSelection false keeps the
            // selection visible after focus leaves.
            Multiline = true;
            HideSelection = false;
            BorderStyle = BorderStyle.None;
            Parent = inplaceEditorArgs.Control;
            BackColor = inplaceEditorArgs.BackColor;
            ForeColor = inplaceEditorArgs.ForeColor;
            Font = inplaceEditorArgs.Font;
            Bounds = inplaceEditorArgs.Bounds;
       
            AccessibleName = AccSchedulerLocalizer.GetString(AccSchedulerStringId.AppiontmentIsBeingEdited);
            AccessibleRole = AccessibleRole.Document;
        }
    
        public void Activate(string subject, bool isNewAppointment) {
            Text = subject;
            Visible = true;
            Focus();
            if (isNewAppointment) {
                SelectionLength = 0;
                SelectionStart = Text.Length;
            }
            else {
                SelectAll();
            }
        }
        public void Deactivate() {
            Visible = false;
        }
        public string GetSubject() {
            return Text;
        }
        public void SetBounds(Rectangle bounds) {
            Bounds = bounds;
        }

        #endregion
    }
    #endregion
}
