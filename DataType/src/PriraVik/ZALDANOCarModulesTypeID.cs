namespace PriraVik
{
    /// <summary>
    /// The IDs of the host's modules.
    /// </summary>
    public static class ZALDANOCarModulesTypeID
    {
        /// <summary>
        /// Module ids, compared by exact, case-sensitive string equality in each module's Show,
        /// SetLang and similar calls; HOME is the host's home entry.
        /// </summary>
        public const string HOME = "HOME";
        public const string ZALDANO = "ZALDANO";
        public const string JMBBOTHER = "JMBBOTHER";
        public const string FHLP = "FHLP";
        public const string JMDX = "JMDX";
        public const string JM = "JM";
        public const string DashBoard = "DashBoard";
        public const string GJM = "GJM";
        public const string DALDEZA = "DALDEZA";
        public const string GJSJFX = "GJSJFX";
        public const string RC = "RC";
        public const string OBD = "OBD";
        public const string INTERNALCODE = "INTERNALCODE";
        public const string CALSATIX = "CALSATIX";
    }
}
