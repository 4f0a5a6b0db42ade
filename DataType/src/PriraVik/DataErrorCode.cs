namespace PriraVik
{
    public static class DataErrorCode
    {
        public enum USBDataErrorCode
        {
            USB_DATA_NULL,
            USB_DATA_SUCCESS,
            USB_DATA_CRC_ERROR,
            USB_DATA_LENGTH_ERROR,
            /// <summary>
            /// Implicit numbering would also give 4. The next member jumps to 1025, so
            /// USB_DATA_PASSIVE_02 to _08 take 1026 to 1032.
            /// </summary>
            USB_DATA_PASSIVE = 4,
            USB_DATA_PASSIVE_01 = 1025,
            USB_DATA_PASSIVE_02,
            USB_DATA_PASSIVE_03,
            USB_DATA_PASSIVE_04,
            USB_DATA_PASSIVE_05,
            USB_DATA_PASSIVE_06,
            USB_DATA_PASSIVE_07,
            USB_DATA_PASSIVE_08,
            /// <summary>
            /// These two are explicit, unrelated to the run above. Keep them unchanged so existing
            /// results still match.
            /// </summary>
            USB_DATA_DEV_II = 139810,
            USB_DATA_DEV_OBD = 209715,
            USB_SetCAN_Incorrect_Format
        }
    }
    /// <summary>
    /// Numbering starts at 1, so default(DevStatusType) is 0, which matches no member. NotConnect
    /// is 8.
    /// </summary>
    public enum DevStatusType
    {
        OpenFail = 1,
        OpenSuccess,
        CloseFail,
        CloseSuccess,
        SendDataFail,
        ConnectNormal,
        ConnectLost,
        NotConnect
    }
    public enum DevType
    {
        /// <summary>
        /// NONO is 0 and so is the default value of a DevType field.
        /// </summary>
        NONO,
        Serial,
        USB,
        OBD,
        HBII,
        Ebaby
    }
    /// <summary>
    /// Members are not in value order, and each implicit one is one more than the line before it.
    /// For example, PUBLIC_blacklist is 131 and Decode_DecodeSuccse is 8514.
    /// </summary>
    public enum ZALDANOErrorCode
    {
        UnknownError,
        /// <summary>
        /// Replies of the firmware update service: 0 is success, 1 to 6 the refusals.
        /// </summary>
        RET_OK = 0,
        LANG_ERROR,
        THEME_ERROR,
        THEME_ERROR1,
        THEME_ERROR2,
        UPCHECKCODE_ERROR,
        NO_START_MODE,
        PUBLIC_parameter_error = 110,
        PUBLIC_RegionalBlock = 130,
        PUBLIC_blacklist,
        PUBLIC_API_MSG = 133,
        Decode_Finish = 8481,
        Decode_UploadSucces = 8480,
        Decode_KeyHave = 8484,
        Decode_UploadError = 8488,
        Decode_DevNoOpen = 8507,
        Decode_NotSufficientFunds = 8497,
        Decode_Decoding = 8513,
        Decode_DecodeSuccse,
        Decode_DevNull = 8487,
        Decode_DecodeNull = 8485,
        Decode_DecodeError = 8483,
        /// <summary>
        /// USER_USER_GET is 6103, USER_LOGIN_ERROR 1202, USER_REGISTER_EXIST 1102 and
        /// DEV_ACTIVITY_EXIST 6101.
        /// </summary>
        USER_USER_NULL = 6102,
        USER_USER_GET,
        USER_LOGIN_REAL = 1201,
        USER_LOGIN_ERROR,
        USER_REGISTER_SUCCESS = 1101,
        USER_REGISTER_EXIST,
        USER_REGISTER_CODE_ERROR = 1110,
        USER_REGISTER_PWD_SHORT = 1213,
        USER_REGISTER_NULL_USER = 1211,
        USER_REGISTER_PWD_CHANGED = 1214,
        USER_LOGIN_TOKEN_ERROR = 1112,
        USER_GETCODE_SUCCESS = 4420,
        USER_GETCODE_EXIST = 4424,
        DEV_ACTIVITY_SUCCEED = 6100,
        DEV_ACTIVITY_EXIST,
        /// <summary>
        /// DECODE_RESPONSE_SNED_CANCELL is 7005, and the CHECK_AUTHOR_TYPE run is 8522 to 8524.
        /// </summary>
        DECODE_RESPONSE_SNED_SUCCSE = 7000,
        DECODE_RESPONSE_SNED_DECODING = 7004,
        DECODE_RESPONSE_SNED_CANCELL,
        DECODE_RESPONSE_CALC_FINISH = 7007,
        DECODE_RESPONSE_CALC_ERROR = 7006,
        DECODE_RESPONSE_CALC_SERVER_ERROR_HW = 7008,
        CHECK_AUTHOR_TYPE_NULL = 8522,
        CHECK_AUTHOR_TYPE_HAVE,
        CHECK_AUTHOR_TYPE_NONO,
        /// <summary>
        /// These run 8526 to 8529, skip 8530, then 8531 to 8532.
        /// </summary>
        ALLLOST_CALC_MESSAGE_ADD = 8526,
        ALLLOST_CALC_MESSAGE_ERROR,
        ALLLOST_CALC_MESSAGE_OK,
        ALLLOST_CALC_MESSAGE_WAIT,
        ALLLOST_CALC_NO_REALNAME = 8531,
        ALLLOST_CALC_DOWNLOADED,
        /// <summary>
        /// Service replies: device found (8533) or not (8534), newer software (8535), points (9099).
        /// </summary>
        SearchDevSuccess,
        SearchNoDevError,
        upgradeversionstatus,
        VictoryGet = 9099,
        /// <summary>
        /// Relogin results raised through ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback:
        /// refused (with the server's message), no answer, and logged in without membership, which
        /// is the login reply's own success code.
        /// </summary>
        InternetErrorCode = 8536,
        NoResultErrorCode,
        /// <summary>
        /// The host's own codes (8538 to 8541): logged in as a member, the device is to be disabled
        /// or is disabled (both start the disable exchange), the banner list was found.
        /// </summary>
        NORMAL_VERSION_VIP,
        DevNeedDisableErrorCode,
        DevDisableErrorCode,
        successstatus,
        NORMAL_VERSION_NOVIP = USER_LOGIN_REAL
    }
    public enum ZALDANOMainMSGType
    {
        MSGTypePayResult_NONE,
        MSGTypePayResult_CANCELL,
        MSGTypePayResult_OK,
        MSGTypeMsgForStr,
        MSGTypeMsgForLongin_OK,
        MSGTypeMsgForLongin_ERROR
    }
    public enum LockHostType
    {
        /// <summary>
        /// Starts at 1, so 0 is neither Lock nor Unlock.
        /// </summary>
        Lock = 1,
        Unlock
    }
    public enum MSGType
    {
        UnKnow,
        LockHost,
        ShowMessageDialog,
        TaskBarValue,
        ShowInputDialogForJM,
        CloseProgressDialogForJM,
        CloseProgressDialogCheck,
        AutorModule,
        CheckCodeModule,
        DataqProcessingModule,
        HandyBabyModule,
        JMModule,
        ZALDANOAssistantModule,
        OterModule,
        DALDEZAModule,
        GJMModule,
        ShowMSGLockMessage,
        ShowMSGPayWeb,
        ShowMSGToRegister48,
        ShowMSGVersion,
        ShowMSGOpenFile,
        ShowMSGCloseWindow,
        ShowMSGDevUpdate,
        ActivateApplication,
        ALCModule,
        ZALDANOInputDialog,
        RedemptionModule,
        RepairRedemptionModule,
        DNARepairRedemptionModule,
        /// <summary>
        /// 29 is skipped: DNARepairRedemptionModule is 28, and OBDModule and RefreshIntegral follow
        /// as 31 and 32.
        /// </summary>
        BackHome = 30,
        OBDModule,
        RefreshIntegral,
        /// <summary>
        /// Sent by the firmware module's screens when they open or close, with a name or prompt
        /// as text.
        /// </summary>
        HBU_REGISTER_ADAPTERINFO,
        HBU_UNREGISTER_ADAPTERINFO,
        IS_HID_CONNETED,
        MSG_SPECIAL_MSG,
        H5Msg,
        XBUpdateViewSendMsg,
        /// <summary>
        /// Sent when a device that has been updated over USB is seen again.
        /// </summary>
        NETWORK_SET,
        /// <summary>
        /// Raised by the OBD module's views when they open (activation reminder, upgrade view).
        /// </summary>
        MSGTypePopAccess,
        ParentInfo
    }
    public enum ShowType
    {
        /// <summary>
        /// Starts at 1, so default(ShowType) matches no member.
        /// </summary>
        Normal = 1,
        Max,
        Min
    }
}
