namespace CALSATIX
{
    /// <summary>
    /// Notice types sent with a notice request.
    /// </summary>
    public static class InAPPNoticeManager
    {
        public const string INAPPNODTE_TYPE_ZALDANO_FACTORY_PRODUCED = "INAPPNODTE_TYPE_ZALDANO_FACTORY_PRODUCED";
    }
}
