// Paths of the service's endpoints. The client sends them to the ServiceUrl setting
// (ZALDANONetWorkManager.GetRequestUrl).
namespace PriraVik
{
    public static class Net
    {
        public const string GetPointNoticeInfo = "/api/notice/point";
        public const string AdInfo = "/api/ad/info";
        public const string GetDevCommentInfo = "/api/device/info";
        public const string GetUserLoginInfo = "/api/user/login";
        public const string getVersionUrl = "/api/version?devType=";
    }
}

namespace Res
{
    public static class URL
    {
        public const string URLLogin = PriraVik.Net.GetUserLoginInfo;
        public const string URLGetCode = "/api/user/code";
    }
}

namespace StrConfing
{
    public static class StrConfing
    {
        public const string HBUpdatePackageIP = "/";
        public const string HBUpdatePackageDownload = "/ThirdUpgradePackageService/download";
        /// <summary>
        /// The package type and the scanned device code the patch update sends; nothing sets them.
        /// </summary>
        public static string currentUpDateDeviceType = "";
        public static string ScanQCode = "";
    }
}

namespace DataType
{
    public static class StringUtils
    {
        /// <summary>
        /// The path of an API by its number.
        /// </summary>
        public static string GetCurAPIUrl(string apiId)
        {
            return "/api/" + apiId;
        }
    }
}
