namespace ObdModule
{
    /// <summary>
    /// The notice text in the getAppInfoNotify reply (contentData when error_code is 501).
    /// </summary>
    public class HintClass
    {
        public string hint1 { get; set; }
    }
}
