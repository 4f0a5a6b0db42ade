// Stand-in for the obfuscator's hidden-string table that ObdErrorMessage reads. The table itself is
// not in this source: ol99ukmDA returns the index it is given as its decimal digits and decodes
// nothing.
namespace btFy13pd5uf4WC4h18
{
    internal static class kgbOBx7BanbFa22Hp9
    {
        internal static string ol99ukmDA(int index)
        {
            return index.ToString();
        }
    }
}
