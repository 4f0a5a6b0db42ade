/*
 * Hosts the CALSATIX repair panel as a plugin. GetInfo reports the plugin's id, version and
 * localized names. Show, SetLang, UpdateDevInfo and SetMSGDispather each take an id and ignore
 * calls whose id is not "CALSATIX". Show places a fresh RepairControll into the host's Grid, and
 * SetLang and UpdateDevInfo forward to that control, so they depend on Show having run. SetMSG
 * passes messages outward through the dispatcher stored by SetMSGDispather, and extending
 * MarshalByRefObject lets callers in another application domain use the plugin by reference.
 */
using DataType;
using PriraVik;
using ZALDANONetWork;
using IxleMex;
using Log;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CALSATIX
{
    public class RepairPlugin : MarshalByRefObject
    {
        /// <summary>
        /// Set by the constructor to the most recently built instance; being static, it is shared
        /// across all instances.
        /// </summary>
        public static RepairPlugin PluginInstance;

        /// <summary>
        /// Fixed to "CALSATIX" by the constructor; the id checks in Show, SetLang, UpdateDevInfo
        /// and SetMSGDispather compare against it.
        /// </summary>
        private String PlugID;
        /// <summary>
        /// One entry per language key found in the parsed title dictionary; GetInfo hands this list
        /// out as NameList.
        /// </summary>
        private List<LangType> LangList;
        private LangType mCurrentLang;
        private DevInfo mDevInfo;
        private MSGDispatchType mMSGDispatchType;
        /// <summary>
        /// Created by Show and null until then; SetLang and UpdateDevInfo call into it.
        /// </summary>
        private RepairControll mRepairControll;

        private LangString langString;
        public RepairPlugin()
        {
            PlugID = "CALSATIX";
            LangList = new List<LangType>();
            langString = new LangString();

            LangTypeMoudules langModules = new LangTypeMoudules();
            // InitLangType fills the module's localized texts, and its result replaces the fresh
            // instance.
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            Dictionary<string, string> name = new Dictionary<string, string>();
            Dictionary<string, string> toolTip = new Dictionary<string, string>();
            // If parsing throws, name and toolTip keep the empty dictionaries created above, so
            // the loop adds nothing and LangList stays empty.
            try
            {
                name = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.repairMoudlue.titleName), name);
                toolTip = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.repairMoudlue.tooltipStr), toolTip);
            }
            catch (Exception)
            {
            }
            foreach (String key in name.Keys)
            {

                // Each language gets its title and the tooltip stored under the same key.
                LangList.Add(new LangType(key, name[key], toolTip[key]));
            }
            PluginInstance = this;
        }

        private byte[] LoadImg()
        {
            return null;
        }
        public ZALDANOPluginCheckData GetInfo()
        {
            // Re-initializes the language strings on every GetInfo call.
            this.langString = this.langString.Init();
            return new PriraVik.ZALDANOPluginCheckData()
            {
                Features = Encoding.UTF8.GetBytes("1.0.1"),
                NameList = LangList,
                Version = "1.0.0",
                ID = PlugID,
                Img = this.LoadImg()
            };
        }
        public void Show(String id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            try
            {
                if (id != PlugID)
                {
                    return;
                }
                mCurrentLang = lang;
                Grid panel = ParentForm as Grid;
                // Clearing the Grid first means each Show replaces whatever was shown before with
                // a new RepairControll, dropping the previous control's state.
                panel.Children.Clear();
                mRepairControll = new RepairControll();
                panel.Children.Add(mRepairControll);

            }
            catch (Exception ex)
            {

            }

        }
        public void SetLang(String id, LangType lang)
        {
            if (id != PlugID)
            {
                return;
            }
            mCurrentLang = lang;
            // Stores the new language, then has the control Show created refresh its texts.
            mRepairControll.setLang();
        }
        /// <summary>
        /// Only the connected and lost states reach the panel; other states just update mDevInfo. Like
        /// SetLang, this needs Show to have created the panel first.
        /// </summary>
        public void UpdateDevInfo(String id, DevInfo devInfo)
        {
            if (id != PlugID)
            {
                return;
            }
            mDevInfo = devInfo;
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    {

                        mRepairControll.DevUpdaInfoRefresh(mDevInfo);
                    }
                    break;
                case DevStatusType.ConnectLost:
                    {
                        mRepairControll.DevOffConnet();
                    }
                    break;
            }
        }
        public void SetMSGDispather(string id, MSGDispatchType MSGDispatch)
        {
            if (id != PlugID)
            {
                return;
            }
            // Kept for SetMSG, which reads it on every call.
            mMSGDispatchType = MSGDispatch;

        }
        public bool SetMSG(MSGType type, object msg)
        {
            try
            {
                // The null-conditional calls skip dispatch when no dispatcher or callback is set,
                // and the method still returns true; false comes only when the callback throws.
                mMSGDispatchType?.dispatch_func?.Invoke(type, msg);
                return true;
            }
            catch (Exception ex)
            {

            }
            return false;
        }
    }
}
