/*
 * Holds a user request or reply: login fields, status and error code at the top level, and account
 * details nested in ContentData.
 */
namespace DataType
{
    public class ZALDANOUserEntity
    {
        public string error_msg { get; set; }

        /// <summary>
        /// The nested ContentData type has its own string member also named contentData, separate
        /// from this property.
        /// </summary>
        public ContentData contentData { get; set; }

        public PriraVik.ZALDANOErrorCode error_code { get; set; }

        public int status { get; set; }

        public string username { get; set; }

        public string password { get; set; }

        public string uuid { get; set; }

        public string jmdtoken { get; set; }

        public class ContentData
        {
            public string uuid { get; set; }

            public string jmdtoken { get; set; }

            public string rTiem;

            public int isRegistration;

            public int isLocksmithRegistration { get; set; }

            public string contentData { get; set; }

            public ContentData()
            {
                // A ContentData made without a value for rTiem holds the empty string, not null.
                rTiem = "";
            }
        }
        
    }
}
