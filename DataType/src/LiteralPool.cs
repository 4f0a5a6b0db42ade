namespace DataType
{
    /// <summary>
    /// Stand-in for the program's hidden string pool: it decodes nothing and gives each id back
    /// as its decimal digits.
    /// </summary>
    public static class LiteralPool
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}
