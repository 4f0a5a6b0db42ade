using DataType;
using PriraVik;
using Log;
using ObdModule;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Author
{
    /// <summary>
    /// Host entry point of the EVNODOR32 activation module: Show puts ECUAuthorControll into the
    /// host's grid. Its texts and message channel are the OBD module's (ObdModule.ZALDANOPlugin).
    /// </summary>
    public class ZALDANOPlugin : MarshalByRefObject
    {
        /// <summary>
        /// Fixed id; the host passes it back in every call, and each method ignores calls that
        /// carry another id.
        /// </summary>
        private String PlugID = "5d0c2f8e8b3a4c1f9e6a7b2d4c8e1f30";
        private List<LangType> LangList;
        private LangType mCurrentLang = null;
        private DevInfo mDevInfo = null;  //当前的设备状态
        private ECUAuthorControll mainFrom = null;
        private MSGDispatchType mMSGDispatchType = null;

        public ZALDANOPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            // Display names come from the author entry; when modulesInfo is missing, null is
            // passed on.
            LangList = ModuleLangInfo.LoadLangList(langModules.modulesInfo?.authorModule);
        }

        /// <summary>
        ///  获得插件ID 语言列表
        /// </summary>
        public ZALDANOPluginCheckData GetInfo()
        {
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
                // ParentForm must be a Grid; otherwise parent is null and the exception is only
                // logged. Each Show replaces the grid's content with a new control, so its state
                // starts fresh.
                Grid parent = ParentForm as Grid;
                parent.Children.Clear();
                mainFrom = new ECUAuthorControll();
                parent.Children.Add(mainFrom);
                ObdModule.ZALDANOPlugin.ShowObdView(mainFrom);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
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
            // Rebuilds the OBD module's shared texts; a control that is already shown keeps the
            // LangString it read when it was constructed.
            ObdModule.ZALDANOPlugin.langString = ObdModule.ZALDANOPlugin.langString.Init();
        }

        /// <summary>
        ///  设备状态更新时的回调方法
        /// </summary>
        public void UpdateDevInfo(String id, DevInfo devInfo)
        {
            if (id != PlugID)
                return;
            mDevInfo = devInfo;
            // Only the connected and lost states are forwarded. mainFrom is null until the first
            // Show, so earlier updates only store mDevInfo.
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

        /// <summary>
        ///   注入信息分发接口对象 (the host hands it to every module it shows a button for)
        /// </summary>
        public void SetMSGDispather(String id, MSGDispatchType MSGDispatch)
        {
            if (id != PlugID)
                return;
            mMSGDispatchType = MSGDispatch;
        }
    }
}
