using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PriraVik;
using CalveLia;
using NorviVo;
using IxleMex;
using BranoVik;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ModuleControler;
using Log;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using DataType;
using ZALDANONetWork;
using MessageBox = System.Windows.MessageBox;
using UsbHid;


namespace DraleRix
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        static string notifyUrl = PriraVik.Net.GetPointNoticeInfo;

        string adUrl = PriraVik.Net.AdInfo;

        HandyIIRegisterEn handyIIRegister = null;

        /// <summary>
        /// 所有的插件
        /// </summary>
        private List<ZALDANOPluginData> PluginList = null;

        /// <summary>
        /// 自己的协议插件
        /// </summary>
        public Other.OtherWebPlugin mOtherWeb = null;

        bool mIsLoadFinish = false;

        static string getBasicUrl = PriraVik.Net.GetDevCommentInfo;

        string loginUrl =  PriraVik.Net.GetUserLoginInfo;

        bool isLoad = false;

        byte[] devData = null;

        List<LangType> RegionLangList = new List<LangType>();

        LangType mCurrentLang = null;

        DevInfo mDevInfo = new DevInfo();

        ZALDANOModuleControler jmc = new ZALDANOModuleControler();

        List<ZALDANOPluginData> ZALDANOPluginDataList = new List<ZALDANOPluginData>();

        List<ImgButton> ZALDANOImgButton = new List<ImgButton>();

        /// <summary>
        /// 默认供应商
        /// </summary>
        public SerialManage mSerialManage = null;

        MSGDispatchType mMSGDispatchType = null;

        private bool IsLockPlugin = false;

        /// <summary>
        /// 获取硬件信息
        /// </summary>
        GetHardwareInfo getHardwareInfo = new GetHardwareInfo();
        string[] allSerlialName;
        string curentSerlialName = "";
        public LangString langString = new LangString();
        List<string> langKeys = new List<string>();
        bool comConnetState = false;

        private string handybabyVersion = "";
        private bool isShowNav = true;
        private Thread versionThread = null;

        private int devType = 0;

        bool isShowUpdateDialog = true;

        private string devNumberCode = "";

        public ZALDANONetWorkManager jnm = null;

        private string[] portNames;
        private MSGType msgType;

        private List<byte> mData = new List<byte>();

        String jmDevId = "";

        bool isOpenComAllTheTime = true;

        private byte[] CurrentDevStatue = new byte[2];

        private ZALDANOPluginData curentZALDANOPluginData = null;

        int navButtonTag = 100;

        string filePath = "";

        HomePageControll mHomePage = null;
        /// <summary>
        /// 是否拦截数据
        /// </summary>
        bool isIntercept = false;

        DevStatusType tempStates = DevStatusType.NotConnect;
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            InitMyLang();
            try
            {
                mIsLoadFinish = false;
                InitializeComponent();

                mMSGDispatchType = new MSGDispatchType(PluginMSGHandle);

                PublicDevInfo.mDevInfo = new DevInfo();

                jnm = new ZALDANONetWorkManager();

                mSerialManage = SerialManage.GetSerialManageInstance(MySerialPort_DataReceived, SerilaConnectStatus);
                mSerialManage.MainDataHandleUsb += MSerialManage_MainDataHandleUsb;//注册Usb数据
                mSerialManage.DevStatusEven += MSerialManage_DevStatusEven;
                mSerialManage.SerialStatusEven += MSerialManage_SerialStatusEven;
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 主程序加载完成后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Language must load before the dialogs below take their captions from langString.
            InitLang();

            //注册网络请求的累心回调事件
            ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback += ZALDANONetWorkManager_mZALDANONetWorkOperationFeedback;

            try
            {
                //初始化自定义Dialog
                MessageDialogManager.Instance.mDispatcher = Dispatcher;
                MessageDialogManager.Instance.mMetroWindow = this;
                MessageDialogManager.Instance.ZALDANODialogStatusEvent += Instance_ZALDANODialogStatusEvent;
                MessageDialogManager.Instance.WarmTitle = langString.WarmTitle;
                MessageDialogManager.Instance.AText = langString.Iknown;
                MessageDialogManager.Instance.DialogResultEvent += DialogResultEvent;
                IsLockPlugin = false;


                mHomePage = new HomePageControll();
                if(mHomePage!=null)
                    mHomePage.mMetroWindow = this;
                HomePanel();

            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
            try
            {
                // Plugin loading and port discovery run on worker threads so that the window can
                // paint meanwhile. Both marshal back through the Dispatcher for any control they
                // touch.
                new Thread(InitPlugin).Start();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }

            try
            {
                new Thread(doGetPortName).Start();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
            // Set before the plugin thread has necessarily finished, so code that checks it can
            // see a partial ZALDANOImgButton list.
            mIsLoadFinish = true;

            new Thread(getNotify).Start();

            // Fills portNames synchronously so CB_Serial_SelectionChanged has a list even before
            // the background discovery completes.
            getSerilNames();
            mHomePage.InitControll();

            try
            {
                // A new key is written at every start, so SYSTEM_KEY never carries over between
                // runs.
                ZALDANOConfigurationManager.UpdateSettingString("SYSTEM_KEY", System.Guid.NewGuid().ToString("N"));
            }
            catch (Exception)
            {
            }

            new Thread(relogin).Start();
            if (langString.getLangType().Equals("zh_CN"))
            {
                image_qr.Source = new BitmapImage(new Uri("Res/Plugins/Other/Images/qr.png", UriKind.Relative));
            }
            else
            {
                image_qr.Source = new BitmapImage(new Uri("Res/Plugins/Other/Images/qr_en.png", UriKind.Relative));
            }
            new Thread(adViewShow).Start();
        }

        /// <summary>
        /// 
        /// </summary>
        private void relogin()
        {
            try
            {
                String userStr = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUserEntity);
                // Re-login is attempted only when a stored user entity longer than 8 characters
                // exists. A null decrypt result is passed on as an empty string.
                if (userStr != null && userStr.Length > 8)
                {
                    ZALDANONetWorkManager.ReLoginZALDANO(AESUtil.AesDecrypt(ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUser), MyStrings.aesStr) ?? "",
                        AESUtil.AesDecrypt(ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoPassword), MyStrings.aesStr) ?? "");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex + "");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void getNotify()
        {
            try
            {
                // One-second delay so the notice request does not compete with the startup network
                // calls.
                Thread.Sleep(1000);
                string returnCode = "";
                Dictionary<string, string> parame = new Dictionary<string, string>();
                parame.Add("ClientVersion", "" + MyStrings.ClientVersion);
                parame.Add("lang", langString.getLangType());
                ZALDANONetWorkManager.UpdateStatus updateStatus = new ZALDANONetWorkManager().httpPostForApi(notifyUrl, ZALDANOJsonManager.SwitchToJSON(parame), ref returnCode);
                switch (updateStatus)
                {
                    case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                        try
                        {
                            ZALDANOSettingClass<object> entity = new ZALDANOSettingClass<object>();
                            entity = ZALDANOJsonManager.ParseJSON<ZALDANOSettingClass<object>>(returnCode, entity);
                            // Only error code 501 carries a notice to display; every other reply
                            // is ignored.
                            if (entity != null && entity.error_code == 501)
                            {
                                string title = entity.error_msg != null ? entity.error_msg : "";

                                MessageDialogManager.Instance.ShowDialogSingle(title);
                            }
                        }
                        catch
                        {

                        }
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.USER_CANCELL:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.NO_VERSION:
                        break;
                }
            }
            catch
            {

            }
           
        }

        /// <summary>
        /// 广告展示
        /// </summary>
        public void adViewShow(object obj)
        {
            // A null argument means the automatic startup call, which waits 1.5 seconds. A
            // non-null one comes from the ad button and shows the ads unconditionally.
            if (obj == null)
                Thread.Sleep(1500);

            try
            {
                string returnCode = "";
                ZALDANONetWorkManager.UpdateStatus updateStatus = new ZALDANONetWorkManager().httpPostForApi(adUrl, "", ref returnCode);
                switch (updateStatus)
                {
                    case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                        List<JmdAdContent> bannerList = new List<JmdAdContent>();
                        List<Byte> byteList = new List<Byte>();
                        JmdAdEntity entity = new JmdAdEntity();
                        entity = ZALDANOJsonManager.ParseJSON<JmdAdEntity>(returnCode, entity);
                        if (entity != null && entity.contentData != null && entity.contentData.Count > 0)
                        {
                            bannerList = entity.contentData;
                            // The CRC over all banner version bytes acts as a fingerprint of the
                            // current ad set. When it differs from the stored one, the "show" flag
                            // is reset to "1" so a changed ad set is shown again even if the user
                            // had turned ads off.
                            for (int i = 0; i < entity.contentData.Count; i++)
                            {
                                byteList.AddRange(DataConversionUtils.strToHexByte(bannerList[i].version));
                            }
                            if (bannerList != null && bannerList.Count > 0)
                            {


                                String crc = DataConversionUtils.byteToHexStr(UsbCommandData.CRC16_calc(byteList.ToArray()));
                                if (!ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoAdCRC).Equals(crc))
                                {
                                    ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoAdCRC, crc);
                                    ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting, "1");
                                }

                                if (obj != null)
                                {
                                    showAdWindows(bannerList);
                                }
                                else
                                {
                                    // On automatic start, ads are shown only if the flag is "1" or
                                    // has never been written (empty).
                                    if (ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting).Equals("1") || ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting).Equals(""))
                                    {
                                        showAdWindows(bannerList);
                                    }
                                }
                                
                            }
                        }
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.USER_CANCELL:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.NO_VERSION:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bannerList"></param>
        private void showAdWindows(List<JmdAdContent> bannerList)
        {
            // Runs on a worker thread, so the window has to be created on the UI thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                JmdAdView zaldanoAdView = new JmdAdView();
                zaldanoAdView.bannerList = bannerList;
                zaldanoAdView.langString = langString;
                zaldanoAdView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var myOwnerHandleSourceHandle = PresentationSource.FromDependencyObject(this) as HwndSource;
                // The owner is set by handle because the ad window is created from this window's
                // HWND, which exists only after the window is shown.
                if (myOwnerHandleSourceHandle != null) new WindowInteropHelper(zaldanoAdView).Owner = myOwnerHandleSourceHandle.Handle;
                zaldanoAdView.Show();
            }));
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="isShow"></param>
        private void Instance_ZALDANODialogStatusEvent(bool isShow)
        {
            // Hides the embedded web view while a dialog is open, so the dialog is not drawn under
            // the web view's window.
            if (mOtherWeb != null)
            {
                mOtherWeb.setWebHide(!isShow);
            }
        }

        /// <summary>
        /// 网络请求处理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private void ZALDANONetWorkManager_mZALDANONetWorkOperationFeedback(ZALDANOErrorCode type, string msg)
        {
            switch (type)
            {
                case ZALDANOErrorCode.DevNeedDisableErrorCode://需要屏蔽机器
                case ZALDANOErrorCode.DevDisableErrorCode:
                    // The disable request is not sent while the PELTEFEN module has the port, so
                    // that module's traffic is not interleaved with it.
                    if (mSerialManage.currentFunctionModule == SerialManage.CurrentFunctionModule.JMModule)
                        return;
                    // Set before sending, so the replies handled in
                    // MSerialManage_MainDataHandleUsb are recognised as part of this exchange.
                    isIntercept = true;
                    mSerialManage.SendDataUsb(new byte[]{ 0xff, 0x23, 0x01 }, new byte[]{ 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x04, 0x00 });
                    break;
                case ZALDANOErrorCode.NORMAL_VERSION_VIP://连马甲数据都请求不了时
                    // LoginCheck runs on a worker thread because it sleeps and makes blocking
                    // Dispatcher calls.
                    new SendDataThread(type, LoginCheck).Run();
                    break;
                case ZALDANOErrorCode.NORMAL_VERSION_NOVIP://连马甲数据都请求不了时
                    new SendDataThread(type, LoginCheck).Run();
                    break;
                case ZALDANOErrorCode.InternetErrorCode://请求出错
                    MessageDialogManager.Instance.ShowDialogSingle(msg??"");
                    break;
                case ZALDANOErrorCode.NoResultErrorCode://请求出错
                    break;
            }
        }

        /// <summary>
        /// 登陆状态查询
        /// </summary>
        void LoginCheck(object code)
        {
            // Waits one second so the settings written by the login request are in place before
            // they are read below.
            Thread.Sleep(1000);
            try
            {
                // The label lives inside the button's control template, so it has to be looked up
                // by name on the UI thread. It stays null if the template is not applied, and then
                // every branch below leaves the button text unchanged.
                TextBlock BTN_LOGIN_Title = null;
                this.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        BTN_LOGIN_Title = BTN_LOGIN.Template.FindName("CenterText_1", BTN_LOGIN) as TextBlock;
                    }
                    catch
                    {

                    }
                }));
                // Code 1201 is treated like success here.
                if ((ZALDANOErrorCode)code == ZALDANOErrorCode.NORMAL_VERSION_NOVIP || (int)(ZALDANOErrorCode)code == 1201)
                {
                    //更新积分
                     new Thread(mHomePage.checkUserIntergral).Start();
                    //获取账号密码信息
                    string username = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUser);
                    MyStrings.userName = AESUtil.AesDecrypt(username, MyStrings.aesStr);
                    string password = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoPassword);
                    string userEntity = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUserEntity);
                    string zaldanoToken = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken);
                    //更新登陆按钮UI
                    if (username != null && username != "" && password != null && password != "" && userEntity != null && userEntity != "")
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (BTN_LOGIN_Title != null)
                                {
                                    BTN_LOGIN_Title.Text = langString.logge + "(" + AESUtil.AesDecrypt(username, MyStrings.aesStr) + ")";
                                    BTN_LOGOUT.Visibility = Visibility.Visible;
                                    BTN_LOGOUT.Content = langString.logout;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (BTN_LOGIN_Title != null)
                            {
                                BTN_LOGIN_Title.Text = "(" + langString?.notLogged + ")";
                                BTN_LOGOUT.Visibility = Visibility.Hidden;
                            }
                        }));
                    }
                }
                else if ((int)(ZALDANOErrorCode)code == 1112)//登陆验证没有通过
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (BTN_LOGIN_Title != null)
                        {
                            BTN_LOGIN_Title.Text = "(" + langString?.expired + ")";
                            BTN_LOGOUT.Visibility = Visibility.Hidden;
                        };
                    }));
                    CalveLia.DialogWindowManager.OpenLoginMetroWindow(this, dataHandle, canCellFunc);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex + "  登陆界面刷新失败");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void OpenRegisterWindow()
        {
            handyIIRegister = new HandyIIRegisterEn();
            handyIIRegister.setHandleFunc(getUserInfo, canCellFunc);
            handyIIRegister.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var myOwnerHandleSourceHandle = PresentationSource.FromDependencyObject(this) as HwndSource;
            if (myOwnerHandleSourceHandle != null) new WindowInteropHelper(handyIIRegister).Owner = myOwnerHandleSourceHandle.Handle;
            handyIIRegister.ShowDialog();
        }

        /// <summary>
        /// 打开忘记密码
        /// </summary>
        private void OpenGorgetPasswordWindow()
        {
            try
            {
                FortetPasswordEn gorgetPass = new FortetPasswordEn();
                gorgetPass.setHandleFunc(getUserInfo, canCellFunc);
                gorgetPass.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var myOwnerHandleSourceHandle = PresentationSource.FromDependencyObject(this) as HwndSource;
                if (myOwnerHandleSourceHandle != null) new WindowInteropHelper(gorgetPass).Owner = myOwnerHandleSourceHandle.Handle;
                gorgetPass.ShowDialog();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void canCellFunc()
        {
        }


        /// <summary>
        /// 获取用户注册结果
        /// </summary>
        /// <param name="entity"></param>
        private void getUserInfo(RegisterEntity entity)
        {
            if (entity != null && entity.contentData != null && entity.contentData.jmdtoken != null && !entity.contentData.jmdtoken.Equals(""))
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public FlyoutsControl Flyouts
        {
            get
            {
                return (FlyoutsControl)GetValue(MetroWindow.FlyoutsProperty);
            }
            set
            {
                SetValue(MetroWindow.FlyoutsProperty, value);
            }
        }

        /// <summary>
        /// USB数据返回
        /// </summary>
        /// <param name="data"></param>
        /// <param name="code"></param>
        private void MSerialManage_MainDataHandleUsb(byte[] data, DataErrorCode.USBDataErrorCode code)
        {
            try
            {
                if(mHomePage!=null)
                {
                    mHomePage.MyUSB_DataReceived(data);
                }
            }
            catch (NotImplementedException ex)
            {

                ZALDANOLog.WriteLog(ex);
            }

            {
                byte[] bytes = null;
                // The response is unwrapped into bytes, and all the routing below tests
                // bytes[0..3] of that unwrapped payload, not of the raw data.
                DataErrorCode.USBDataErrorCode response = HBIICommentCollecting.DataWipeOutResponse(data, ref bytes);
                try
                {
                    List<byte> sn = new List<byte>();
                    {
                        // Builds a 20-byte identity frame in the same shape as the serial one: 3
                        // header bytes, 12 serial-number bytes taken after the first 4, 4 trailer
                        // bytes, and then one XOR check byte. The check covers everything except
                        // the leading 0xE7, so it is 3+12+4 = 19 bytes total before the check, of
                        // which 18 are XORed.
                        sn.AddRange(new byte[] { 0xE7, 0x10, 0x55 });
                        sn.AddRange(mSerialManage.Handy2SN().Skip(4).Take(12).ToArray());
                        sn.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, 0x92 });
                        sn.Add(DataConversionUtils.xorCheck(sn.Skip(1).ToArray()));
                    }
                    // Overwrites devData on every USB packet, so the latest identity always
                    // reflects the USB device while one is connected.
                    devData = sn.ToArray();

                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }

                // Header 0x20 0xFF 0x7E gets an immediate acknowledgement and no further routing.
                if (bytes.Length >= 3 && bytes[0] == 0x20 && bytes[1] == 0xff && bytes[2] == 0x7E)
                {
                    mSerialManage.SendDataUsbResponse(new byte[] { 0xff, 0x7E }, null);
                    return;
                }

                //拦截
                if (bytes.Length >= 4 && bytes[1] == 0xff && bytes[2] == 0x22 && isIntercept)
                {
                    switch (bytes[3])
                    {
                        case 0:
                            break;
                        case 1:
                            mSerialManage.SendDataUsb(new byte[] { 0xff, 0x21 }, null);
                            break;
                    }
                }

                // A 0x21 reply with status 1 ends the exchange. isIntercept is cleared first,
                // so repeated replies do not resend 0x0C or show the prohibition dialog twice.
                if (bytes.Length >= 4 && bytes[1] == 0xff && bytes[2] == 0x21 && isIntercept)
                {
                    switch (bytes[3])
                    {
                        case 0:
                            break;
                        case 1:
                            isIntercept = false;
                            mSerialManage.SendDataUsb(new byte[] { 0xff, 0x0c }, null);
                            ShowDialogMessage(langString.prohibitionOfUse);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void MSerialManage_SerialStatusEven()
        {
            if (!mSerialManage.IsOpen() && isOpenComAllTheTime && !mSerialManage.IsConnectUSB())
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    LB_DEV_INFO.Visibility = Visibility.Hidden;
                    IMG_VIP_48.Visibility = Visibility.Hidden;
                    IMG_VIP_OBD.Visibility = Visibility.Hidden;
                    comConnetState = false;
                }));
                getAllserialName();
            }
            else
            {
            }
        }

        /// <summary>
        /// 主界面加载内容
        /// </summary>
        private void HomePanel()
        {
            try
            {
                mSerialManage.UsbConnect();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void getSerilNames()
        {
            portNames = SerialPort.GetPortNames();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="b"></param>
        private void SerilaConnectStatus(bool b)
        {
        }

        /// <summary>
        /// 接受数据回调
        /// </summary>
        /// <param name="buf"></param>
        private void MySerialPort_DataReceived(byte[] buf)
        {
            if (buf == null)
                return;
            for (int i = 0; i < buf.Length; i++)
            {
                // Frame reassembly: only a chunk holding the 0xE7 start byte can begin a frame. If
                // bytes are already buffered when a new start byte arrives, the partial frame is
                // dropped and nothing from this chunk is kept, so the next chunk has to start the
                // frame again.
                if (buf[i] == 0xE7)
                {
                    if (mData.Count > 0)
                    {
                        mData.Clear();
                        break;
                    }
                    mData.AddRange(buf.Skip(i));
                    break;
                }
            }
            // A buffer longer than 20 bytes can never match either known frame (20 or 6 bytes), so
            // it is discarded rather than allowed to grow.
            if (mData.Count > 20)
            {
                mData.Clear();
            }

            

            // Continuation chunks are appended only while a frame is in progress (1 to 19 bytes
            // held) and the chunk holds no 0xE7 (a chunk with one was handled above).
            if (mData.Count > 0 && mData.Count < 20)
            {
                if (!buf.Contains((byte)0xE7))
                {
                    mData.AddRange(buf);
                }
            }

            // A device identity frame is exactly 20 bytes and starts 0xE7 0x12 0xEE. It is copied
            // to devData, which later calls rely on for the version digits and the server lookup,
            // and then the buffer is emptied for the next frame.
            if (mData.Count == 20 && mData[0] == 0xE7 && mData[1] == 0x12 && mData[2] == 0xEE)
            {
                devData = mData.ToArray();
                devType = 1;
                mData.Clear();
                // The version check runs only while isShowUpdateDialog is set. Opening a port,
                // changing language while disconnected and the ShowMSGVersion message set it; a
                // successful server version reply clears it.
                if (isShowUpdateDialog)
                {
                    versionThread = new Thread(getHandyBabyVersionCode);
                    versionThread.Start();
                }

                try
                {
                    if (mHomePage != null)
                    {
                        mHomePage.MySerialPort_DataReceived(devData);
                    }
                }
                catch (NotImplementedException ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }
                // The membership badge lookup runs on its own thread because it makes a blocking
                // HTTP call with devData.
                new Thread(ShowVipIcon).Start();
            }

            // Six-byte frame starting 0xE7 0x04: it is handed to the home page unchanged and is
            // not stored in devData.
            if (mData.Count == 6 && mData[0] == 0xE7 && mData[1] == 0x04 && mData[2] == 0x4A && mData[3] == 0x4D && mData[4] == 0x68 && mData[5] == 0x6b)
            {
                try
                {
                    if (mHomePage != null)
                    {
                        mHomePage.MySerialPort_DataReceived(mData.ToArray());
                    }
                }
                catch (NotImplementedException ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }
                mData.Clear();
            }
        }

        void getHandyBabyVersionCode()
        {
            // Repeats the frame check because devData is also overwritten from the USB path with a
            // 20-byte frame of a different header. Only the 0xE7 0x12 0xEE form produces a version
            // label.
            if (devData.Length == 20 && devData[0] == 0xE7 && devData[1] == 0x12 && devData[2] == 0xEE)
            {
                devType = 1;
                // Bytes 15 to 17 are the version digits. For example, bytes 2, 1, 5 give
                // "HandyBaby-V2.1.5".
                handybabyVersion = "HandyBaby-V" + devData[15] + "." + devData[16] + "." + devData[17];
                this.Dispatcher.Invoke(new Action(() =>
                {
                    LB_DEV_INFO.Visibility = Visibility.Visible;
                    LB_DEV_INFO.Content = langString?.handyI + handybabyVersion;
                }));
                versionThread = new Thread(comparisonDevForServer);
                versionThread.Start();
                devNumberCode = GetDevNumberCode.checkCode(devData);
                return;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        private void ShowVipIcon()
        {
            try
            {
                string returnCode = "";
                Dictionary<string, string> parame = new Dictionary<string, string>();

                // The hex form of devData is encrypted before sending, so devData must already be
                // set; before the first identity frame it is null.
                parame.Add("deviceInfo", AESUtil.AesEncrypt(DataConversionUtils.byteToHexStr(devData), "YOUR_DEVICE_INFO_AES_KEY"));
                
                switch (jnm.httpPostForApi(getBasicUrl, ZALDANOJsonManager.SwitchToJSON(parame), ref returnCode))
                {
                    case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                        RegisterEntity entity = new RegisterEntity();
                        entity = ZALDANOJsonManager.ParseJSON<RegisterEntity>(returnCode, entity);
                        // Badges are shown only for status 1 with the "device found" code. The OBD
                        // badge additionally needs isassistant set to 1.
                        if (entity.status == 1)
                        {
                            switch ((int)entity.error_code)
                            {
                                case (int)PriraVik.ZALDANOErrorCode.SearchDevSuccess://服务器有该设备数据
                                    {
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            IMG_VIP_48.Visibility = Visibility.Visible;
                                        }));
                                        if (entity.contentData != null)
                                        {
                                            if (entity.contentData.dState == 0)
                                            {
                                            }
                                            else if (entity.contentData.dState == 1)
                                            {
                                            }

                                            if (entity.contentData.isassistant == 0)
                                            {

                                            }
                                            else if (entity.contentData.isassistant == 1)
                                            {
                                                this.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    IMG_VIP_48.Visibility = Visibility.Visible;
                                                    IMG_VIP_OBD.Visibility = Visibility.Visible;
                                                }));
                                            }
                                        }
                                        break;
                                    }
                                case (int)PriraVik.ZALDANOErrorCode.SearchNoDevError:// 服务器没有这个信息
                                    {
                                        break;
                                    }
                            }
                        }
                        else
                        {
                        }


                        break;
                    case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.USER_CANCELL:
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.NO_VERSION:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void comparisonDevForServer()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void getVersionFormServer()
        {
            string returnCode = "";
            // Here the three version bytes are concatenated without separators. For example, 2, 1,
            // 5 become "215", and 2, 11, 5 become "2115", so the server sees the digits as one
            // run.
            ZALDANONetWorkManager.UpdateStatus updateStatus = jnm.httpPost(PriraVik.Net.getVersionUrl + devType + "&version=" + devData[15] + devData[16] + devData[17],
                "", ref returnCode);
            switch (updateStatus)
            {
                case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                    // The reply is colon-separated. Only the first field is examined, and the
                    // later fields are not used here.
                    string[] versions = returnCode.Split(':');

                    // Cleared on any successful reply, whatever it says, so the version check is
                    // not repeated until something sets the flag again.
                    isShowUpdateDialog = false;
                    if (versions.Length >= 1 && versions[0] == "online")
                    {
                    }
                    break;
                case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                    break;
                case ZALDANONetWorkManager.UpdateStatus.USER_CANCELL:
                    break;
                case ZALDANONetWorkManager.UpdateStatus.NO_VERSION:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        void getVersionForZs()
        {
            Random rnd = new Random();
            // Builds a 260-byte frame: a fixed first byte, a random mask byte in [50,254], command
            // 0x11, 256 random bytes, and a one-byte additive checksum.
            int i = 2;
            byte[] data = new byte[260];
            data[0] = 0xaa;
            data[1] = (byte)rnd.Next(50, 255);
            data[2] = 0x11;
            for (i = 3; i < 259; i++)
            {
                data[i] = (byte)rnd.Next(0, 255);
            }

            // The checksum is the byte sum of indexes 2..258, modulo 256. For example, 0x11 + 0xF0
            // = 0x101, which becomes 0x01.
            data[259] = (byte)((data[2] + data[3]) % 256);
            for (int j = 4; j < 259; j++)
            {
                data[259] = (byte)((data[259] + data[j]) % 256);
            }

            // Bytes 2..259, checksum included, are XORed with the mask byte at index 1. A receiver
            // unmasks first and then checks the sum.
            for (i = 2; i <= 259; i++)
            {
                data[i] = (byte)(data[1] ^ data[i]);
            }
            foreach (byte b in data)
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void doGetPortName()
        {
            getSerilNames();
            getAllserialName();
            new Thread(OpenUSB).Start();
        }

        /// <summary>
        /// 
        /// </summary>
        private void OpenSerial()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        private void OpenUSB()
        {
            // Reconnect loop: it polls once a second while no port is open and no USB device is
            // attached, and it backs off for an extra 5 seconds while USB is connected. It never
            // exits; the process ends through Environment.Exit.
            while (true)
            {
                Thread.Sleep(1000);
                if (mSerialManage.IsOpen())
                {
                }
                else if (!mSerialManage.IsConnectUSB())
                {
                    try
                    {
                        mSerialManage.UsbConnect();
                    }
                    catch (Exception ex)
                    {
                        ZALDANOLog.WriteLog(ex);
                    }
                }
                else
                {
                    Thread.Sleep(5000);
                }
            }

        }

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <param name="PluginData"></param>
        private void InitModules(ZALDANOPluginData PluginData)
        {
            try
            {
                if (jmc.LoadModules(ref PluginData))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // A column is added per loaded module, so the button's column index is
                        // always the last column.
                        ColumnDefinition column = new ColumnDefinition();
                        Grid_Plugs.ColumnDefinitions.Add(column);
                        jmc.SetMSGDispatcher(PluginData, mMSGDispatchType);
                        ImgButton bt = new ImgButton(PluginData, Plugin_Click, mCurrentLang);
                        column.Width = new GridLength(90);
                        ZALDANOImgButton.Add(bt);
                        Grid_Plugs.Children.Add(bt);
                        bt.SetValue(Grid.ColumnProperty, Grid_Plugs.ColumnDefinitions.Count - 1);
                    }));
                }
            }catch(Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 初始化插件
        /// </summary>
        private void InitPlugin()
        {
            try
            {
                PluginList = new List<ZALDANOPluginData>();
                ModuleManager manager = new ModuleManager();
                
                try
                {
                ZALDANOPlugin modulePlugin = new ZALDANOPlugin();
                // Each module is loaded in its own try block, so one failing module does not stop
                // the others from loading.
                ZALDANOPluginData plugindata = manager.GetModule<ZALDANOPlugin>(ref modulePlugin, modulePlugin.GetInfo());
                PluginList.Add(plugindata);
                } catch (Exception ex){}
                try
                {
                Author.ZALDANOPlugin modulePlugin = new Author.ZALDANOPlugin();
                ZALDANOPluginData plugindata = manager.GetModule<Author.ZALDANOPlugin>(ref modulePlugin, modulePlugin.GetInfo());
                PluginList.Add(plugindata);
                } catch (Exception ex){}
                try
                {
                ObdModule.ZALDANOPlugin modulePlugin = new ObdModule.ZALDANOPlugin();
                ZALDANOPluginData plugindata = manager.GetModule<ObdModule.ZALDANOPlugin>(ref modulePlugin, modulePlugin.GetInfo());
                // The OBD module is added through SetModules at once instead of through
                // PluginList, so it is not found by the PluginList lookups in SetModules.
                SetModules(plugindata);
                } catch (Exception ex){}
                 try
                {
                CALSATIX.CALSATIXPlugin modulePlugin = CALSATIX.CALSATIXPlugin.Instance;
                // The firmware module gets the taskbar item so it can report progress on the
                // taskbar.
                modulePlugin.mTaskbarItemInfo = MaintaskBar;
                ZALDANOPluginData plugindata = manager.GetModule<CALSATIX.CALSATIXPlugin>(ref modulePlugin, modulePlugin.GetInfo());
                PluginList.Add(plugindata);
                } catch (Exception ex){}//固件烧录
                try
                {

                    Other.ZALDANOPlugin modulePlugin = new Other.ZALDANOPlugin();
                    ZALDANOPluginData plugindata =
                        manager.GetModule<Other.ZALDANOPlugin>(ref modulePlugin, modulePlugin.GetInfo());
                    PluginList.Add(plugindata);
                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }//其它 

                try
                {

                    // Kept in a field so that dialogs can hide and show its web view
                    // (Instance_ZALDANODialogStatusEvent).
                    mOtherWeb = new Other.OtherWebPlugin();
                    ZALDANOPluginData plugindata =
                        manager.GetModule<Other.OtherWebPlugin>(ref mOtherWeb, mOtherWeb.GetInfo());
                    PluginList.Add(plugindata);
                }
                catch
                {
                }//增加OtherWeb插件

                // Buttons are created in PluginList order, which fixes both the column order and
                // which module receives tag 102.
                foreach (ZALDANOPluginData plugindata in PluginList)
                {
                    try
                    {
                       
                        SetModules(plugindata);
                    }
                    catch (Exception ex)
                    {
                        ZALDANOLog.WriteLog(ex);
                    }

                }

                // Modules found as DLLs in the Module folder get their buttons through InitModules.
                jmc.setModulesFunc(InitModules);
                jmc.SearchModules(1);
                jmc.SearchModules(2);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="plugindata"></param>
        public void SetModules(ZALDANOPluginData plugindata)
        {
            // Tags start at 101. The second module to go through here gets 102 and is opened
            // automatically below; with the load order above, that is whatever module was
            // processed second.
            navButtonTag += 1;
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    ImgButton button = new ImgButton(plugindata, Plugin_Click, mCurrentLang);
                    button.Tag = navButtonTag;
                    ZALDANOImgButton.Add(button);
                    {
                        // These IDs get no top-bar button; they are reached only from home-page
                        // buttons, which are created in the branches below.
                        if (!plugindata.ID.Equals(ZALDANOCarModulesTypeID.ZALDANO)
                        && !plugindata.ID.Equals(ZALDANOCarModulesTypeID.JMBBOTHER)//其它
                        && !plugindata.ID.Equals(ZALDANOCarModulesTypeID.FHLP)
                        && !plugindata.ID.Equals(ZALDANOCarModulesTypeID.JMDX)
                        && !plugindata.ID.Equals(ZALDANOCarModulesTypeID.JM)
                        && !plugindata.ID.Equals(ZALDANOCarModulesTypeID.DashBoard))//仪表板块
                        {
                            ColumnDefinition column = new ColumnDefinition();
                            jmc.SetMSGDispatcher(plugindata, mMSGDispatchType);
                            Grid_Plugs.ColumnDefinitions.Add(column);
                            column.Width = new GridLength(90);
                            Grid_Plugs.Children.Add(button);
                            button.SetValue(Grid.ColumnProperty, Grid_Plugs.ColumnDefinitions.Count - 1);
                        }

                        if (navButtonTag == 102)
                        {
                            Plugin_Click(button, button.mZALDANOPluginData);
                        }

                    }



                    // Each listed module swaps its own home-page button for a partner module's
                    // button. The partner has to be in PluginList already, or no button is
                    // created; that is why the lookup searches the full list.
                    if (!plugindata.ID.Equals(ZALDANOCarModulesTypeID.HOME))
                    {
                        //防盗提取
                        if (plugindata.ID.Equals(ZALDANOCarModulesTypeID.GJM))
                        {
                            foreach (PriraVik.ZALDANOPluginData modulePlugin in PluginList)
                            {
                                if (modulePlugin.ID.Equals(ZALDANOCarModulesTypeID.ZALDANO))
                                {
                                    mHomePage?.InitButtonView(modulePlugin, Plugin_Click, mCurrentLang);
                                }
                            }
                        }
                        //提取全部码
                        else if (plugindata.ID.Equals(ZALDANOCarModulesTypeID.DALDEZA))
                        {
                            foreach (PriraVik.ZALDANOPluginData modulePlugin in PluginList)
                            {
                                if (modulePlugin.ID.Equals(ZALDANOCarModulesTypeID.FHLP))
                                {
                                    mHomePage?.InitButtonView(modulePlugin, Plugin_Click, mCurrentLang);
                                }
                            }
                        }
                        //数据分析
                        else if (plugindata.ID.Equals(ZALDANOCarModulesTypeID.GJSJFX))
                        {
                            foreach (PriraVik.ZALDANOPluginData modulePlugin in PluginList)
                            {
                                if (modulePlugin.ID.Equals(ZALDANOCarModulesTypeID.JMDX))
                                {
                                    mHomePage?.InitButtonView(modulePlugin, Plugin_Click, mCurrentLang);
                                }
                            }
                        }
                        //遥控宝脱码
                        else if (plugindata.ID.Equals(ZALDANOCarModulesTypeID.RC))
                        {
                            foreach (PriraVik.ZALDANOPluginData modulePlugin in PluginList)
                            {
                                if (modulePlugin.ID.Equals(ZALDANOCarModulesTypeID.JM))
                                {
                                    mHomePage?.InitButtonView(modulePlugin, Plugin_Click, mCurrentLang);
                                }
                            }
                        }
                        //OBD脱码
                        else if (plugindata.ID.Equals(ZALDANOCarModulesTypeID.OBD))
                        {
                            foreach (PriraVik.ZALDANOPluginData modulePlugin in PluginList)
                            {
                                if (modulePlugin.ID.Equals(ZALDANOCarModulesTypeID.DashBoard))
                                {
                                    mHomePage?.InitButtonView(modulePlugin, Plugin_Click, mCurrentLang);
                                }
                            }
                        }
                        else
                        {
                            mHomePage?.InitButtonView(plugindata, Plugin_Click, mCurrentLang);
                        }
                    }

                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }
            }));
        }

        /// <summary>
        /// 设置按钮未选中状态
        /// </summary>
        /// <param name="CurrentSelectBtn"></param>
        private void UpdatePluginButtonSelectState(ImgButton CurrentSelectBtn)
        {
            try
            {
                for (int i = 0; i < ZALDANOImgButton.Count; i++)
                {
                    ImgButton button = ZALDANOImgButton[i];
                    if (button != CurrentSelectBtn)
                    {
                        button.UpdateSelectState(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        private void LockPluginButton(LockHostType type)
        {
            try
            {
                switch (type)
                {
                    case LockHostType.Lock:
                        IsLockPlugin = true;
                        break;
                    case LockHostType.Unlock:
                        IsLockPlugin = false;
                        break;
                }

            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private void PluginMSGHandle(MSGType type, object msg)
        {
            try
            {
                switch (type)
                {
                    case MSGType.LockHost:
                        LockPluginButton((LockHostType)msg);
                        break;
                    case MSGType.ShowMessageDialog:
                        ShowDialogMessage(msg);
                        break;
                    case MSGType.TaskBarValue:
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    // Progress arrives as any object and is parsed from its text.
                                    // Anything unparseable resets the taskbar progress to 0
                                    // instead of leaving a stale value.
                                    MaintaskBar.ProgressValue = double.Parse(msg + "");
                                }
                                catch (Exception ex)
                                {
                                    MaintaskBar.ProgressValue = 0;
                                    ZALDANOLog.WriteLog(ex);
                                }
                            }));
                            break;
                        }
                    case MSGType.ActivateApplication:
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                Activate();
                            }));
                            break;
                        }
                    case MSGType.ShowMSGLockMessage://
                        {
                            LockMessage();
                            break;
                        }
                    case MSGType.ShowMSGDevUpdate://
                        {
                            if (msg != null)
                            {
                                MessageDialogManager.Instance.ShowDialogMore((string)msg, langString.toOpen, langString.waitTime, type);
                            }
                            break;
                        }
                    case MSGType.ShowMSGVersion://
                        {
                            isShowUpdateDialog = true;
                            break;
                        }
                    case MSGType.ShowMSGOpenFile://
                        {
                            if (msg != null)
                            {
                                String valueStr = (string)msg;
                                // Expected format is "message|path". A value without '|' throws,
                                // and the outer catch logs it, so no dialog is shown.
                                string[] strs = valueStr.Split('|');
                                // Stored until the user confirms the dialog; DialogResultEvent
                                // then opens this path.
                                filePath = strs[1] != null ? strs[1] : "";
                                MessageDialogManager.Instance.ShowDialogMore(strs[0], langString.openFile, langString.Iknown, type);
                            }
                            break;
                        }
                    case MSGType.ShowMSGToRegister48://客户端数据发生改变需要刷新
                        // After a registration change, the home module is reopened and the
                        // register flow restarts on the home page.
                        ToPlugsForID(ZALDANOCarModulesTypeID.HOME);
                        mHomePage?.BTN_DEV_REGISTER_Click(null, null);
                        break;
                    case MSGType.RefreshIntegral://客户端数据发生改变需要刷新
                        if(mHomePage!=null)
                        new Thread(mHomePage.checkUserIntergral).Start();
                        break;
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="result"></param>
        /// <param name="type"></param>
        private void DialogResultEvent(MessageDialogResult result, MSGType type)
        {
            switch (result)
            {
                case MessageDialogResult.Affirmative:
                    switch (type)
                    {
                        case MSGType.ShowMSGCloseWindow:
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                Close();
                            }));
                            break;
                        case MSGType.ShowMSGToRegister48:
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                ToPlugsForID(CALSATIX.CALSATIXPlugin.PlugID);
                            }));
                            break;
                        case MSGType.ShowMSGDevUpdate://
                            {
                                RegisterDialogResult();
                                break;
                            }
                        case MSGType.ShowMSGOpenFile://
                            {
                                OpenFile(filePath);
                                break;
                            }
                        case MSGType.ShowMSGVersion://
                            {
                                break;
                            }
                    }
                    break;
                case MessageDialogResult.Negative:
                    switch (type)
                    {
                        case MSGType.ShowMSGCloseWindow:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="PluginData"></param>
        private bool Plugin_Click(HomeButton sender, ZALDANOPluginData PluginData)
        {
            try
            {
                // While a module holds the lock, switching is refused with a message.
                if (IsLockPlugin)
                {
                    LockMessage();
                    return false;
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
               
            }

            try
            {
                // A home-page button is mapped to the top-bar button with the same module ID, so
                // selection state and the current module stay in one place.
                for (int i = 0; i < ZALDANOImgButton.Count; i++)
                {
                    ImgButton button = ZALDANOImgButton[i];
                    if (button.mZALDANOPluginData != null && button.mZALDANOPluginData.ID != null
                        && sender.mZALDANOPluginData != null && sender.mZALDANOPluginData.ID != null
                        && sender.mZALDANOPluginData.ID == button.mZALDANOPluginData.ID)
                    {
                        Plugin_Click(button, button.mZALDANOPluginData);
                        button.UpdateSelectState(true);
                        curentZALDANOPluginData = button.mZALDANOPluginData;
                    }
                }
            }catch(Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
           
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="PluginData"></param>
        private bool Plugin_Click(ImgButton sender, ZALDANOPluginData PluginData)
        {
            try
            {
                if (IsLockPlugin)
                {
                    LockMessage();
                    return false;
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);

            }
            isLoad = true;
            // Some modules are unavailable outside the zh_CN language, and JMBBOTHER and
            // INTERNALCODE always show the maintenance message instead of opening.
            if (((PluginData.ID == ZALDANOCarModulesTypeID.FHLP) && (!langString.getLangType().Equals("zh_CN")))
                || (PluginData.ID == ZALDANOCarModulesTypeID.DashBoard) && (!langString.getLangType().Equals("zh_CN"))
                || PluginData.ID == ZALDANOCarModulesTypeID.JMBBOTHER)
            {
                MessageDialogManager.Instance.ShowDialogSingle(langString.MaintenanceMessage);
                return false;
            }
            else if ((PluginData.ID == ZALDANOCarModulesTypeID.INTERNALCODE))
            {
                MessageDialogManager.Instance.ShowDialogSingle(langString.MaintenanceMessage);
                return false;
            }
            else
            {
                // Going home restores the home grid and gives the port back to the home module.
                if (PluginData.ID == ZALDANOCarModulesTypeID.HOME)
                {
                    MainContent.Children.Clear();
                    MainContent.Children.Add(GD_HOME);
                    mSerialManage.currentFunctionModule = SerialManage.CurrentFunctionModule.HomeModule;
                }

                try
                {
                    jmc.ShowModule(PluginData, MainContent, ShowType.Normal, mCurrentLang, mDevInfo);
                    UpdatePluginButtonSelectState(sender);
                    // Device info is pushed to the module only once an identity has been decoded
                    // and devData holds a 20-byte frame.
                    if (devNumberCode != null && devNumberCode.Length>0 && devData.Length == 20 && mDevInfo != null)
                    {
                        jmc.UpdateDevInfo(PluginData, mDevInfo);
                    }
                    curentZALDANOPluginData = PluginData;
                    // JMBBOTHER hides the navigation strip; every other module shows it.
                    if (PluginData.ID == ZALDANOCarModulesTypeID.JMBBOTHER)
                        changeMainContenMargin(false);
                    else
                        changeMainContenMargin(true);
                    return true;
                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }

                
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="isNav"></param>
        private void changeMainContenMargin(bool isNav)
        {
            isShowNav = isNav;
            var sb = new Storyboard();

            var marginAnimation = new ThicknessAnimation();

            double top = MainContent.Margin.Top;
            if (isNav)
            {
                // If the content is already below the strip (margin over 38), no animation is
                // started; this avoids a visible jump from 38 when the strip is already shown.
                if (top > 38)
                    return;
                marginAnimation.From = new Thickness(0, 38, 0, 0);
                // 133 is the 38-pixel title bar plus the 95-pixel navigation strip.
                marginAnimation.To = new Thickness(0, 133, 0, 0);
            }
            else
            {
                marginAnimation.From = new Thickness(0, 133, 0, 0);
                marginAnimation.To = new Thickness(0, 38, 0, 0);
                BTN_BACK_HOME.Visibility = Visibility.Visible;
            }


            marginAnimation.Duration = TimeSpan.FromSeconds(0.7);
            Storyboard.SetTarget(marginAnimation, MainContent);
            Storyboard.SetTargetProperty(marginAnimation, new PropertyPath("Margin"));
            sb.Children.Add(marginAnimation);
            // FillBehavior.Stop releases the animated value when it ends, so the completion
            // handler has to set the final margin explicitly, or the margin would snap back.
            sb.FillBehavior = FillBehavior.Stop;
            sb.Completed += SbQueOnCompleted;
            sb.Begin();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SbQueOnCompleted(object sender, EventArgs e)
        {
            if (isShowNav)
            {
                MainContent.Margin = new Thickness(0, 133, 0, 0);
            }
            else
            {
                MainContent.Margin = new Thickness(0, 38, 0, 0);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void LockMessage()
        {
            MessageDialogManager.Instance.ShowDialogSingle(langString.LockPluginInfo);
        }

        /// <summary>
        /// 初始化语言
        /// </summary>
        private void InitLang()
        {
            try
            {
                LangTypeMoudules languages = new LangTypeMoudules();
                languages = languages.InitLangType<LangTypeMoudules>(languages);
                Dictionary<string, string> modudlesLangTypes = new Dictionary<string, string>();
                modudlesLangTypes = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(languages.modudlesLangType), modudlesLangTypes);

                foreach (string key in modudlesLangTypes.Keys)
                {
                    RegionLangList.Add(new LangType(key, modudlesLangTypes[key], ""));
                    langKeys.Add(key);
                }

                // The combo items, langKeys and RegionLangList are filled in the same order, so one
                // index addresses all three.
                foreach (LangType langType in RegionLangList)
                {
                    CB_Lang.Items.Add(langType.name);
                }


                for (int j = 0; j < langKeys.Count; j++)
                {
                    if (langKeys[j] == langString.getLangType())
                    {
                        CB_Lang.SelectedIndex = j;
                        mCurrentLang = RegionLangList[j];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                // If loading fails, the first language is used. If RegionLangList is empty, this
                // index throws.
                CB_Lang.SelectedIndex = 0;
                mCurrentLang = RegionLangList[0];
            }

            UpdateTilte();
        }

        /// <summary>
        /// 串口状态更新
        /// </summary>
        /// <param name="type"></param>
        /// <param name="status"></param>
        /// <param name="message"></param>
        private void MSerialManage_DevStatusEven(DevType type, DevStatusType status, string message)
        {
            try
            {
                // The connection state is mirrored into the shared PublicDevInfo before the local
                // copy, so other modules reading it see the new status.
                tempStates = status;
                PublicDevInfo.mDevInfo.devType = type;
                PublicDevInfo.mDevInfo.connetType = status;
                if (status == DevStatusType.ConnectNormal)
                {
                    PublicDevInfo.mDevInfo.msgStr = langString.DevConnetOk;
                }
                else
                {
                    PublicDevInfo.mDevInfo.msgStr = langString.DevConnetNo;
                }

                UpdateDevInfo(type, "", "", status);
                switch (status)
                {
                    case DevStatusType.ConnectNormal:
                        comConnetState = true;
                        mDevInfo.currentDev = type;
                        // currentDev has just been set to type, so these branches leave it
                        // unchanged.
                        if (mDevInfo.currentDev == DevType.NONO)
                        {
                            mDevInfo.currentDev = type;
                        }
                        else if (mDevInfo.currentDev == DevType.Serial)
                        {
                            mDevInfo.currentDev = DevType.Serial;
                        }
                        break;
                    case DevStatusType.ConnectLost:
                        comConnetState = false;
                        // A dropped connection also ends any pending disable exchange.
                        isIntercept = false;
                        break;
                    case DevStatusType.OpenFail:
                        this.Invoke(() =>
                        {
                            CB_Serial.IsDropDownOpen = true;
                        });
                        comConnetState = false;
                        ShowDialogMessage(curentSerlialName + "começar a link" + langString.cannotOpenComDialog);
                        getSerilNames();
                        // After a port fails to respond, automatic reopening is turned off.
                        // MSerialManage_SerialStatusEven then no longer rescans, and the user
                        // picks the port from the list, which is opened for them.
                        isOpenComAllTheTime = false;
                        try
                        {
                            this.Invoke(() =>
                            {
                                CB_Serial.Items.Clear();
                                foreach (string s in portNames)
                                {
                                    CB_Serial.Items.Add(s);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            ZALDANOLog.WriteLog(ex);
                        }
                        break;
                }
                try
                {
                    mDevInfo.connetType = status;

                    if (mHomePage != null)
                    {
                        mHomePage.UpdateUI(mDevInfo);
                    }
                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                }

            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 窗体拖动 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A maximised window is not dragged.
            if (WindowState == WindowState.Maximized)
                return;
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            MessageDialogManager.Instance.ShowDialogMore(langString.CloseMessage, langString.BtnTileYes, langString.BtnTitleCancel, MSGType.ShowMSGCloseWindow);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // Ends the process so the reconnect loop and other worker threads do not keep it
                // alive.
                Environment.Exit(0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 最小化按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;

        }

        /// <summary>
        /// 列表模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_More_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < ZALDANOImgButton.Count; i++)
                {
                    ImgButton button = ZALDANOImgButton[i];
                    // Rotates the buttons one column left; the first one wraps to the last column.
                    // For example, with 10 buttons, column 0 becomes column 9.
                    int column = Grid.GetColumn(button) - 1;
                    if (column < 0)
                        column = ZALDANOImgButton.Count - 1;
                    button.SetValue(Grid.ColumnProperty, column);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 更新选项label
        /// </summary>
        private void UpdateTilte()
        {
            try
            {
                IMG_VIP_48.ToolTip = langString.beenOpened;
                IMG_VIP_OBD.ToolTip = langString.beenBang;
                BTN_INTERGRAL.ToolTip = langString.curenIntegral;

                LB_Title.Content = langString.ClientTitle + MyStrings.ClientVersion;

                LB_DEV_INFO.Content = langString.handyBaby + handybabyVersion;
                LB_AD.Content = langString.ad_lable;

                MessageDialogManager.Instance.WarmTitle = langString.WarmTitle;
                MessageDialogManager.Instance.AText = langString.Iknown;

                if (comConnetState)
                {
                    TB_DevStatus.Content = langString.DevConnetOk;
                    PublicDevInfo.mDevInfo.msgStr = langString.DevConnetOk;
                }
                else
                {
                    TB_DevStatus.Content = langString.DevConnetNo;
                    PublicDevInfo.mDevInfo.msgStr = langString.DevConnetNo;
                    isShowUpdateDialog = true;
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
            if (langString != null && mHomePage != null)
                mHomePage.refreshUI(this.langString, mCurrentLang);
            // Refreshes the login button text for the new language.
            new SendDataThread(ZALDANOErrorCode.NORMAL_VERSION_NOVIP, LoginCheck).Run();

            try
            {
                if (mHomePage != null)
                    new Thread(mHomePage.BannerShow).Start();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Lang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Changing language is refused while a module holds the lock.
                if (IsLockPlugin)
                {
                    MessageDialogManager.Instance.ShowDialogSingle(langString.LockPluginInfo);
                    return;
                }

                // langKeys is indexed in step with the combo items, so the combo's order has to match
                // the one built in InitLang.
                langString.setLangType(langKeys[CB_Lang.SelectedIndex]);
                InitMyLang();
                UpdateTilte();

                foreach (LangType type in RegionLangList)
                {
                    if (e.AddedItems[0].ToString() == type.name)
                    {
                        mCurrentLang = type;
                        UpdateTilte();
                        break;
                    }
                }

                if (mIsLoadFinish)
                {
                    // Only buttons already created are relabelled, and only the open module is
                    // told about the language change.
                    for (int i = 0; i < ZALDANOImgButton.Count; i++)
                    {
                        ImgButton button = ZALDANOImgButton[i];
                        button.UpdateLang(mCurrentLang);
                        if (button.GetIsSelected())
                        {
                            jmc.SetLanguage(button.GetZALDANOPluginData(), mCurrentLang);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 设置串口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Serial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = sender as ComboBox;
                DevInfo info = new DevInfo();
                info.devParam = new object[1];
                if (e.AddedItems.Count > 0)
                {
                    ((object[])info.devParam)[0] = e.AddedItems[0].ToString();
                }

                mDevInfo = info;

                // A port is opened only when not yet connected; picking another port while
                // connected only updates the device info.
                if (cb.SelectedIndex >= 0 && cb.SelectedIndex < portNames.Length && !comConnetState)
                {
                    // The port is opened at 115200 baud with 8 data bits.
                    if (mSerialManage.OpenSerial(cb.SelectedItem.ToString(), 115200, 8, false))
                    {
                        isShowUpdateDialog = true;
                        info.devType = DevType.Serial;
                        info.currentDev = DevType.Serial;
                    }
                }

                if (mIsLoadFinish)
                {
                    for (int i = 0; i < ZALDANOImgButton.Count; i++)
                    {
                        ImgButton button = ZALDANOImgButton[i];
                        if (button.GetIsSelected())
                        {
                            jmc.UpdateDevInfo(button.GetZALDANOPluginData(), mDevInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 获取所有串口名称
        /// </summary>
        public void getAllserialName()
        {
            try
            {
                bool IsDropDownOpen = false;
                this.Invoke(() =>
                {
                    IsDropDownOpen = CB_Serial.IsDropDownOpen;
                });

                // Skips the rescan while the user has the port list open, so items are not cleared
                // under the cursor.
                if (IsDropDownOpen)
                {
                    return;
                }

                allSerlialName = getHardwareInfo.getSerialPortInfo();
                this.Invoke(() =>
                {
                    CB_Serial.Items.Clear();
                });
                curentSerlialName = "";
                getSerilNames();
                for (int i = 0; i < allSerlialName.Length; i++)
                {
                    // Only ports whose descriptions contain these device names are opened
                    // automatically. The port name is the text between the parentheses, for
                    // example "(COM5)", which gives "COM5".
                    if (allSerlialName[i].Contains("UART - Handy") || allSerlialName[i].Contains("Seclect - Handy"))
                    {
                        string name = "";
                        try
                        {
                            int indexStart = allSerlialName[i].IndexOf("(");
                            int indexEnd = allSerlialName[i].IndexOf(")");
                            name = allSerlialName[i].Substring(indexStart + 1, indexEnd - indexStart - 1);
                        }
                        catch (Exception ex)
                        {
                            ZALDANOLog.WriteLog(ex);
                        }
                        this.Invoke(() =>
                        {
                            CB_Serial.Items.Add(name);
                        });
                        curentSerlialName = name;
                        // Short pause before opening, so the port is not opened at the same moment
                        // it was enumerated.
                        Thread.Sleep(200);
                        if (mSerialManage.OpenSerial(curentSerlialName, 115200, 8, false))
                        {
                            isShowUpdateDialog = true;
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                // The combo holds only this one item; the state is set first so
                                // the selection handler does not open a port again.
                                comConnetState = true;
                                CB_Serial.SelectedIndex = 0;
                                CB_Serial.Text = curentSerlialName;
                            }));
                        }
                        // Stops at the first matching device, even if opening it failed.
                        break;
                    }
                }


                // When no device port was found, all system ports are listed so the user can
                // choose one manually.
                if (curentSerlialName == "" || curentSerlialName == null)
                {
                    try
                    {
                        this.Invoke(() =>
                        {
                            CB_Serial.Items.Clear();
                            foreach (string s in portNames)
                            {
                                CB_Serial.Items.Add(s);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        ZALDANOLog.WriteLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    this.Invoke(() =>
                    {
                        CB_Serial.Items.Clear();
                        foreach (string s in portNames)
                        {
                            CB_Serial.Items.Add(s);
                        }
                    });
                }
                catch (Exception ex1)
                {
                    ZALDANOLog.WriteLog(ex1);
                }

                ZALDANOLog.WriteLog(ex);
            }

        }

        /// <summary>
        /// 设置基本信息
        /// </summary>
        /// <param name="devType"></param>
        /// <param name="devVsersion"></param>
        /// <param name="devLang"></param>
        public void UpdateDevInfo(DevType devType, string devVsersion, string devLang, DevStatusType status)
        {
            try
            {
                DevInfo info = new DevInfo();
                info.devType = devType;
                info.connetType = status;
                // The identity of the current device is carried over, so a status update does not
                // reset it.
                info.currentDev = mDevInfo.currentDev;
                info.devParam = new object[1];
                info.devVsersion = devVsersion;
                info.devLang = devLang;

                mDevInfo = info;
                if (mIsLoadFinish)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < ZALDANOImgButton.Count; i++)
                        {
                            ImgButton button = ZALDANOImgButton[i];
                            if (button.GetIsSelected())
                            {
                                jmc.UpdateDevInfo(button.GetZALDANOPluginData(), mDevInfo);
                            }
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="mType"></param>
        /// <param name="str"></param>
        public void sendMsgforModles(ZALDANOMainMSGType mType, String str)
        {
            try
            {
                if (mIsLoadFinish)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < ZALDANOImgButton.Count; i++)
                        {
                            ImgButton button = ZALDANOImgButton[i];
                            if (button.GetIsSelected())
                            {
                                jmc.UpdateDevInfo(button.GetZALDANOPluginData(), mDevInfo);
                            }
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 初始化语言
        /// </summary>
        private void InitMyLang()
        {
            try
            {
                langString = langString.Init();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        public void ToPlugsForID(string id)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                for (int i = 0; i < ZALDANOImgButton.Count; i++)
                {
                    ImgButton button = ZALDANOImgButton[i];
                    if (button.mZALDANOPluginData != null && button.mZALDANOPluginData.ID != null)
                    {
                        if (button.mZALDANOPluginData.ID == id)
                        {
                            Plugin_Click(button, button.mZALDANOPluginData);
                            button.UpdateSelectState(true);
                            break;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// ComboBox刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Serial_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        private void RegisterDialogResult()
        {

            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    for (int i = 0; i < ZALDANOImgButton.Count; i++)
                    {
                        ImgButton button = ZALDANOImgButton[i];
                        if (button.mZALDANOPluginData != null && button.mZALDANOPluginData.ID != null)
                        {
                            if (button.mZALDANOPluginData.ID == PriraVik.ZALDANOCarModulesTypeID.CALSATIX)
                            {
                                Plugin_Click(button, button.mZALDANOPluginData);
                                button.UpdateSelectState(true);
                                return;
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="msg"></param>
        private void ShowDialogMessage(object msg)
        {
            MessageDialogManager.Instance.ShowDialogSingle((string)msg, langString.Iknown, MSGType.ShowMessageDialog);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        private void OpenFile(string path)
        {
            DataProcessing.FileManager.OpenFolderAndSelectFile(path);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LB_LOGIN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 打开IP设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_DEV_REGISTER_Click(object sender, RoutedEventArgs e)
        {
            mHomePage?.BTN_DEV_REGISTER_Click(sender, e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_SETTING_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FlipView1st_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FlipView1st_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mHomePage?.FlipView1st_SelectionChanged(sender, e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_LOGIN_Click(object sender, RoutedEventArgs e)
        {
            DialogWindowManager.OpenLoginMetroWindow(this, dataHandle, canCellFunc);
        }

        /// <summary>
        /// 登陆接口数据
        /// </summary>
        /// <param name="entity"></param>
        private void dataHandle(ZALDANOUserEntity entity)
        {
            // The login window has stored the new login; the login button shows it.
            new SendDataThread(ZALDANOErrorCode.NORMAL_VERSION_NOVIP, LoginCheck).Run();
        }

        /// <summary>
        /// 登出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_LOGOUT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoToken, "");
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoUserEntity, "");
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoUser, "");
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoPassword, "");
                ZALDANOConfigurationManager.SetZALDANOUserEntityNull(null);
                // Short pause after clearing the settings before the button is updated.
                Thread.Sleep(50);
                TextBlock BTN_LOGIN_Title = BTN_LOGIN.Template.FindName("CenterText_1", BTN_LOGIN) as TextBlock;
                BTN_LOGIN_Title.Text = "(" + langString.notLogged + ")";
                BTN_LOGOUT.Visibility = Visibility.Hidden;
                LB_INTERGRAL.Content = "";
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_APP_QR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ZALDANODownloadQR jmDownloadQr = new ZALDANODownloadQR();
                jmDownloadQr.isUp = false;
                jmDownloadQr.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var myOwnerHandleSourceHandle = PresentationSource.FromDependencyObject(this) as HwndSource;
                if (myOwnerHandleSourceHandle != null) new WindowInteropHelper(jmDownloadQr).Owner = myOwnerHandleSourceHandle.Handle;
                jmDownloadQr.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_BACK_HOME_Click(object sender, RoutedEventArgs e)
        {
            // The default result is Cancel, which a Yes/No box cannot return, so only Yes leads
            // home.
            MessageBoxResult messageBoxResult = MessageBox.Show(langString.backHome, "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Cancel);
            if (messageBoxResult == MessageBoxResult.OK || messageBoxResult == MessageBoxResult.Yes)
            {
                ToPlugsForID(ZALDANOCarModulesTypeID.HOME);
                BTN_BACK_HOME.Visibility = Visibility.Hidden;
                changeMainContenMargin(true);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IMG_DEV_IMAGE_MouseEnter(object sender, MouseEventArgs e)
        {
            Utils.ScaleEasingAnimationShow(IMG_DEV_IMAGE, 1, 1.2, 1, new TimeSpan(0, 0, 0, 0, 500));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IMG_DEV_IMAGE_MouseLeave(object sender, MouseEventArgs e)
        {
            Utils.ScaleEasingAnimationShow(IMG_DEV_IMAGE, 1.2, 1, 1, new TimeSpan(0, 0, 0, 0, 500));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_AD_Click(object sender, RoutedEventArgs e)
        {
            // A non-null argument makes adViewShow show the ads immediately, regardless of the
            // saved setting.
            new SendDataThread("online", adViewShow).Run();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_INTERGRAL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string token = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken);
                // A token of 5 characters or fewer counts as logged out, so the points label is
                // cleared instead of opening the history.
                if (token == null || token.Length <= 5)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        LB_INTERGRAL.Content = "";
                    }));
                    return;
                }
                UserIntergralHistoryView historyView = new UserIntergralHistoryView();
                historyView.langString = langString;
                historyView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var myOwnerHandleSourceHandle = PresentationSource.FromDependencyObject(this) as HwndSource;
                if (myOwnerHandleSourceHandle != null) new WindowInteropHelper(historyView).Owner = myOwnerHandleSourceHandle.Handle;
                historyView.ShowDialog();
            }
            catch
            {
            }
        }
    }
}
