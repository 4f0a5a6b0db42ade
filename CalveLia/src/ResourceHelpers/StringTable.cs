// Stand-in for a hidden-string accessor: the program's own strings are hidden behind ids. This
// stand-in decodes nothing and returns the id as its decimal digits.
namespace ResourceHelpers
{
    public static class StringTable
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}
