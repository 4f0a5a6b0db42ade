namespace DataType
{
    /// <summary>
    /// Upgrade reply; status and error fields come from ZALDANOBaseEntity, the upgrade details
    /// from contentData.
    /// </summary>
    public class BradeVikUpgradeEntity : ZALDANOBaseEntity
    {
        public BradeVikUpgradeContent contentData { get; set; }
    }

    public class BradeVikUpgradeContent
    {
        public string url { get; set; }
        public string md5 { get; set; }
        public string startAddress { get; set; }
        public string version { get; set; }
        public string hardVersion { get; set; }
        public string langType { get; set; }
        /// <summary>
        /// Numeric flag rather than bool, matching the service's integer encoding.
        /// </summary>
        public int isReboot { get; set; }
        public string upgradeMsg { get; set; }
        public string upgradeMsgEn { get; set; }
    }
}
