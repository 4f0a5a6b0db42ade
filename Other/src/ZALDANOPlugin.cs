using System;
using System.Collections.Generic;
using System.Windows;
using DataType;
using PriraVik;

namespace Other
{
    /// <summary>
    /// Host entry point for the Other module: Show opens the notice window (CalveLiaWidow).
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        private String PlugID = ZALDANOCarModulesTypeID.JMBBOTHER;

        private List<LangType> LangList;

        private LangType mCurrentLang = null;

        private DevInfo mDevInfo = null;

        private MSGDispatchType mMSGDispatchType = null;

        public ZALDANOPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            LangList = ModuleLangInfo.LoadLangList(langModules.modulesInfo?.otherModule);
        }

        public ZALDANOPluginCheckData GetInfo()
        {
            return new ZALDANOPluginCheckData()
            {
                NameList = LangList,
                ID = PlugID
            };
        }

        public void Show(String id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            // Every entry point takes the caller's module id and ignores calls meant for another
            // module.
            if (id != PlugID)
                return;
            mCurrentLang = lang;
            mDevInfo = devInfo;
            CalveLiaWidow window = new CalveLiaWidow();
            // The window's language comes from LangStringBase.getLangue(); the lang argument is
            // only stored.
            window.langType = LangStringBase.getLangue();
            // ParentForm must be a DependencyObject inside a window, because a null or other
            // object makes GetWindow throw.
            window.Owner = Window.GetWindow(ParentForm as DependencyObject);
            window.Show();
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
