using System.Collections.Generic;
using DataType;

namespace DraleRix
{
    /// <summary>
    /// Banner list reply of the home page.
    /// </summary>
    public class BannerEntity : ZALDANOBaseEntity
    {
        public List<BannerContent> contentData { get; set; }
    }

    public class BannerContent
    {
        public string url { get; set; }
        public string link { get; set; }
        public string title { get; set; }
        public bool isLogin { get; set; }
        public int winW { get; set; }
        public int winH { get; set; }
    }

    /// <summary>
    /// Device activation reply; contentData.contentData is the activation date.
    /// </summary>
    public class UserBaseInfoEntity : ZALDANOBaseEntity
    {
        public SettingcontentData contentData { get; set; }
    }

    /// <summary>
    /// Points history reply: one row per change of the points.
    /// </summary>
    public class UserIntergralHistoryEntity : ZALDANOBaseEntity
    {
        public UserIntergralHistoryContent contentData { get; set; }
    }

    public class UserIntergralHistoryContent
    {
        public List<UserIntergralHistoryItem> data { get; set; }
    }

    public class UserIntergralHistoryItem
    {
        public string score { get; set; }
        public string remark { get; set; }
        public string time { get; set; }
    }
}
