namespace DraleRix
{
    /// <summary>
    /// Strings shared across the program: the client version, the key the stored credentials are
    /// encrypted with, the signed-in user and the connected device's details.
    /// </summary>
    public static class MyStrings
    {
        /// <summary>
        /// The key LoginView encrypts the stored credentials with.
        /// </summary>
        public static string aesStr = "AES_KEY_PLACEHOLDER";
        public static string ClientVersion = "1.0.0.0";
        public static string apiUrl_v2 = "";
        public static string userName = "";
        public static string devName = "";
        public static string devid_i = "";
        public static string devid_ii = "";
        public static string devLang = "";
        public static string devVsersion = "";
        public static string devSNToken = "";
    }
}
