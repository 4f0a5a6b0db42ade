/*
 * Account and registration model for WPF forms that also carries the reply fields error_msg,
 * contentData, error_code and status. Only phonenum and email raise PropertyChanged, and they are
 * checked through the IDataErrorInfo indexer. The indexer calls the static validators UserAccountV
 * and EmailV, which report a user-facing message through their out parameter. The constructor sets
 * the plain string fields to empty so they start non-null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace NorviVo
{
    public class RegisterEntity : INotifyPropertyChanged, IDataErrorInfo
    {
        public string error_msg { get; set; }
        public ContentData contentData { get; set; }
        public PriraVik.ZALDANOErrorCode error_code { get; set; }
        public int status { get; set; }


        /// <summary>
        /// Returns empty, so the object itself never reports an error; errors are reported only per
        /// property through the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return "";
            }
        }


        /// <summary>
        /// WPF bindings call this with a property name, and a non-empty result marks that field
        /// invalid. Only "phonenum" and "email" are checked; every other name yields "".
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "phonenum")
                {
                    string oStr = "";
                    if (!UserAccountV(phonenum, out oStr))
                    {
                        return oStr;
                    }
                    else
                        return "";
                }
                if (columnName == "email")
                {
                    string oStr = "";
                    if (!EmailV(email, out oStr))
                    {
                        return oStr;
                    }
                    else
                        return "";
                }
                return "";
            }
        }
        private String _phonenum;
        public String phonenum
        {
            get
            {
                return _phonenum;
            }
            set
            {
                _phonenum = value;
                // The null check skips raising the event when nothing is subscribed. The name
                // string must match the property name, or bound views will not refresh.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("phonenum"));
                }
            }
        }

        public string devid;//设备ID
        public string assistant;//是否为助理
        public string agentId;
        public string username;
        public string password;
        public string ucontext;
        public string nickName;
        public string invited;//邀请码 
        private string _email;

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
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("email"));
                }
            }
        }

        public string uuid;
        public string jmdtoken;//验证码
        public string skype;
        public string unverifiedMobile;

        public string nPassword;//新密码
        public string oPassword;//旧密码

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// _phonenum is not set here and stays null; the indexer then passes null to UserAccountV,
        /// which reports it as the short-input case.
        /// </summary>
        public RegisterEntity()
        {
            devid = "";
            assistant = "";
            agentId = "";
            username = "";
            password = "";
            ucontext = "";
            nickName = "";
            invited = "";
            _email = "";
            uuid = "";
            jmdtoken = "";
            skype = "";
            unverifiedMobile = "";
            nPassword = "";
            oPassword = "";
        }

        /// <summary>
        /// Accepts strings of six or more characters whose first character is an ASCII letter and
        /// whose characters are all word characters. For example, "a12345" passes, "1abcde" fails
        /// the first-letter rule, "abc" fails the length rule, and "ab-cde" fails the
        /// special-character rule. In .NET, \w also matches underscore and non-ASCII letters.
        /// </summary>
        public static bool UserAccountV(string str,out string oStr)
        {
            if (str != null && str.Length > 5)
            {
                if (!Regex.IsMatch(str.Substring(0, 1), @"^[A-Za-z]+$"))
                {
                    oStr = "首位超作必须为英文";
                    return false;
                }
                if (!Regex.IsMatch(str, @"^\w+$"))
                {
                    oStr = "不能包含特殊字符";
                    return false;
                }
                oStr = "";
                return true;
            }
            else
            {
                oStr = "请输入正确的账号";
                return false;
            }
        }
        public static bool EmailV(string str, out string oStr)
        {
            Regex r = new Regex(@"\w@\w*\.\w");
            if (!r.IsMatch(str))//如果匹配失败
            {
                oStr = "请输入正确的邮箱格式";
                return false;
            }
            else
            {
                oStr = "";
                return true;
            }
        }
    }
}
