// CommonLib: written from what SBCommonLib calls of it.
namespace CommonLib
{
    public enum REC_STATUS
    {
        NONE = 0,
        ERROR_INVALID_PASSWORD,
        ERROR_CANNOT_CREATE_NAS_DRIVE,
    }

    public enum RECORD_FILE_TYPE
    {
        NONE = 0,
    }

    /// <summary>
    /// The seven event types of SBBackupListItemXMLEventType, and the emotional event that a sound
    /// event brings along.
    /// </summary>
    public enum RECORD_TYPE
    {
        RECORD_EVENT_SENSOR,
        RECORD_EVENT_MOTION,
        RECORD_CONTINUOUS,
        RECORD_EVENT_VIDEO_LOSS,
        RECORD_EVENT_IV,
        RECORD_MANUAL,
        RECORD_EVENT_SOUND,
        RECORD_EVENT_EMOTIONAL,
    }

    public enum DATE_OF_WEEK
    {
        NONE = 0,
    }

    public enum SCHEDULE_BACKUP_STATUS
    {
    }

    public enum CONFMAN_ERR
    {
        SUCCESS = 0,
        ERR_REQUEST_FAILED,
        INPUT_STRING_ERROR,
        UNKNOWN_ERROR,
    }

    public enum SB_CMD_TYPE
    {
        APPLY_BACKUP_LIST = 1,
        DISPLAY_STATUS = 3,
        STOP_DISPLAY_STATUS = 4,
        INIT_SCHEDULE_BACKUP = 5,
        CHANGE_LANGUAGE = 6,
        CHANGE_DEVICE_NAME = 7,
    }

    public enum REQ_TYPE
    {
        REQ_LOGIN,
        REQ_GET_STATUS,
        REQ_STOP_GET_STATUS,
        REQ_INIT_BACKUP,
        REQ_CHANGE_LANGUAGE,
        REQ_CHANGE_DISPLAY_NAME,
    }

    /// <summary>
    /// Cast from the number stored under COMMON\Language.
    /// </summary>
    public enum LANGUAGE_TYPE
    {
    }
}
