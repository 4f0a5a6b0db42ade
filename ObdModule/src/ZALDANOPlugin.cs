using DataType;
using PriraVik;
using IxleMex;
using Log;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ObdModule
{
    /// <summary>
    /// Host entry point of the OBD module. Show puts the dongle
    /// upgrade view into the host's grid and switches the USB link to OBD frames.
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        /// <summary>
        /// Set by the constructor, so it refers to the last instance created.
        /// </summary>
        public static ZALDANOPlugin PluginInstance;

        /// <summary>
        /// The module's texts, shared by its views; GetInfo loads them.
        /// </summary>
        public static LangString langString = new LangString();

        private String PlugID = ZALDANOCarModulesTypeID.OBD;
        private List<LangType> LangList;
        private LangType mCurrentLang = null;
        private DevInfo mDevInfo = null;  //当前的设备状态
        private MSGDispatchType mMSGDispatchType = null;
        /// <summary>
        /// The shown ObdUpgratedeControll, held as object: a field of a WPF type would keep this
        /// class, and ObdErrorMessage that reads langString, from loading where WPF is absent.
        /// </summary>
        private object mainFrom = null;

        /// <summary>
        /// Set once the EVNODOR32 chip has been initialised (ECUAuthorControll).
        /// </summary>
        public bool isFpgaInit = false;

        /// <summary>
        /// The dongle id sent with the licence request.
        /// </summary>
        public string obdID = "";

        public ZALDANOPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            LangList = ModuleLangInfo.LoadLangList(langModules.modulesInfo?.obdModule);
            PluginInstance = this;
        }

        /// <summary>
        ///  获得插件ID 语言列表
        /// </summary>
        public ZALDANOPluginCheckData GetInfo()
        {
            langString = langString.Init();
            return new ZALDANOPluginCheckData()
            {
                NameList = LangList,
                Version = "1.0.0.0",
                ID = PlugID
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
                Grid parent = ParentForm as Grid;
                parent.Children.Clear();
                ObdUpgratedeControll view = new ObdUpgratedeControll();
                parent.Children.Add(view);
                ShowObdView(view);
                mainFrom = view;
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
        }

        /// <summary>
        /// The OBD views read the dongle's raw frames: the link is in OBD mode while one is shown.
        /// </summary>
        internal static void ShowObdView(UserControl view)
        {
            SerialManage serial = SerialManage.GetSerialManageInstance();
            serial.setObdModel();
            view.Unloaded += (s, e) => serial.reHbModel();
        }

        /// <summary>
        ///   变更语言时 调用的方法
        /// </summary>
        public void SetLang(String id, LangType lang)
        {
            if (id != PlugID)
                return;
            mCurrentLang = lang;
            langString = langString.Init();
        }

        /// <summary>
        ///  设备状态更新时的回调方法
        /// </summary>
        public void UpdateDevInfo(String id, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mDevInfo = devInfo;
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    (mainFrom as ObdUpgratedeControll)?.DevUpdaInfoRefresh(mDevInfo);
                    break;
                case DevStatusType.ConnectLost:
                    (mainFrom as ObdUpgratedeControll)?.DevOffConnet();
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
        /// 设置给系统特定的信息 信息格式由插件自己定义
        /// </summary>
        public bool SetMSG(MSGType type, object msg)
        {
            try
            {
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
