/*
 * Plain data holder for a reply carrying an error message, an error code, a status and a raw
 * content string.
 */
namespace CalveLia
{
    public class JMDOtherLangActivityEntity
    {
        public string error_msg { get; set; }
        public int error_code { get; set; }
        public int status { get; set; }
        public string contentData { get; set; }
    }
}
