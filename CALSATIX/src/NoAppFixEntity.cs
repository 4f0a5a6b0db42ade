/*
 * Plain data holders shaped like a status reply. A header holds the status, an error code and a
 * message, plus a list of per-language entries. Each entry gives a language code pair, a display
 * name and two hint strings.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using ZALDANONetWork;
using PriraVik;

namespace CALSATIX
{
    public class NoAppFixEntity
    {
        /// <summary>
        /// 0表示 请求成功 1.请求失败 2.没有更新 
        /// </summary>
        public string error_msg { get; set; }
        public List<NoAppFixEntityContent> contentData { get; set; }
        public int error_code { get; set; }

        public int status { get; set; }
    }

    public class NoAppFixEntityContent
    {
        /// <summary>
        /// 语言
        /// </summary>
        public LangCodeContent langCode { get; set; }
        /// <summary>
        /// 语言名称
        /// </summary>
        public string langName { get; set; }
        /// <summary>
        /// 提示语
        /// </summary>
        public string hint { get; set; }

        public string hint1 { get; set; }
    }

    public class LangCodeContent
    {
        public string L91 { get; set; }
        public string L92 { get; set; }
    }
}
