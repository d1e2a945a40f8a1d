/*
 * Holds the build timestamp string that SystemConfig.GetCompileVersion parses.
 */
namespace AlvaTro
{
    public class SystemCompile
    {
        /**
        * 时间格式为这种格式：2016-03-31 周四 22:49:47.92
        */
        public static readonly string CompileTime = "2022/10/11 周二 14:41:04.20";
    }
}
