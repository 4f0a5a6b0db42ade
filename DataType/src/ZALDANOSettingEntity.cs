using System;

namespace DataType
{
    /// <summary>
    /// 获取版本信息
    /// </summary>
    public class ZALDANOSettingClass<T>
    {
        /// <summary>
        /// 返回交流的内容
        /// </summary>
        public string error_msg { set; get; }

        /// <summary>
        /// 固件数据
        /// </summary>
        public T contentData { set; get; }

        /// <summary>
        /// 　解释状态码
        /// </summary>
        public int error_code { set; get; }
        /// <summary>
        /// 状态码
        /// </summary>
        public int status { set; get; }
    }


    /// <summary>
    /// Settings reply record. jsonObj holds the raw reply text next to the parsed fields.
    /// </summary>
    public class ZALDANOSettingEntity
    {
        /// <summary>
        /// 返回的JSON内容
        /// </summary>
        public string jsonObj { get; set; }

        /// <summary>
        /// false:Fail
        /// true:success
        /// </summary>
        public Int32 states { set; get; }

        /// <summary>
        /// Status code from the reply; its meaning is explained by detailZh and detailEn.
        /// </summary>
        public int stateCode { set; get; }
        /// <summary>
        /// 中文解释
        /// </summary>
        public string detailZh { set; get; }
        /// <summary>
        /// 英文解释
        /// </summary>
        public string detailEn { set; get; }

        /// <summary>
        /// Nested object whose contentData string carries the actual payload, so the reply JSON has
        /// contentData inside contentData.
        /// </summary>
        public SettingcontentData contentData { set; get; }
    }

    /// <summary>
    /// Wrapper matching the JSON shape {"contentData": "..."} inside the settings reply.
    /// </summary>
    public class SettingcontentData
    {
        /// <summary>
        /// 最新版本服务器下载地址
        /// </summary>
        public string contentData { set; get; }


    }
}
