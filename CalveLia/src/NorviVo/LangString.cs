using DataType;
using System.Collections.Generic;

namespace NorviVo
{
    /// <summary>
    /// Texts of the login, register, password and QR windows, read from DataType's resources under
    /// "LangStringNorviVo" followed by the language code.
    /// </summary>
    public class LangString : LangStringBase
    {
        public class Agent
        {
            public string agentCode { get; set; }
        }

        public LangString Init()
        {
            return (LangString)Init<LangString>(new LangString(), "LangStringNorviVo");
        }

        public List<Agent> agents { get; set; }

        public string loginZALDANO { get; set; }
        public string phoneNume { get; set; }
        public string passwoed { get; set; }
        public string btnLogin { get; set; }
        public string remenberPwd { get; set; }
        public string forgetPwd { get; set; }
        public string btnRegister { get; set; }
        public string lbEmail { get; set; }
        public string phoneError { get; set; }
        public string pwdNolong { get; set; }
        public string requestServer { get; set; }
        public string loginSussces { get; set; }
        public string pwdError { get; set; }
        public string accountError { get; set; }
        public string loginError { get; set; }
        public string loginErrorReason { get; set; }
        public string msgNetError { get; set; }

        public string registerZALDANO { get; set; }
        public string realName { get; set; }
        public string messageCode { get; set; }
        public string getCode { get; set; }
        public string sumbitData { get; set; }
        public string naneError { get; set; }
        public string pwdDisagree { get; set; }
        public string sendingCode { get; set; }
        public string hasSendCode { get; set; }
        public string havePhone { get; set; }
        public string intervalCode { get; set; }
        public string hasError { get; set; }
        public string registerSuccese { get; set; }
        public string codeError { get; set; }
        public string regiisterError { get; set; }

        public string changeSucces { get; set; }
        public string inputCheckCode { get; set; }

        public string qrDownload { get; set; }
        public string qrUpdate { get; set; }
    }
}
