/*
 * Maps a JSON document of localized UI text, keyed by language code, onto one object per language
 * through Newtonsoft.Json. Each language class has the same two strings, tooltipStr and titleName.
 * A language key missing from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace DataType
{
    public class LangJson
    {
        /// <summary>
        /// The JsonProperty string, not the C# property name, decides which JSON key fills each
        /// property. Changing the string stops that language from loading.
        /// </summary>
        [JsonProperty("en")]
        public EnglishStrings English { get; set; }

        [JsonProperty("zh")]
        public ChineseStrings Chinese { get; set; }

        [JsonProperty("ar")]
        public ArabicStrings Arabic { get; set; }

        [JsonProperty("ru")]
        public RussianStrings Russian { get; set; }

        [JsonProperty("tha")]
        public ThaiStrings Thai { get; set; }

        [JsonProperty("ida")]
        public IndonesianStrings Indonesian { get; set; }
    }

    public class EnglishStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }

    public class ChineseStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }

    public class ArabicStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }

    public class RussianStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }

    public class ThaiStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }

    public class IndonesianStrings
    {
        public string tooltipStr { get; set; }

        public string titleName { get; set; }
    }
}
