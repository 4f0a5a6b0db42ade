using DataType;

namespace DraleRix
{
    /// <summary>
    /// The main window's texts, read from DataType's resource "LangStringMain" + language code.
    /// </summary>
    public class LangString : LangStringBase
    {
        public const string ZH_CN = "zh_CN";

        /// <summary>
        /// Builds a fresh LangString from the resource; callers use the returned object.
        /// </summary>
        public LangString Init()
        {
            return (LangString)Init<LangString>(new LangString(), "LangStringMain");
        }

        public string WarmTitle { get; set; }
        public string Iknown { get; set; }
        public string logge { get; set; }
        public string logout { get; set; }
        public string notLogged { get; set; }
        public string expired { get; set; }
        public string prohibitionOfUse { get; set; }
        public string MaintenanceMessage { get; set; }
        public string LockPluginInfo { get; set; }
        public string toOpen { get; set; }
        public string waitTime { get; set; }
        public string openFile { get; set; }
        public string DevConnetOk { get; set; }
        public string DevConnetNo { get; set; }
        public string cannotOpenComDialog { get; set; }
        public string CloseMessage { get; set; }
        public string BtnTileYes { get; set; }
        public string BtnTitleCancel { get; set; }
        public string beenOpened { get; set; }
        public string beenBang { get; set; }
        public string curenIntegral { get; set; }
        public string ClientTitle { get; set; }
        public string handyBaby { get; set; }
        public string handyI { get; set; }
        public string handyII { get; set; }
        public string ad_lable { get; set; }
        public string ad_cb_lable { get; set; }
        public string backHome { get; set; }
        public string activation { get; set; }
        public string handyNewVersion { get; set; }
        public string goUpdate { get; set; }
        public string loginError { get; set; }
        public string activationError { get; set; }
        public string serverError { get; set; }
        public string mIntergral { get; set; }
        public string mIntergralDetail { get; set; }
        public string mIntergralTime { get; set; }
        public string activateMessage { get; set; }
    }
}
