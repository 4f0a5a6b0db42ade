// Stand-in for the module's hidden-string decoder. It decodes nothing: each call returns its key
// as text (an id as its decimal digits, a resource key as its name), and a call without a key
// returns an empty string.
namespace CALSATIX
{
    public enum ResourceString
    {
        PCS_FACTORY_REPAIR,
        INAPP_NOTIFY,
        SELECT_DEVICE
    }

    public static class Decode
    {
        public static int H;

        public static string getCheckStringStr()
        {
            return "";
        }

        public static string getCheckStringStr(int id)
        {
            return id.ToString();
        }

        public static string getSignApiUrlString(ResourceString key)
        {
            return key.ToString();
        }

        public static string getWebSiteString(ResourceString key)
        {
            return key.ToString();
        }

        public static string getDNAString(int id, ResourceString key)
        {
            return key.ToString();
        }
    }
}
