namespace DraleRix
{
	public class FPGAInfo
	{
		public int num;
		//The variable for Updateing Page, if the device is connected, it should go to Updateing Page immediately without clicking any button.
		public bool IsNeedToGotoVersionPage = false;

	}

	//send
	public class SendData
	{
		public int cmd;
		public string data;
        public string clientId;//客户端Id
	}

	//result
	public class ResultData
	{
		public string info;
		public string status;
		public string result;
	}

	//send
	public class SendVersion
	{
		public int cmd;
		public int versionCode;
	}

	//result
	public class ResultVersion
	{
		public int version1;
		public int version2;
		public int version3;
		public string url;
	}
    public class UserEntity
    {
        public string userName;
        public string password;
        /// <summary>
        /// Both fields start as empty strings rather than null, so a new UserEntity never holds
        /// null credentials.
        /// </summary>
        public UserEntity()
        {
            userName = "";
            password = "";
        }
    }
}
