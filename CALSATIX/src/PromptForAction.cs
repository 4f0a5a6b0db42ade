/*
 * Holds the user-facing texts for device connection, version checking and upgrading as settable
 * string properties, plus constant keys naming three of them. Each property is an auto-property
 * with no initializer, so it stays null until something assigns it. The comment beside each
 * property gives its reference text.
 */
namespace CALSATIX
{
    public class PromptForAction
    {
        /// <summary>
        /// These property names are also used as key strings by the constants below, so renaming a
        /// property must be matched in any constant that spells its name.
        /// </summary>
        public string versionLowed { get; set; }//您的上位机版本过低，请升级上位机。
        public string zzbtooltipStr { get; set; }//注：为保证设备能够正常升级，请尽量不要移动设备。
        public string reBootDev { get; set; }//若第一次升级失败，请确认仪器为已开机并升级软件为最新的。
        public string pleaseOpenDev { get; set; }//，重新打开上位机
        public string toUpdateDev { get; set; }//哪些设备需要升级
        public string patchUpdating { get; set; }//正在升级补丁。。。
        public string devNoOpen { get; set; }//未发现可升级的设备，请确认仪器是否为已开机并保持仪器开机状态。
        public string cannotGetDevCode { get; set; }//无法获取仪器SN号，无法进行升级！
        public string devIsReadyToUP { get; set; }//若您已准备好升级，请按【开始升级】按钮
        public string devCanToUpdate { get; set; }//正在升级补丁。。。
        public string netWorkError { get; set; }//版本检测失败。
        public string netWorkSussces { get; set; }//版本检测完成。
        public string checkDevIsOpen { get; set; }//请确认仪器为已开机状态，并打开升级软件。
        public string updateSucceed { get; set; }//升级成功。
        public string checkDevIsConnect { get; set; }//正在确认仪器是否为开机状态，并已经连接到电脑。。。
        public string devConnectSuccses { get; set; }//仪器已连接电脑，
        public string canNotGetDevinfo { get; set; }//无法获取仪器基本信息。
        public string jsonError { get; set; }//仪器基本信息异常。请第一次升级软件后重试。
        public string devNotConnet { get; set; }//无法打开您选择的仪器，请查看仪器的USB线是否已连接电脑。
        public string canNotConnetFile { get; set; }//无法连接您所选择的仪器底层固件程序，请确认并保持仪器的开机状态。
        public string moduleTitle { get; set; }//手持实验仪数据处理系统
        public string leftBtnTitleHandy { get; set; }//返回首页
        public string leftBtnTitleZs { get; set; }//退出
        public string updateError { get; set; }//升级异常。升级过程中，请不要关闭软件窗口及关闭升级软件，可能导致设备损坏。
        public string pleaseRestartDev { get; set; }//升级异常。请重新启动仪器与上位机,
        public string pleaseRestartDev2 { get; set; }//升级异常。建议您不要关闭仪器后，再重新打开连接。
        public string pleaseRestartDev3 { get; set; }//升级异常，请联系厂家。
        public string getHBCode { get; set; }//获取序列号成功。
        public string upCheckCodeError { get; set; }//序列号获取异常。无法使用该序列号，无法升级试剂。请检查网络。
        /// <summary>
        /// This is the only message with no reference text beside it. Like the rest, it holds null
        /// until it is set.
        /// </summary>
        public string noPermissionToUpdate { get; set; }

        // Keys of the prompt table built from the properties above.
        public const string connect_module_device = "devNoOpen";
        /// <summary>
        /// Each constant's value is spelled exactly like a property name above, including its case
        /// (here "checkDevIsOpen"), so the key and the property must be kept in step.
        /// </summary>
        public const string connect_module_device_then_do = "checkDevIsOpen";
        /// <summary>
        /// The key keeps the property's exact mixed casing, "devIsReadyToUP", so it must not be
        /// normalized.
        /// </summary>
        public const string check_update = "devIsReadyToUP";

    }
}
