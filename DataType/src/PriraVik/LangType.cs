using System;

namespace PriraVik
{
    /// <summary>
    /// One language entry: its code (a key of the language list), the name or title shown in
    /// that language, and the tooltip. Serializable, as it crosses into the plug-in check domain.
    /// </summary>
    [Serializable]
    public class LangType
    {
        public string code;
        public string name;
        public string tooltip;

        public LangType(string code, string name, string tooltip)
        {
            this.code = code;
            this.name = name;
            this.tooltip = tooltip;
        }
    }
}
