/*
 * Holds account fields for registration and login, plus a server reply made of a status, an error
 * code, a message and a ContentData, and it supports binding validation. Setting phonenum or email
 * raises PropertyChanged, and the IDataErrorInfo indexer then runs the static check for that
 * column and returns its error text, where an empty string means valid. UserAccountV and EmailV
 * can also be called directly.
 */
using System.ComponentModel;
using PriraVik;

namespace NorviVo
{
    public class RegisterEntity : INotifyPropertyChanged, IDataErrorInfo
    {
        private string _phonenum;
        public string error_msg { get; set; }
        public ContentData contentData { get; set; }
        public ZALDANOErrorCode error_code { get; set; }
        public int status { get; set; }

        /// <summary>
        /// Always returns an empty string, so only per-property errors from the indexer are ever
        /// reported.
        /// </summary>
        public string Error
        {
            get { return ""; }
        }
        public string this[string columnName]
        {
            get
            {
                // The phonenum column is checked by the account rules (letter first, letters and
                // digits only), not by any phone-number format.
                if (columnName == "phonenum")
                {
                    string error;
                    UserAccountV(phonenum, out error);
                    return error;
                }
                else if (columnName == "email")
                {
                    string error;
                    EmailV(email, out error);
                    return error;
                }
                // Any other column name counts as valid.
                return "";
            }
        }

        public string phonenum
        {
            get
            {
                return _phonenum;
            }
            set
            {
                _phonenum = value;
                // The null check lets the value be set before any listener subscribes.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("phonenum"));
            }
        }


        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("email"));
            }
        }

        //设备id
        public string devid = "";
        //验证码
        public string assistant = "";
        //用户id
        public string agentId = ""; 
        //用户名
        public string username = "";
        //密码
        public string password = "";
        //用户等级
        public string ucontext = "";
        //昵称
        public string nickName = "";
        //是否有关注人
        public string invited = "";

        /// <summary>
        /// Starts as an empty string, while _phonenum starts null, so a fresh entity fails both
        /// checks: phonenum on length and email on the pattern.
        /// </summary>
        private string _email = "";
        //uuid
        public string uuid = "";
        //客户端id
        public string jmdtoken = "";

        //我加的skype
        public string skype = "";
        //未验证的手机号/邮箱
        public string unverifiedMobile = "";
        
        //修改后的密码
        public string nPassword = "";
        //修改前的密码
        public string oPassword = "";


        public event PropertyChangedEventHandler PropertyChanged;

        public static bool UserAccountV(string account, out string error)
        {
            // Needs at least 6 characters, so "abc12" fails here and "abc123" passes this step.
            if (account == null || account.Length <= 5)
            {
                error = "Account number length must be greater than 5 digits";
                return false;
            }

            // Only the first character is tested here, so "1abcde" fails.
            if (!System.Text.RegularExpressions.Regex.IsMatch(account.Substring(0, 1), "^[A-Za-z]+$"))
            {
                error = "Required with the letter as the beginning!";
                return false;
            }

            // The whole string must be ASCII letters or digits, so "ab_cde" fails even though
            // underscore is a word character.
            if (!System.Text.RegularExpressions.Regex.IsMatch(account, "^[A-Za-z0-9]+$"))
            {
                error = "Account cannot contain special characters, must be letters or Numbers";
                return false;
            }

            error = "";
            return true;
        }

        public static bool EmailV(string address, out string error)
        {
            if (!new System.Text.RegularExpressions.Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$").IsMatch(address))
            {
                error = "Please enter the correct email address";
                return false;
            }

            error = "";
            return true;
        }
    }

    /// <summary>
    /// The account part of a registration or device reply.
    /// </summary>
    public class ContentData
    {
        public int dState;
        public int isassistant;
        public string devid;

        public int isRegistration { get; set; }
        public string nickName { get; set; }
        public string uuid { get; set; }
        public string jmdtoken { get; set; }
        /// <summary>
        /// Only devid gets a default, so the other strings stay null and the ints stay 0.
        /// </summary>
        public ContentData()
        {
            this.devid = "";
        }
    }
}
