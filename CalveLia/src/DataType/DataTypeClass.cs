namespace DataType
{
    public class DataTypeClass
    {
        /// <summary>
        /// The country list, one "id,English name,abbreviation,Chinese name,dial code" line per
        /// country, lines separated by "\n".
        /// </summary>
        public static string getCountryAere()
        {
            return CalveLia.Properties.Resources.country_aere;
        }
    }
}
