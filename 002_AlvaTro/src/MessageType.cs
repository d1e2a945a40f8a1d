/*
 * Defines a closed set of named integer codes for classifying messages, numbered 0 through 91 with
 * no gaps. Every member has an explicit number, so its value does not depend on its position.
 * Moving or inserting a line leaves existing codes unchanged. Renumbering a member changes which
 * name any stored or exchanged integer maps to. No logic lives here; the enum only supplies the
 * vocabulary of values.
 */
namespace AlvaTro
{
    /// <summary>
    /// Casting any int to this enum succeeds even when the int is outside 0 to 91. Enum.IsDefined
    /// returns false for such values, so range checks fall to the code that converts incoming
    /// numbers.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Zero is default(MessageType), so an uninitialised field or a new array element reads as
        /// NONE rather than as one of the real kinds.
        /// </summary>
        NONE = 0,
        BASE = 1,
        NO_LOGIN = 2,
        HEARTBEAT = 3,
        TEST = 4,
        ON_OPEN = 5,
        ON_ERROR = 6,
        ON_CLOSE = 7,
        DEVICE_APPLY = 8,
        DEVICE_START = 9,
        TOKEN = 10,
        LOGIN = 11,
        LOGOUT = 12,
        STAT_TYPE = 13,
        ADD_ROBOT_LOG = 14,
        LANGUAGE = 15,
        LOGIN_CARD = 16,
        CLIENT_CONFIG = 17,
        PUBLIC_API = 18,
        ADD_PRODUCT = 19,
        GET_PRODUCT_BY_BARCODE = 20,
        ADD_REPLENISHMENT_REQUEST = 21,
        GET_REPLENISHMENT_REQUEST = 22,
        CANCEL_REPLENISHMENT_REQUEST = 23,
        UPDATE_REPLENISHMENT_REQUEST = 24,
        ADD_PICK_REQUEST = 25,
        GET_PICK_REQUEST = 26,
        CANCEL_PICK_REQUEST = 27,
        UPDATE_PICK_REQUEST = 28,
        GET_INVENTORY_BY_PRODUCT_BARCODE = 29,
        GET_INVENTORY_BY_RACKID = 30,
        UPDATE_INVENTORY_BY_PRODUCT_RACK_BARCODE = 31,
        GET_RECEIVE_LIST_REQUEST = 32,
        GET_DELIVERY_LIST_REQUEST = 33,
        GET_DELIVERY_ITEM_LIST_REQUEST = 34,
        GET_RECEIVE_ITEM_LIST_REQUEST = 35,
        GET_ALL_INVENTORY_REQUEST = 36,
        QUERY_SEARCH_INVENTORY = 37,
        EXECUTE_GROUP_RECEIVE_REQUEST = 38,
        EXECUTE_GROUP_DELIVERY_REQUEST = 39,
        GET_PICK_TYPE_REQUEST = 40,
        OPERATION_STATUS_REQUEST = 41,
        OPERATION_OPERATION_AUTO = 42,
        OPERATION_OPERATION_TYPE = 43,
        OPERATION_STATUS_DATA_POST = 44,
        OPERATION_ROBOT_STATUS = 45,
        OPERATION_RECEIVE_INFO = 46,
        OPERATION_RECEIVE_POD_LAYOUT = 47,
        OPERATION_RECEIVE_ROBOT_STATUS = 48,
        OPERATION_RECEIVE_SCAN_BARCODE = 49,
        OPERATION_RECEIVE_ENTER_QTY = 50,
        OPERATION_RECEIVE_COMPLETE_CONFIRM = 51,
        GET_OPERATION_RECEIVE_COMPLETE_STATUS = 52,
        OPERATION_DELIVERY_INFO = 53,
        OPERATION_DELIVERY_POD_LAYOUT = 54,
        OPERATION_DELIVERY_ROBOT_STATUS = 55,
        OPERATION_DELIVERY_SCAN_BARCODE = 56,
        OPERATION_DELIVERY_ENTER_QTY = 57,
        OPERATION_BIN_LIST = 58,
        GET_RACK_SIDE_CONTAINER = 59,
        OPERATION_RECEIVE_SAME_ITEMS = 60,
        OPERATION_DELIVERY_SAME_ITEMS = 61,
        OPERATION_CYCLE_SAME_ITEMS = 62,
        OPERATION_BIND_BIN_BAR_CODE = 63,
        OPERATION_DELIVERY_SHORTAGE = 64,
        GET_CONFIG_REQUEST = 65,
        POST_COLUMNS_CONFIG = 66,
        POST_USER_CONFIG = 67,
        RECEIVE_SELECT_ROW = 68,
        DELIVERY_SELECT_ROW = 69,
        RECEIVE_SELECT_ALL_ROW = 70,
        DELIVERY_SELECT_ALL_ROW = 71,
        OPERATION_RECEIVE_COMPLETE_BATCH = 72,
        OPERATION_DELIVERY_COMPLETE_BATCH = 73,
        OPERATION_CYCLE_COMPLETE_BATCH = 74,
        OPERATION_COMPLETE_BIN_BAR_CODE = 75,
        GET_CYCLE_LIST_PAGE_REQUEST = 76,
        CYCLE_SELECT_ALL_ROW = 77,
        CYCLE_SELECT_ROW = 78,
        OPERATION_RECEIVE_SHORTAGE = 79,
        OPERATION_RECEIVE_RACK_FULL = 80,
        RECEIVE_LIST_DYNAMIC = 81,
        EXECUTE_GROUP_CYCLE_REQUEST = 82,
        OPERATION_CYCLE_INFO = 83,
        OPERATION_CYCLE_POD_LAYOUT = 84,
        OPERATION_CYCLE_ROBOT_STATUS = 85,
        OPERATION_CYCLE_SCAN_BARCODE = 86,
        OPERATION_CYCLE_ENTER_QTY = 87,
        OPERATION_CYCLE_COMPLETE_CONFIRM = 88,
        OPERATION_CYCLE_CONFIRM_QTY = 89,
        SYSTEM = 90,
        /// <summary>
        /// PING holds the highest code, 91, so a new member needs 92 or above. C# lets two names
        /// share one number without any error, so reusing a value would silently make them
        /// indistinguishable.
        /// </summary>
        PING = 91,
    }
}
