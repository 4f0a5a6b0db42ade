
namespace CALSATIX
{
    /// <summary>
    /// Details of one update file; inside namespace CALSATIX this name wins over System.IO.FileInfo.
    /// </summary>
    public class FileInfo
    {
        public string hardware_version;
        public string software_version;
        public string time;
        public string url;
        public string lang;
        public string des;
    }

    /// <summary>
    /// Update-information reply: contentData holds the file details, error_msg and error_code
    /// report a failed request.
    /// </summary>
    class FileVersionEntity
    {
        private string hardware_version;
        private string software_version;
        private string time;
        private string url;
        private string lang;
        private string des;

        /// <summary>
        /// 更新文件的详细信息
        /// </summary>
        public FileInfo contentData { get; set; }

        /// <summary>
        /// 访问时经销商返回的错误信息
        /// </summary>
        public string error_msg { get; set; }

        /// <summary>
        /// 访问时的错误码(此时该值只能为错误码)
        /// </summary>
        public PriraVik.ZALDANOErrorCode error_code { get; set; }
    }
}
