using System.Collections.Generic;
using BranoVik;
using PriraVik;

namespace DraleRix
{
    /// <summary>
    /// The banner list the home page asks for.
    /// </summary>
    public class BannerEntity
    {
        public ZALDANOErrorCode error_code { get; set; }
        public List<BannerContent> contentData { get; set; }
    }

    /// <summary>
    /// One banner: its image, the page it links to and that page's window size.
    /// </summary>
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
    /// The device activation reply; contentData.contentData is the activation date.
    /// </summary>
    public class UserBaseInfoEntity
    {
        public ZALDANOErrorCode error_code { get; set; }
        public UserBaseInfoContent contentData { get; set; }
    }

    public class UserBaseInfoContent
    {
        public string contentData { get; set; }
    }

    /// <summary>
    /// The points history reply; contentData.data holds one row per change of points.
    /// </summary>
    public class UserIntergralHistoryEntity
    {
        public ZALDANOErrorCode error_code { get; set; }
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

    /// <summary>
    /// Setting keys of the points job.
    /// </summary>
    public static class victoryComm
    {
        public const string UserToken = ZALDANOConfigurationManager.zaldanoToken;
    }
}
