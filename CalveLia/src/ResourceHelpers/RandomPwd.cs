// Stand-in for a hidden-string accessor: the program's own addresses are hidden behind ids. This
// stand-in decodes nothing and returns the id as its decimal digits.
namespace DataType.QDO.Auth
{
    public class RandomPwd
    {
        public static readonly RandomPwd sharec = new RandomPwd();

        public string GetBaseurl(int id)
        {
            return id.ToString();
        }
    }
}
