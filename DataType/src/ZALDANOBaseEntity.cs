namespace DataType
{
    /// <summary>
    /// 对象基类
    /// </summary>
    public class ZALDANOBaseEntity
    {
        /// <summary>
        /// 返回交流的内容
        /// </summary>
        public string error_msg { set; get; }
        /// <summary>
        /// 　解释状态码
        /// </summary>
        public PriraVik.ZALDANOErrorCode error_code { set; get; }
        /// <summary>
        /// 状态码
        /// </summary>
        public int status { set; get; }

    }
}
