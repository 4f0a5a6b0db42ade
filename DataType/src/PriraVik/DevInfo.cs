using System;

namespace PriraVik
{
    /// <summary>
    /// The device and link state handed to the plug-ins.
    /// </summary>
    [Serializable]
    public class DevInfo
    {
        public DevStatusType connetType;
        public DevType currentDev;
        public DevType devType;
        public string msgStr;
        public string devVsersion;
        public string devCode;
        public string devLang;
        public object devParam;
    }

    /// <summary>
    /// The device state shared by the whole program.
    /// </summary>
    public class PublicDevInfo
    {
        public static DevInfo mDevInfo = new DevInfo();
    }
}
