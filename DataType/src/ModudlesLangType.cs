using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace DataType
{
    /// <summary>
    /// One text per language, bound from JSON keys that differ from the property names.
    /// </summary>
    public class ModudlesLangType
    {
        [JsonProperty("zh")]
        public string ChineseText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [JsonProperty("en")]
        public string EnglishText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [JsonProperty("ar")]
        public string ArabicText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [JsonProperty("ru")]
        public string RussianText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [JsonProperty("tha")]
        public string ThaiText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// With no JsonProperty attribute, this and italy bind to JSON keys named exactly like the
        /// properties.
        /// </summary>
        public string turkey { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string italy { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [JsonProperty("ida")]
        public string IndonesianText { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
