/*
 * Mirrors DNARepairPlugin for the WG upgrade screen. The constructor fills the language list from
 * the wgMoudlue title and tooltip maps, GetInfo reports it with this plugin's own ID, and Show
 * places a new WGUpgratedeControll in the host's Grid. Host callbacks act only when their id
 * matches PlugID. SetLang and UpdateDevInfo reach the control created by Show, so Show must come
 * first. SetMSG sends messages out through the dispatcher injected by SetMSGDispather.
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
    public class WGPlugin : MarshalByRefObject
    {

        /// <summary>
        /// Set by the constructor to the latest instance; null until one is built.
        /// </summary>
        public static WGPlugin PluginInstance;

        /// <summary>
        /// Each host callback compares its id argument with this value and returns early on a
        /// mismatch.
        /// </summary>
        private String PlugID = "10468772f4c24299b802b812195c753b";
        private List<LangType> LangList = new List<LangType>();
        private LangType mCurrentLang = null;
        private DevInfo mDevInfo = null;  //当前的设备状态
        private MSGDispatchType mMSGDispatchType = null;
        /// <summary>
        /// Holds the control created by the latest Show; SetLang and UpdateDevInfo call into it.
        /// </summary>
        private WGUpgratedeControll WGControll = null;
        private LangString langString = new LangString();

        /// <summary>
        /// 构造方法 初始化插件的id 语言列表
        /// </summary>
        public WGPlugin()
        {
            #region 设置语言类型列表

            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);

            Dictionary<String, String> dic = new Dictionary<String, String>();
            Dictionary<String, String> tooltipdic = new Dictionary<String, String>();

            try
            {
                // As in DNARepairPlugin, a failure here is logged and can leave LangList empty.
                dic = DataType.ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(DataType.ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.wgMoudlue.titleName), dic);
                tooltipdic = DataType.ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(DataType.ZALDANOJsonManager.SwitchToJSON(langModules.modulesInfo.wgMoudlue.tooltipStr), tooltipdic);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
            // Each title key needs a matching tooltip key; otherwise the indexer throws and the
            // exception leaves the constructor.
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
            // The strings are reloaded on each call; the image in the result is null because
            // LoadImg returns null.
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
                // A parent that is not a Grid becomes null, and the exception on the next line is
                // caught, so Show returns quietly.
                Grid parent = ParentForm as Grid;
                // The Grid is emptied so the new control is its only child.
                parent.Children.Clear();
                WGControll = new WGUpgratedeControll();
                parent.Children.Add(WGControll);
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
            WGControll.setLang();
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
                    WGControll.DevUpdaInfoRefresh(mDevInfo);
                    break;
                case DevStatusType.ConnectLost:
                    WGControll.DevOffConnet();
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
                // Returns true even when no dispatcher was injected and nothing is sent; only an
                // exception from the dispatch handler gives false.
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
