namespace ZALDANONetWork
{
    /// <summary>
    /// Reply of a firmware download: the file, its length and MD5 as the server gives them, or an
    /// errorCode (0 = file sent).
    /// </summary>
    public class DownloadEntity
    {
        public int errorCode { get; set; }
        public byte[] fileData { get; set; }
        public int fileLeng { get; set; }
        public string fileMD5 { get; set; }
    }
}
