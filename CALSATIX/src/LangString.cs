using DataType;

namespace CALSATIX
{
    /// <summary>
    /// Display texts of the firmware module, loaded from DataType's resources by LangStringBase
    /// (resource LangStringCALSATIX plus the language code).
    /// </summary>
    public class LangString : LangStringBase
    {
        public LangString Init()
        {
            return (LangString)Init<LangString>(new LangString(), "LangStringCALSATIX");
        }

        public PromptForAction promptForAction { get; set; }
        public string Unauthority { get; set; }
        public string bootError1 { get; set; }
        public string bootError2 { get; set; }
        public string bootError3 { get; set; }
        public string checkSuccess { get; set; }
        public string clearError { get; set; }
        public string dataCheking { get; set; }
        public string dataFail { get; set; }
        public string dataNoLeng { get; set; }
        public string devIsNew { get; set; }
        public string devVersionState { get; set; }
        public string downloadFileError { get; set; }
        public string downloadFinish { get; set; }
        public string downloading { get; set; }
        public string errorForDownload { get; set; }
        public string langVersion { get; set; }
        public string lb_check { get; set; }
        public string line1 { get; set; }
        public string line2 { get; set; }
        public string netWork { get; set; }
        public string networkError { get; set; }
        public string obliteratedData { get; set; }
        public string openHP { get; set; }
        public string openHPerror { get; set; }
        public string patchUpdatError { get; set; }
        public string pleaseWait { get; set; }
        public string prohibitUpgrade { get; set; }
        public string readHP { get; set; }
        public string readHPe1 { get; set; }
        public string readHPe2 { get; set; }
        public string startBtnTitle { get; set; }
        public string total { get; set; }
        public string totalUpgrade { get; set; }
        public string updading { get; set; }
        public string updateContent { get; set; }
        public string updateStep { get; set; }
        public string updateStepTitle { get; set; }
        public string upgradeItem { get; set; }
        public string versionError { get; set; }
        public string versionHP { get; set; }
    }
}
