/*
 * Holds one text per language for a module; the attributes give the JSON keys Json.NET reads,
 * while turkey and italy have none and are matched by their property names.
 */
using Newtonsoft.Json;

namespace DataType
{
    public class ModudlesLangType
    {
        [JsonProperty("zh")]
        public string ChineseText { get; set; }
        [JsonProperty("en")]
        public string EnglishText { get; set; }
        [JsonProperty("ar")]
        public string ArabicText { get; set; }
        [JsonProperty("ru")]
        public string RussianText { get; set; }
        [JsonProperty("tha")]
        public string ThaiText { get; set; }
        public string turkey { get; set; }
        public string italy { get; set; }
        [JsonProperty("ida")]
        public string IndonesianText { get; set; }
    }
}
