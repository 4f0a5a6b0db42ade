namespace DataType
{
    /// <summary>
    /// 获取上次DevUpdateManager的更新找到的升级列表
    /// </summary>
    public class DevUpdateInfoEntity
    {
        /// <summary>
        /// 返回交流的内容
        /// </summary>
        public string error_msg { set; get; }

        /// <summary>
        /// 固件数据
        /// </summary>
        public ContentDataFileInfo contentData { set; get; }

        /// <summary>
        /// 　解释状态码
        /// </summary>
        public int error_code { set; get; }
        /// <summary>
        /// 状态码
        /// </summary>
        public int status { set; get; }

    }
}
