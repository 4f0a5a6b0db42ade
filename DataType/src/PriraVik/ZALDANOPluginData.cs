using System;
using System.Collections.Generic;
using System.Reflection;

namespace PriraVik
{
    /// <summary>
    /// What a plug-in says of itself (GetInfo). Serializable, as it crosses back from the plug-in
    /// check domain.
    /// </summary>
    [Serializable]
    public class ZALDANOPluginCheckData
    {
        public string ID;
        public List<LangType> NameList;
        public string Version;
        public byte[] Img;
        public byte[] Features;
        public string TooltipStr;
        public string titleName;
    }

    /// <summary>
    /// The host's record of a loaded plug-in: its descriptor, entry points and instance.
    /// </summary>
    public class ZALDANOPluginData
    {
        public string ID;
        public string Path;
        public List<LangType> NameList;
        public string Version;
        public byte[] Img;
        public string TootipStr;
        public string TitleName;
        public MethodInfo miShow;
        public MethodInfo miSetLang;
        public MethodInfo miUpdateDevInfo;
        public MethodInfo miSetMSGDispatcher;
        public object Instance;
    }
}
