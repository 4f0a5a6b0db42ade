using System;
using System.Collections.Generic;
using DataType;
using PriraVik;

namespace DraleRix
{
    /// <summary>
    /// The host's own home entry (ZALDANOCarModulesTypeID.HOME). The main window puts its home grid
    /// back itself when this module is chosen, so Show has nothing to draw.
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        /// <summary>
        /// The host's home id; every method below ignores calls that carry another id.
        /// </summary>
        private String PlugID = ZALDANOCarModulesTypeID.HOME;

        private List<LangType> LangList;

        private LangType mCurrentLang = null;

        private DevInfo mDevInfo = null;

        private MSGDispatchType mMSGDispatchType = null;

        public ZALDANOPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            // Names come from the home entry of the module language info; when modulesInfo is
            // missing, null is passed on.
            LangList = ModuleLangInfo.LoadLangList(langModules.modulesInfo?.homeModule);
        }

        public ZALDANOPluginCheckData GetInfo()
        {
            // The home entry reports no version.
            return new ZALDANOPluginCheckData()
            {
                NameList = LangList,
                ID = PlugID
            };
        }

        /// <summary>
        /// Only records lang and devInfo; ParentForm and show are not used.
        /// </summary>
        public void Show(String id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mCurrentLang = lang;
            mDevInfo = devInfo;
        }

        public void SetLang(String id, LangType lang)
        {
            if (id != PlugID)
                return;
            mCurrentLang = lang;
        }

        public void UpdateDevInfo(String id, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mDevInfo = devInfo;
        }

        public void SetMSGDispather(String id, MSGDispatchType MSGDispatch)
        {
            if (id != PlugID)
                return;
            mMSGDispatchType = MSGDispatch;
        }
    }
}
