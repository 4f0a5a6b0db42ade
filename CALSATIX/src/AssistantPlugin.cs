/*
 * Exposes a plugin object that a caller queries for its descriptor, mounts as a view into a WPF
 * Grid, and feeds language, device status and a message dispatcher. The constructor builds the
 * localized name list from the language module's JSON and records itself in the static instance
 * field. Every call taking an id ignores ids other than PlugID. Only Show creates the view, so
 * SetLang and UpdateDevInfo called earlier just store their values. SetMSG forwards to whatever
 * dispatcher SetMSGDispather last stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PriraVik;
using DataType;
using System.Windows.Controls;

namespace CALSATIX
{
    [Serializable()]
    public class AssistantPlugin : System.MarshalByRefObject
    {
        public static AssistantPlugin PluginInstance;

        private string PlugID;

        List<LangType> LangList = new List<LangType>();

        LangType mCurrentLang;
        DevInfo mDevInfo;
        MSGDispatchType mMSGDispatchType;
        XBUpdateView mainFrom;
        LangString langString = new LangString();
        public AssistantPlugin()
        {
            PlugID = "uuid:75364082-â€‹315c-â€‹11ec-â€‹9621-â€‹2d78aed8f9b5";
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType(langModules); 
            Dictionary<string, string> Lang = new Dictionary<string, string>();
            Dictionary<string, string> tooltipStr = new Dictionary<string, string>();
            try
            {
                // If either parse throws, the exception is swallowed and that dictionary stays as
                // it was, so a failed title parse leaves the name list empty.
                Lang = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.jmdAssistantModule.titleName), Lang);             
                tooltipStr = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.jmdAssistantModule.tooltipStr), tooltipStr);
            }
            catch (Exception)
            {

            }
            foreach (string key in Lang.Keys)
            {
                
                // Every title key must also exist in tooltipStr, because the indexer throws for a
                // missing key and this loop is outside the try.
                LangList.Add(new LangType(key, Lang[key], tooltipStr[key]));
            }
            // Each construction overwrites the static field, so it refers to the most recently
            // created instance.
            PluginInstance = this;
        }
        private byte[] LoadImg()
        {
            return null;
        }
        public ZALDANOPluginCheckData GetInfo()
        {
            // Refreshes the shared langString each time the descriptor is requested; the
            // descriptor itself does not use it.
            langString = langString.Init();
            ZALDANOPluginCheckData data = new ZALDANOPluginCheckData();
            data.Features = Encoding.UTF8.GetBytes("ss832e_xb");
            data.NameList = LangList;
            data.Version = "1.0.0";
            data.ID = PlugID;
            data.Img = LoadImg();
            return data;
        }
        public void Show(string id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            try
            {
                if (id != PlugID)
                    return;
                mCurrentLang = lang;
                // If ParentForm is not a Grid, the cast gives null and Clear throws; the catch
                // swallows it and no view is created.
                Grid mParentGrid = ParentForm as Grid;
                mParentGrid.Children.Clear();
                mainFrom = new XBUpdateView();
                mParentGrid.Children.Add(mainFrom);            
            }
            catch (Exception)
            {
            }
        }
        public void SetLang(string id, LangType lang)
        {
            if (id != PlugID)
                return;
            // Before the first Show there is no view to refresh.
            mCurrentLang = lang; mainFrom?.refreshUI();

        }
        public void UpdateDevInfo(string id, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mDevInfo = devInfo;
            // Only the connected and lost states update the view; any other status only stores the
            // device info.
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    mainFrom?.DevUpdaInfoRefresh(mDevInfo);
                    break;
                case DevStatusType.ConnectLost:
                    mainFrom?.DevOffConnet();
                    break;


            }

        }
        public void SetMSGDispather(string id, MSGDispatchType MSGDispatch)
        {
            if (id != PlugID)
                return;
            mMSGDispatchType = MSGDispatch;
        }
        public bool SetMSG(MSGType type, object msg)
        {
            try
            {
                // With no dispatcher or no callback stored, nothing is invoked and the method
                // still returns true.
                mMSGDispatchType?.dispatch_func?.Invoke(type, msg);
                return true;
            }
            catch (Exception)
            {
               
            }
            // Reached only when the dispatch callback throws.
            return false;

        }
    }

    /// <summary>
    /// Plain field holder; the constructor sets error_msg to an empty string, while the other
    /// string fields start as null.
    /// </summary>
    public class DevUpdateInfo
    {
        public int status;
        public int error_code;
        public string error_msg;
        public string devVersion;
        public string zzbDescribe;
        public string zsDescribe;
        public string binLang;
        public string langType;
        public string fileName;
        public int devType;
        public string filePath;
        public int devUpdaNum;
        public string filePathForce;

        public string fileType;


        public string devLangType;
        public string noForceFilePath;
        public string uuid;


        public DevUpdateInfo()
        {
            error_msg = "";
        }

    }
}
