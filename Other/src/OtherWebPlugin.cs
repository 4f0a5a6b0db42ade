using System;
using System.Collections.Generic;
using System.Windows;
using DataType;
using DraleRix;
using PriraVik;

namespace Other
{
    /// <summary>
    /// Host entry point for the web page module: Show opens GuardInfoWindow on the page, and
    /// setWebHide hides it while the host shows a dialog.
    /// </summary>
    public class OtherWebPlugin : MarshalByRefObject
    {
        private String PlugID = "OtherWeb";

        private List<LangType> LangList;

        private LangType mCurrentLang = null;

        private DevInfo mDevInfo = null;

        private MSGDispatchType mMSGDispatchType = null;

        private GuardInfoWindow mWebWindow = null;

        /// <summary>
        /// The page's path on the service.
        /// </summary>
        private const string webPath = "/other/web";

        public OtherWebPlugin()
        {
            LangTypeMoudules langModules = new LangTypeMoudules();
            langModules = langModules.InitLangType<LangTypeMoudules>(langModules);
            LangList = ModuleLangInfo.LoadLangList(langModules.modulesInfo?.otherWebModule);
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
            // The page lives on the service that the ServiceUrl setting names.
            mWebWindow = new GuardInfoWindow();
            mWebWindow.webUrl = ZALDANONetWorkManager.GetRequestUrl(webPath);
            mWebWindow.Owner = Window.GetWindow(ParentForm as DependencyObject);
            mWebWindow.Show();
        }

        /// <summary>
        /// isShow false hides the open page window (a dialog is up), true shows it again.
        /// </summary>
        public void setWebHide(bool isShow)
        {
            GuardInfoWindow window = mWebWindow;
            if (window == null)
                return;
            window.Dispatcher.Invoke(new Action(() =>
            {
                if (window.IsLoaded)
                    window.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;
            }));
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
