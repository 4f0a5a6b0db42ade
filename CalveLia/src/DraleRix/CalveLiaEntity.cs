/*
 * Holds one notice record as plain data: three public status fields plus seven string properties,
 * each reading and writing its own private backing field with no checks or change notification.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Media.Animation;

namespace DraleRix
{
    public class CalveLiaEntity
    {
        /// <summary>
        /// Plain public fields, unlike the notice members below; status and error_code start at
        /// zero.
        /// </summary>
        public int status;
        public int error_code;
        /// <summary>
        /// Starts as an empty string, while every notice string below starts as null until it is
        /// set.
        /// </summary>
        public string error_msg = "";

        /// <summary>
        /// Backing field for NoticeID; the setter stores any value, null included, and the getter
        /// returns it unchanged.
        /// </summary>
        private string noticeID;

        public string NoticeID
        {
            get { return noticeID; }
            set { noticeID = value; }
        }
        private string noticeImage;

        public string NoticeImage
        {
            get { return noticeImage; }
            set { noticeImage = value; }
        }

        private string noticeMessage;

        public string NoticeMessage
        {
            get { return noticeMessage; }
            set { noticeMessage = value; }
        }
        private string noticeTyte;
        public string NoticeTyte
        {
            get { return noticeTyte; }
            set { noticeTyte = value; }
        }
        private string noticeTitlt;

        public string NoticeTitlt
        {
            get { return noticeTitlt; }
            set { noticeTitlt = value; }
        }
        private string noticeHtml;
        public string NoticeHtml
        {
            get { return noticeHtml; }
            set { noticeHtml = value; }
        }
        private string langType;
        public string LangType
        {
            get { return langType; }
            set { langType = value; }
        }
    }
}
