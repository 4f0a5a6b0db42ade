using System;
using System.Collections.Generic;
using System.Windows;
using DataType;
using Log;
using PriraVik;

namespace Other
{
    /// <summary>
    /// Host entry point for the Other module: Show opens the notice window (CalveLiaWidow).
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        private String PlugID = ZALDANOCarModulesTypeID.JMBBOTHER;

        private List<LangType> LangList = new List<LangType>();

        private LangType mCurrentLang = null;

        private DevInfo mDevInfo = null;

        private MSGDispatchType mMSGDispatchType = null;

        public ZALDANOPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            Dictionary<String, String> dic = new Dictionary<String, String>();
            Dictionary<String, String> tooltipdic = new Dictionary<String, String>();
            try
            {
                dic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.otherModule.titleName), dic);
                tooltipdic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.otherModule.tooltipStr), tooltipdic);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
            foreach (string tempStr in dic.Keys)
            {
                LangList.Add(new LangType(tempStr, dic[tempStr], tooltipdic[tempStr]));
            }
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
            if (id != PlugID)
                return;
            mCurrentLang = lang;
            mDevInfo = devInfo;
            CalveLiaWidow window = new CalveLiaWidow();
            window.langType = LangStringBase.getLangue();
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
