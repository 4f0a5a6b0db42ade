using System;
using System.Collections.Generic;
using DataType;
using Log;
using PriraVik;

namespace DraleRix
{
    /// <summary>
    /// The host's own home entry (ZALDANOCarModulesTypeID.HOME). The main window puts its home grid
    /// back itself when this module is chosen, so Show has nothing to draw.
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        private String PlugID = ZALDANOCarModulesTypeID.HOME;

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
                dic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.homeModule.titleName), dic);
                tooltipdic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.homeModule.tooltipStr), tooltipdic);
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
