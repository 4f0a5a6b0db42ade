// Stand-in for the obfuscator's hidden-string table that ObdErrorMessage reads. The table itself is
// not in this source: Get returns the index it is given as its decimal digits and decodes
// nothing.
namespace ObdModule
{
    internal static class StringTable
    {
        internal static string Get(int index)
        {
            return index.ToString();
        }
    }
}
