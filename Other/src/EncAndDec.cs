namespace Other
{
    /// <summary>
    /// Stand-in for the program's hidden-string decoder. It decodes nothing: DecString returns the
    /// cipher text it is given, so every caller runs on with that placeholder.
    /// </summary>
    public static class EncAndDec
    {
        public static string DecString(string cipher)
        {
            return cipher;
        }
    }
}
