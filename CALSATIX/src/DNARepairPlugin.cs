/*
 * Exposes the DNA repair plugin to the host. The constructor builds the language list from the
 * dnaRepairMoudlue title and tooltip maps, GetInfo reports that list with the fixed ID, and Show
 * places a new DNARepairControll into the host's Grid. Each later host call carries an id and does
 * nothing unless that id matches PlugID. SetLang and UpdateDevInfo call the control created by
 * Show, so Show must run first. SetMSG sends messages out through the dispatcher injected by
 * SetMSGDispather.
 */
using DataType;
using PriraVik;
using IxleMex;
using Log;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CALSATIX
{
    public class DNARepairPlugin : MarshalByRefObject
    {

        /// <summary>
        /// Assigned at the end of the constructor, so it holds the last constructed instance and
        /// stays null until then.
        /// </summary>
        public static DNARepairPlugin PluginInstance;

        /// <summary>
        /// Compared with the id argument of each host callback; a mismatch returns without effect.
        /// </summary>
        private String PlugID = "82d94429ae8e4ef783c09a3e0e46eed3";

        private List<LangType> LangList = new List<LangType>();


        private LangType mCurrentLang = null;


        private DevInfo mDevInfo = null;  //当前的设备状态


        private MSGDispatchType mMSGDispatchType = null;

        private DNARepairControll mRepairControll = null;

        private LangString langString = new LangString();

        /// <summary>
        /// 构造方法 初始化插件的id 语言列表
        /// </summary>
        public DNARepairPlugin()
        {
            #region 设置语言类型列表

            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);

            Dictionary<String, String> dic = new Dictionary<String, String>();
            Dictionary<String, String> tooltipdic = new Dictionary<String, String>();

            try
            {
                // Each section is serialised and parsed back as a string-to-string map keyed by
                // language. If either step throws, the error is logged and the maps keep whatever
                // was already assigned, possibly empty, which gives an empty LangList.
                dic = DataType.ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(DataType.ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.dnaRepairMoudlue.titleName), dic);
                tooltipdic = DataType.ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(DataType.ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.dnaRepairMoudlue.tooltipStr), tooltipdic);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
            // Every title key also needs a tooltip entry, or the indexer throws out of the
            // constructor; for example, titles for two languages with a tooltip for only one stop
            // at the missing one.
            foreach (string key in dic.Keys)
            {
                LangList.Add(new LangType(key, dic[key], tooltipdic[key]));
            }

            #endregion 设置语言类型列表
            PluginInstance = this;
        }



        /// <summary>
        ///  设置界面图片
        /// </summary>
        private byte[] LoadImg()
        {
            return null;
        }


        /// <summary>
        ///  获得插件ID 语言列表 图片 以及设备支持功能简介
        /// </summary>
        public ZALDANOPluginCheckData GetInfo()
        {
            // Reloads the shared strings first; the result carries the constructor's language list
            // and the null image from LoadImg.
            langString = langString.Init();

            return new ZALDANOPluginCheckData()
            {
                Features = Encoding.UTF8.GetBytes(Decode.getCheckStringStr()),
                NameList = LangList,
                Version = Decode.getCheckStringStr(0),
                ID = PlugID,
                Img = LoadImg()
            };
        }


        /// <summary>
        ///  插件启用时 调用的方法
        /// </summary>
        public void Show(String id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            try
            {
                if (id != PlugID)
                    return;
                mCurrentLang = lang;
                // A ParentForm that is not a Grid yields null here; the exception on the next line
                // is caught and nothing is shown.
                Grid parent = ParentForm as Grid;
                parent.Children.Clear();
                mRepairControll = new DNARepairControll();
                parent.Children.Add(mRepairControll);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        ///   变更语言时 调用的方法
        /// </summary>
        public void SetLang(String id, LangType lang)
        {
            if (id != PlugID)
                return;
            mCurrentLang = lang;
            // Needs the control created by Show; before Show this field is still null.
            mRepairControll.setLang();
        }

        /// <summary>
        ///  设备状态更新时的回调方法
        /// </summary>
        public void UpdateDevInfo(String id, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mDevInfo = devInfo;

            // Any state other than connected or lost is stored but not forwarded to the control.
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    mRepairControll.DevUpdaInfoRefresh(mDevInfo);
                    break;
                case DevStatusType.ConnectLost:
                    mRepairControll.DevOffConnet();
                    break;
            }
        }

        /// <summary>
        ///   注入信息分发接口对象
        /// </summary>
        public void SetMSGDispather(String id, MSGDispatchType MSGDispatch)
        {
            if (id != PlugID)
                return;
            mMSGDispatchType = MSGDispatch;
        }


        /// <summary>
        /// 设置给JMD系统特定的信息 信息格式由插件自己定义
        /// </summary>
        public bool SetMSG(MSGType type, object msg)
        {
            try
            {
                // With no dispatcher injected nothing is sent, but true is still returned; false
                // comes only from an exception thrown by the dispatch handler.
                mMSGDispatchType?.dispatch_func?.Invoke(type, msg);
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }
    }
}
