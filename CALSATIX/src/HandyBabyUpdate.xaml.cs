/*
 * Downloads firmware for a handheld device and streams it over a shared serial link, while
 * USB-connected devices are handed to a HandyBabyIIUpdate instance. For a serial device, the start
 * button leads to a version query and a reply check, then to an HTTP download checked by length
 * and MD5. A patched force copy is built next, and a reboot command is sent. The transfer itself
 * begins only when the receive handler sees a 0x91 or 0x92 start reply, which starts
 * SetControlsProp; that method prepares the buffers through sentFileConten and starts
 * SendFirmware. The receive thread and the worker threads communicate only through shared fields
 * such as send_begin, send_data, isStart, isRestart and isUnloaded, which the workers poll between
 * fixed sleeps. When moduleType is 1, the language entry picked in a combo box filled by noAppFix
 * decides which firmware is downloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DraleRix;
using System.Threading;
using System.IO;
using System.IO.Ports;
using ZALDANONetWork;

using System.Timers;
using NorviVo;
using UsbHid;
using CalveLia;
using IxleMex;

using BranoVik;
using PriraVik;
using DataType;
using Log;


namespace CALSATIX
{
    /// <summary>
    /// HandyBabyUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class HandyBabyUpdate : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set whenever the transfer should stop. Every wait loop and packet loop in
        /// SendFirmware checks it, so setting it to true ends an update in progress at the
        /// next check.
        /// </summary>
        private bool isUnloaded = false;// 控制页面标记
        /// <summary>
        /// Base address for the notice request. getNotify appends "app/" and the current language
        /// type to it before posting.
        /// </summary>
        private static String notifyUrl = "https://service.example/";//查询公告接口

        /// <summary>
        /// Address posted by noAppFix with appType 33 and the language type. Its reply lists the
        /// language entries offered in module 1.
        /// </summary>
        private String settingUrl = "https://service.example/app/setting";
        /// <summary>
        /// Last parsed settings reply. VcomboBox_SelectionChanged indexes contentData with the
        /// combo box index, so the list items must stay in the same order as contentData.
        /// </summary>
        private NoAppFixEntity entity;

        /// <summary>
        /// Set by the host before the page loads. Value 1 selects the language-choice flow
        /// (noAppFix, the combo box, L91/L92 entries). Any other value takes the version-query flow
        /// and also fetches the notice.
        /// </summary>
        public int moduleType;
        //关联窗口类
        private HandyBabyIIUpdate handyII = new HandyBabyIIUpdate();

        //多语言类
        public LangString langString = new LangString();
        /// <summary>
        /// Holds the key of the last message looked up through getDicString, so ShowUI can show
        /// that message again in the new language after setLang.
        /// </summary>
        string hintDicKey = "";
        /// <summary>
        /// Maps prompt keys to localized text. It is rebuilt in the constructor and in setLang, and
        /// getDicString reads from it.
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();
        /// <summary>
        /// Network manager shared with handyII. It posts the version query and the notice request
        /// and reports update results.
        /// </summary>
        public ZALDANONetWorkManager jnm = new ZALDANONetWorkManager();

        /// <summary>
        /// Shared serial manager, obtained in the constructor with MySerialPort_DataReceived as its
        /// receive handler. SendFirmware writes every frame through it.
        /// </summary>
        public IxleMex.SerialManage serialManager;

        /// <summary>
        /// Obtained so that MyUSB_DataReceived is registered for USB data.
        /// </summary>
        private IxleMex.SerialManage usbManager;

        /// <summary>
        /// Used as both the version reply and the download request body. getUpdateInfo replaces it
        /// with the parsed reply. downloadFile sets fileType, devLangType, filePath and uuid on it
        /// before serializing. DevOffConnet empties both file paths.
        /// </summary>
        private DevUpdateInfo updateInfo = new DevUpdateInfo();

        /// <summary>
        /// Firmware as downloaded. It is sent when the device has not asked for the force file.
        /// </summary>
        private byte[] normalFileData;//普通下载
        /// <summary>
        /// Built by checkFileType as whole 1024-byte pages with the 16-byte command block removed.
        /// DevOffConnet sets it to null.
        /// </summary>
        private byte[] endData;
        /// <summary>
        /// Copy of the downloaded firmware with header bytes patched in downloadForceFile.
        /// SetControlsProp sends it instead of normalFileData once isForceFileUpdate is set.
        /// </summary>
        private byte[] forceFileData;//强制下载
        /// <summary>
        /// checkFileType compares this with 0x92 and 0x91 to choose between a computed mask and no
        /// mask.
        /// </summary>
        private byte reBootDevData;
        /// <summary>
        /// Set by checkFileType to the firmware length minus the 16 command bytes.
        /// </summary>
        private int fileLength;
        /// <summary>
        /// Name bytes written into the header frame. sentFileConten replaces the 20-byte array with
        /// the 8 ASCII bytes of "TEST.hex", and later offsets in the header depend on that length.
        /// </summary>
        private byte[] Filename = new byte[20];

        /// <summary>
        /// Page count computed by checkFileType, rounded up, so 2049 payload bytes give 3 pages.
        /// </summary>
        private uint dataPages;
        /// <summary>
        /// Mask applied to every header and data byte in the plus (0x92) transfer. It stays 0 in
        /// other paths, and XOR with 0 leaves a byte unchanged.
        /// </summary>
        private byte xor_byte = 0;//异析或
        /// <summary>
        /// Set after the device has sent 0x43 at least four times. SendFirmware waits on it
        /// before sending the 133-byte header frame.
        /// </summary>
        private bool send_begin = false;
        /// <summary>
        /// Set by the receive handler when the device acknowledges with 0x06. The sender clears it
        /// before each frame and waits for it to come back.
        /// </summary>
        private bool send_data = false;
        /// <summary>
        /// Set when the device replies 0x22. From then on the force file is the one sent, and the
        /// running transfer is stopped.
        /// </summary>
        private bool isForceFileUpdate = false;//强制
        /// <summary>
        /// Status last passed to DevUpdaInfoRefresh. It may be null, in which case that method
        /// changes nothing.
        /// </summary>
        private PriraVik.DevInfo devInfo;
        /// <summary>
        /// Eight hex characters built from version reply bytes 15 to 18. It is sent with each
        /// result report.
        /// </summary>
        private string devVersionNum = "";

        /// <summary>
        /// Counts wait rounds while waiting for an acknowledgement. It is reset to 0 before each
        /// data packet, so the 35-round limit applies per packet.
        /// </summary>
        private int updateWait = 0;
        /// <summary>
        /// Last reply to the version query. It is valid only as a 20-byte reply that starts with
        /// 0xe7 0x12 0xee.
        /// </summary>
        private byte[] devData;
        /// <summary>
        /// Collects every byte received. getVersionForHandybaby clears it before each query and
        /// reads it one second later.
        /// </summary>
        private List<byte> mData = new List<byte>();
        /// <summary>
        /// Must be true for SendFirmware to send the header and each data frame, together with an
        /// open port. It is set by the start click and by 0x91/0x92 replies, and cleared by login,
        /// by completion and by the unload handler.
        /// </summary>
        bool isStart = false;//开始升级

        private byte[] ser_num1 = new byte[4];
        private byte[] ser_num2 = new byte[4];
        private byte[] ser_num3 = new byte[4];
        /// <summary>
        /// Set together with flag_t when the device replies 0xbb. The block path reads it after the
        /// final wait to decide whether the update succeeded.
        /// </summary>
        private bool data_finish = false;
        /// <summary>
        /// Byte-oriented buffers here are sized at 1,500,000 bytes. Firmware larger than that
        /// cannot be copied into stm_byte.
        /// </summary>
        private byte[] buf_num = new byte[1500000];
        /// <summary>
        /// Only element 0 is used. It holds the type byte taken from the decoded block data and is
        /// copied into blockStartCmd[0] before sending.
        /// </summary>
        private byte[] blockType = new byte[2];
        /// <summary>
        /// Each of b1_ok to b5_ok is set by the matching 0xb1 to 0xb5 reply. The block path waits
        /// until one is set and then runs the branch for that flag, which clears its own flag if it
        /// does not return first.
        /// </summary>
        private bool b1_ok;
        private bool b2_ok;
        private bool b3_ok;
        private bool b4_ok;
        private bool b5_ok;
        /// <summary>
        /// Start command of the block path: the type byte followed by the 24-bit block count, high
        /// byte first.
        /// </summary>
        private byte[] blockStartCmd = new byte[4];
        /// <summary>
        /// Number of 256-byte blocks in the decoded block data, rounded up.
        /// </summary>
        private uint block_num;
        /// <summary>
        /// Number of bytes in the final block. It is 0 when the length is an exact multiple of 256,
        /// and the send code then takes the full-block branch.
        /// </summary>
        private int last_num;
        /// <summary>
        /// Hex text read from disk in mode 1 before strToHexByte_2 decodes it.
        /// </summary>
        private string blockFileText;
        /// <summary>
        /// Counts 0x43 bytes received since the last 0x91/0x92 start reply. Four are needed before
        /// the header frame may go out.
        /// </summary>
        private int dataFor43 = 0;

        /// <summary>
        /// Relative file name read by the mode-1 path. ReadAllText resolves it against the
        /// process's current directory.
        /// </summary>
        private string tempname;
        /// <summary>
        /// Starts true. sentFileConten sets open_serial_flag only in the branch it takes when this
        /// is false.
        /// </summary>
        private bool port = true;
        /// <summary>
        /// Frame buffer. 1029 bytes are used by data frames and 133 by the header frame. The rest
        /// is spare.
        /// </summary>
        private byte[] tx_data = new byte[1034];
        /// <summary>
        /// Payload size written as ASCII decimal into the header frame. For example, a 200,016-byte
        /// file gives 200000, sent as the six characters "200000".
        /// </summary>
        private int Bytenum;
        /// <summary>
        /// Length of Filename, 8 for "TEST.hex". The header places the terminating 0 at 3 +
        /// FN_length and the size digits right after it.
        /// </summary>
        private int FN_length;
        private string filename2;

        /// <summary>
        /// ASCII digits of Bytenum, rebuilt each time a header frame is assembled.
        /// </summary>
        private byte[] byte_amount = new byte[20];
        /// <summary>
        /// Set to 1 together with data_finish by a 0xbb reply. The block path reports failure only
        /// while it is still 0.
        /// </summary>
        private byte flag_t = 0;
        /// <summary>
        /// Decoded block data in mode 1. strToHexByte_2 replaces the 1,500,000-byte array with an
        /// array of the decoded length, or with null if decoding fails.
        /// </summary>
        private byte[] blockData = new byte[1500000];
        private byte[] rx_data = new byte[255];
        /// <summary>
        /// 0x6c marks a prepared firmware buffer. The start click resets it to 0, and SendFirmware
        /// returns without sending anything unless sentFileConten has set it again.
        /// </summary>
        private byte open_firmware_flag = 0;
        /// <summary>
        /// Must be 0x1c for the block path to send anything.
        /// </summary>
        private byte open_serial_flag = 0;
        /// <summary>
        /// Number of 1024-byte data frames in mode 0. It also serves as the progress bar maximum.
        /// </summary>
        private uint package_num = 0;
        /// <summary>
        /// After sentFileConten, this refers to the same array that was passed in (normalFileData
        /// or forceFileData), not to a copy. SendFirmware reads the 16 command bytes at 131920 to
        /// 131935 from it.
        /// </summary>
        private byte[] hex_byte = new byte[1500000];
        /// <summary>
        /// Mode-0 payload with the 16 command bytes removed. Data packet k is read from offset k ×
        /// 1024.
        /// </summary>
        private byte[] stm_byte = new byte[1500000];
        /// <summary>
        /// 1 when the firmware text at offset 512 begins with one of the block-file type codes,
        /// otherwise 0. It decides which send path SendFirmware takes.
        /// </summary>
        private int updata_mode;

        /// <summary>
        /// True when the device announced itself with 0x92. The header and all data frames are then
        /// XOR-masked with xor_byte.
        /// </summary>
        private bool plus = false;
        /// <summary>
        /// Set by a fresh 0x91/0x92 start reply. A data loop that sees it after sending returns, so
        /// the new SetControlsProp run owns the transfer.
        /// </summary>
        private bool isRestart = false;

        /// <summary>
        /// Names for the device reply and type codes. The 0xb1 to 0xb5, 0x91 and 0x92 values are
        /// the single-byte replies handled in MySerialPort_DataReceived.
        /// </summary>
        private enum UpdateType : int
        {
            UpdateType_FPGA_B1 = 0xb1,
            UpdateType_FPGA_B2 = 0xb2,
            UpdateType_FPGA_B3 = 0xb3,
            UpdateType_FPGA_B4 = 0xb4,
            UpdateType_FPGA_B5 = 0xb5,
            UpdateType_PLUS = 0x92,
            UpdateType_COMMEN = 0x91,
            UpdateType_STM32 = 0x332,
            UpdateType_STM8 = 0x308,
            UpdateType_FPGA = 0x307,
            UpdateType_MYUI = 0x306,
        }

        /// <summary>
        /// Download line chosen by selectLine1 (1) or selectLine2 (2).
        /// </summary>
        public int curentLine = 1;
        public int lineNum;

        /// <summary>
        /// Computed by GetDevNumberCode.checkCode from the 20-byte version reply. It is sent with
        /// every result report.
        /// </summary>
        private string devNumberCode = "";
        /// <summary>
        /// Code that picks the firmware variant and the force-file patch. It comes from version
        /// reply byte 18 as two hex digits, for example 0x51 gives "51", or from the L91/L92 field
        /// of the chosen language entry in module 1.
        /// </summary>
        private string devLangType = "";
        /// <summary>
        /// Language codes of the entry picked in the combo box. A 0x91 start reply downloads its
        /// L91 value and a 0x92 reply its L92 value.
        /// </summary>
        private LangCodeContent lCodeEntity = null;
        /// <summary>
        /// Built in the receive handler as "fc" followed by the reply byte in hex, so a 0x91 reply
        /// stores "fc91".
        /// </summary>
        string langTypeCode = "";

        public bool isPatch;
        /// <summary>
        /// Set once the last frame or block has been sent. SetControlsProp returns immediately
        /// while it is set, and the start click clears it.
        /// </summary>
        public bool sendDataCompelet = false;

        /// <summary>
        /// The prompt dictionary must be filled before any control text is set. The serial and USB
        /// managers are shared instances, so this page's handlers are registered on them here.
        /// </summary>
        public HandyBabyUpdate()
        {
            // Init returns the object that replaces the field. The prompt table is built from that
            // new object so both stay in the same language.
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            InitializeComponent();
            // Each Get...Instance call takes this page's handler, which is how serial and USB data
            // reach MySerialPort_DataReceived and MyUSB_DataReceived.
            serialManager = IxleMex.SerialManage.GetSerialManageInstance(MySerialPort_DataReceived);
            usbManager = IxleMex.SerialManage.GetSerialManageInstanceUsb(MyUSB_DataReceived);
            serialManager.currentFunctionModule = SerialManage.CurrentFunctionModule.HandyBabyModule;
            // Registers this page's adapter info with the host. UserControl_Unloaded sends the
            // matching unregister message.
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.HBU_REGISTER_ADAPTERINFO, "handBabyII-Img");
        }

        /// <summary>
        /// USB data is forwarded to HandyBabyIIUpdate. The line choice is shown because only that
        /// device path uses the two download lines.
        /// </summary>
        private void MyUSB_DataReceived(byte[] data, PriraVik.DataErrorCode.USBDataErrorCode code)
        {
            // Dispatcher.Invoke runs the visibility change on the UI thread and blocks until it
            // has finished, whatever thread delivered the USB data.
            this.Dispatcher.Invoke(new Action(delegate
            {
                line1_Button.Visibility = Visibility.Visible;
                line2_Button.Visibility = Visibility.Visible;
            }));
            // The raw data and error code go unchanged to handyII, which runs the USB update.
            handyII.MyUSB_DataReceived(data, code);
        }

        /// <summary>
        /// The version query runs on its own thread so the network retries, including an 8-second
        /// sleep, do not block the UI.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Selects the XB send function on the shared manager. UserControl_Unloaded sets it
            // back to NONO.
            serialManager.mCurentSendDataFunction = SerialManage.CurentSendDataFunction.SendDataFunction_XB;

            new Thread(new ThreadStart(getUpdateInfo)).Start();
            // ShowUI runs on the UI thread while getUpdateInfo may still be posting.
            ShowUI();

            // HandyBabyIIUpdate shares this page's serial manager, network manager and controls.
            // It drives the same progress bar and start button for its own device type.
            handyII.serialManager = serialManager;
            handyII.langString = langString;
            handyII.jnm = jnm;
            handyII.updateProgressBar = updateProgressBar;
            handyII.operation_tb = operation_tb;
            handyII.starUpdate = starUpdate;
            handyII.mHandyBabyUpdate = this;

            if (serialManager != null)
            {
                // Updating stays disabled while the link is lost or no device is known. This
                // path talks over the serial link only.
                if ((serialManager.curentConnectInfo.connetType == DevStatusType.ConnectLost) || serialManager.curentConnectInfo.currentDev == DevType.NONO)
                {
                    starUpdate.IsEnabled = false;
                }
            }

            // Three lines of device details from the shared device info: message, code and
            // version.
            dev_detail.Text = PublicDevInfo.mDevInfo.msgStr + "\n" + PublicDevInfo.mDevInfo.devCode + "\n" + PublicDevInfo.mDevInfo.devVsersion;

            // With false, the login window opens only when no stored login exists. Either way
            // login re-enables the start button and clears isStart.
            login(false);
            // The QR image follows the UI language: Chinese for "zh", English for anything else.
            if (langString.getLangType().Equals("zh"))
            {
                image_qr.Source = new BitmapImage(new Uri("images/zh/download_android.png", UriKind.Relative));
            }
            else
            {
                image_qr.Source = new BitmapImage(new Uri(@"images/en/download_android.png", UriKind.Relative));
            }

            // moduleType 1 is the variant where the user picks a language version from the combo
            // box. The normal start button is hidden until a choice is made.
            if (moduleType == 1)
            {
                noAppFix();
                starUpdate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 显示页面UI元素文本
        /// </summary>
        private void ShowUI()
        {
            try
            {
                // The progress bar is reset whenever the texts are refreshed, including after a
                // language switch.
                this.updateProgressBar.Value = 0;

                // Shows again the prompt last looked up through getDicString, now taken from the
                // current dictionary.
                operation_tb.Text = getDicString(hintDicKey);
                operation_method_tb.Text = langString.updateStep;
                label.Content = langString.updateContent;
                label_Copy.Content = langString.updateStepTitle;
                starUpdate.Content = langString.startBtnTitle;

                line1_Button.Content = langString.line1;
                line2_Button.Content = langString.line2;
            }
            catch (Exception ee)
            {
                // A failure while setting texts is only logged, so a missing string leaves the
                // remaining controls as they were.
                ZALDANOLog.WriteLog(ee);
            }
        }

        /// <summary>
        /// With isLogin false, the login window opens only when no stored login exists. With true,
        /// it always opens, for example after the server reports 1112 during download. In both
        /// cases the start button is re-enabled and isStart is cleared afterward.
        /// </summary>
        private void login(bool isLogin)
        {
            if (!isLogin)
            {
                if (BranoVik.GetLoginInfoManager.GetLoginInfo("generalArea") == null)
                {
                    DialogWindowManager.OpenLoginWindow(this, new LoginView.SubimtHandleFunc(loginAction), new LoginView.CancellHandleFunc(loginCancell));

                }
            }
            else
            {
                DialogWindowManager.OpenLoginWindow(this, new LoginView.SubimtHandleFunc(loginAction), new LoginView.CancellHandleFunc(loginCancell));

            }
            // Invoke is needed because login(true) is called from the downloadFile worker thread.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                starUpdate.IsEnabled = true;

            }));

            isStart = false;
        }

        /// <summary>
        /// The ready prompt is restored only when a device is still reachable, so cancelling login
        /// does not hide a "no device" message.
        /// </summary>
        private void loginCancell()
        { 
            // Either a known device connection or an open port counts as reachable here.
            if(serialManager.isDevConnect()||serialManager.IsOpen())
                updateTextbox(operation_tb, getDicString("devIsReadyToUP"));
        }

        private void loginAction(DataType.ZALDANOUserEntity entity)
        {
            // After a successful login the user may start again. isStart is cleared so the next
            // click starts from the beginning.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                starUpdate.IsEnabled = true;

            }));
            isStart = false;
        }
        /**
         * 显示机型及升级包下载二维码界面
         */
        private void showDownloadQrView(bool isUp)
        {
            // The dialog is shown inside Dispatcher.Invoke, so a worker thread that calls this
            // waits until the user closes the dialog.
            this.Dispatcher.Invoke(new Action(delegate
            {
                try
                {
                    NorviVo.ZALDANODownloadQR dqr = new NorviVo.ZALDANODownloadQR();
                    // True when opened after a 403 download error, false from the app QR button.
                    dqr.isUp = isUp;
                    // Cancelling the dialog runs loginCancell, which restores the ready prompt if
                    // a device is still reachable.
                    dqr.setHandleFunc(null, loginCancell);
                    dqr.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    var wndsrc = PresentationSource.FromDependencyObject(this) as System.Windows.Interop.HwndSource;
                    if (wndsrc != null)
                    {
                        //设置修改版Loading为父窗口的子窗口
                        var wih = new System.Windows.Interop.WindowInteropHelper(dqr);
                        // Making the page's window the owner lets CenterOwner place the dialog
                        // over it.
                        wih.Owner = wndsrc.Handle;
                    }
                    dqr.ShowDialog();
                }
                catch
                {
                }
            }));
        }

        public void selectLine1()
        {
            // Setting IsChecked raises line1_Button_Checked, which tells handyII to use the
            // primary address.
            curentLine = 1;
            this.Dispatcher.Invoke(new Action(delegate
            {
                line1_Button.IsChecked = true;
            }));
        }

        public void selectLine2()
        {
            // Setting IsChecked raises line2_Button_Checked, which tells handyII to use the
            // standby address.
            curentLine = 2;
            this.Dispatcher.Invoke(new Action(delegate
            {
                line2_Button.IsChecked = true;
            }));
        }

        /// <summary>
        /// Called after a language switch. It rebuilds strings and the prompt table, then fetches
        /// the version info again for the new language.
        /// </summary>
        public void setLang()
        {
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            ShowUI();
            new Thread(new ThreadStart(getUpdateInfo)).Start();
        }
        /**
         * 设备状态改变调用的方法
         */
        public void DevUpdaInfoRefresh(PriraVik.DevInfo devInfo)
        {
            // The status is stored even when null, but a null status changes nothing else.
            this.devInfo = devInfo;
            if (this.devInfo != null)
            {
                if (devInfo.connetType == DevStatusType.ConnectNormal)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = true;
                        dev_detail.Text = PublicDevInfo.mDevInfo.msgStr + "\n" + PublicDevInfo.mDevInfo.devCode + "\n" + PublicDevInfo.mDevInfo.devVsersion;
                        try
                        {
                            // The picture follows the connection type; other types keep the
                            // current image.
                            switch (serialManager.curentConnectInfo.currentDev)
                            {
                                case DevType.USB:
                                    IMG_image.Source = new BitmapImage(new Uri(@"images/HandClasses/VoicePlayer.png", UriKind.Relative));
                                    break;
                                case DevType.Serial:
                                    IMG_image.Source = new BitmapImage(new Uri(@"images/HandClasses/HandyBabyII.png", UriKind.Relative));
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception ee)
                        {
                            ZALDANOLog.WriteLog(ee);
                        }
                    }));
                    // The ready prompt and handyII.UpdateComplete run after the UI update, on the
                    // calling thread.
                    updateTextbox(operation_tb, getDicString("devIsReadyToUP"));
                    handyII.UpdateComplete();
                    return;
                }
                else
                {
                    // Every status other than ConnectNormal disables the start button and shows
                    // the not-open prompt.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = false;
                        updateTextbox(operation_tb, getDicString("devNoOpen"));
                    }));
                }
            }
        }
        /// <summary>
        /// Resets every transfer flag and drops all firmware buffers when the device goes away, so
        /// a reconnect starts from a fresh download.
        /// </summary>
        public void DevOffConnet()
        {
            // Runs first, so the wait prompt set below for a USB device in skip state replaces it.
            updateTextbox(operation_tb, getDicString("devNoOpen"));

            this.Dispatcher.Invoke(new Action(delegate
            {
                starUpdate.IsEnabled = false;
                dev_detail.Text = PriraVik.PublicDevInfo.mDevInfo.msgStr;
            })); 

            if (handyII != null)
            {
                if (serialManager.curentConnectInfo.currentDev == DevType.USB && handyII.isSkip == 1)
                {

                    updateTextbox(operation_tb, langString.pleaseWait);
                }
                // Clears handyII's SN state and file list, so it asks for the SN again after a
                // reconnect.
                handyII.isGetSNCode = false;
                handyII.updateFileList.Clear();
            } 
            // Releases the host lock that SetControlsProp and SendFirmware take during a transfer.
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, PriraVik.LockHostType.Unlock);
            send_data = false;
            send_begin = false;
            isStart = false;
            normalFileData = null;
            endData = null;
            forceFileData = null;
            devData = null;
            updateInfo.filePath = "";
            updateInfo.filePathForce = "";
            devLangType = "";
            // Lets the next 0x91 or 0x92 reply in module 1 start a new download.
            isGetlangCode = false;
           
        }

        /// <summary>
        /// Makes up to three attempts with 8 seconds between failed posts. The method returns after
        /// the first reply that parses, whatever error_code it carries.
        /// </summary>
        private void getUpdateInfo()
        {
            try
            {
                // In module 1 the notice is not fetched, so the hints noAppFix writes into the
                // same two text boxes are not overwritten.
                if (moduleType != 1)
                {
                    getNotify();
                }
                for (int i = 0; i < 3; i++)
                {

                    string out_info = "";
                    // The reply is shown in the UI only. This loop never starts a download.
                    if (jnm.httpPost("https://update.example/version/" + langString.getLangType() + "/latest", "", ref out_info) == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                    {
                        try
                        {
                            // ParseJSON receives the current object and its result replaces the
                            // field. The result may be null, and the checks below handle that.
                            updateInfo = ZALDANOJsonManager.ParseJSON<DevUpdateInfo>(out_info, updateInfo);
                            // For example, error_code 400 shows the no-permission prompt, and 500
                            // shows the error prompt followed by "500".
                            if (updateInfo != null && updateInfo.error_code == 400)
                            {
                                updateTextbox(operation_tb, getDicString("noPermissionToUpdate"));
                            }
                            else if (updateInfo != null && updateInfo.error_code != 0)
                            {
                                updateTextbox(operation_tb, getDicString("updateError") + updateInfo.error_code);
                            }
                            else if (updateInfo == null)
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));
                            }
                            // Returns after any reply that parses, including error_code 0, which
                            // leaves the text box unchanged.
                            return;
                        }
                        catch
                        {
                            // A reply that does not parse is shown raw, and the next attempt
                            // follows at once because this path has no sleep.
                            updateTextbox(operation_tb, getDicString("updateError"));
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                // The raw reply replaces the error prompt set just before.
                                operation_tb.Text = out_info;
                            }));
                        }
                    }
                    else {//操作异常

                        updateTextbox(operation_tb, getDicString("updateError"));
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            operation_tb.Text = out_info;
                        }));
                        // This wait runs only after a failed post, so three failures take about 24
                        // seconds in total.
                        System.Threading.Thread.Sleep(8000);
                    }
                }
            }
            catch (Exception ee)
            {
                ZALDANOLog.WriteLog(ee);
            }

        }

        /// <summary>
        /// The notice request sends noticeType 0. On success it fills both notice text boxes, and
        /// an absent contentData gives empty text. Any failure is ignored.
        /// </summary>
        private void getNotify()
        {

            try
            {
                string out_info = "";
                // This local dictionary hides the prompt-table field of the same name.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("noticeType", "0");
                // The body is the JSON form of the dictionary, posted to the notice address with
                // the language type appended.
                ZALDANONetWorkManager.UpdateStatus status = jnm.httpPostForApi(notifyUrl + "app/" + langString.getLangType(), ZALDANOJsonManager.SwitchToJSON(dic), ref out_info);

                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    NotityInfoEntity entity = new NotityInfoEntity();
                    entity = ZALDANOJsonManager.ParseJSON<NotityInfoEntity>(out_info, entity);
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        try
                        {
                            // Both boxes are filled inside one Invoke, and updateTextbox's own
                            // Invoke then runs inline on the UI thread.
                            updateTextbox(this.updateMessage_tb, entity.contentData != null ? entity.contentData.PCNotice : "");
                            updateTextbox(this.operation_method_tb, entity.contentData != null ? entity.contentData.PCNoticex : "");
                        }
                        catch
                        {
                        }
                    }));
                }
            }
            catch
            {
               
            }
        }


        private void tbMultiLine_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Starting depends on the device type. A USB device is handed to HandyBabyIIUpdate through
        /// an SN request. A serial device goes through the version query here, or, in module 1,
        /// straight to download once a language code is known.
        /// </summary>
        private void starUpdate_Click(object sender, RoutedEventArgs e)
         {
            // This notice is shown when UsbCommandData.headData equals 0xaa. The update still
            // continues after it.
            if (UsbCommandData.headData == 0xaa)
            {
                // The notice text is chosen by whether the language type contains "zh".
                if (langString.getLangType().Contains("zh"))
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, "请通过设置菜单退出产测软件！");
                }
                else
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, "Please Exit the QUATERIX Software  through the Settings Menu!");
                }
            }
            // Cleared on every click, so each attempt starts with the normal file unless the
            // device asks for the force file again.
            isForceFileUpdate = false;
            isPatch = false;
            sendDataCompelet = false;
            // The connection type recorded by the shared serial manager decides which flow runs.
            switch (serialManager.curentConnectInfo.currentDev)
            {
                case DevType.USB:
                    handyII.isStartUpdate = true;
                    handyII.isStartRepairModel = true;
                    isUnloaded = false;
                    handyII.isGetSNCode = false;
                    // The SN request runs on a worker thread. The rest of the USB update is
                    // handled by handyII, which gets USB replies through MyUSB_DataReceived.
                    new Thread(new ThreadStart(serialManager.SendGetSNCMDForHBII)).Start();
                    line1_Button.Visibility = Visibility.Visible;
                    line2_Button.Visibility = Visibility.Visible;
                    break;
                case DevType.Serial:
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = false;
                    }));
                    // Reset so SendFirmware will not send until sentFileConten has prepared a file
                    // for this attempt.
                    open_firmware_flag = 0;
                    // The click handler runs on the UI thread, so the progress bar can be set
                    // directly here.
                    updateProgressBar.Value = 0;
                    isStart = true;
                    isUnloaded = false;
                    line1_Button.Visibility = Visibility.Hidden;
                    line2_Button.Visibility = Visibility.Hidden;
                    // In module 1, the stored device reply code (fc51/fc52) picks L91 or L92 from
                    // the chosen language entry. If no code is known yet, the combo box opens so
                    // the user must choose.
                    if (moduleType == 1 && lCodeEntity != null)
                    {
                        if (this.langTypeCode.Equals("fc51")) {
                            // Picks the language entry's code that matches the stored reply code.
                            devLangType = lCodeEntity.L91;
                        }
                        else if (this.langTypeCode.Equals("fc52")) {

                            devLangType = lCodeEntity.L92;

                        }
                        // An empty or null code means no entry matched, so the user is asked to
                        // pick one instead.
                        if (devLangType != null && devLangType != "" && devLangType.Length > 0)
                        {
                            new Thread(new ThreadStart(downloadFile)).Start();
                        }
                        else {
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                VcomboBox.IsDropDownOpen = true;
                            }));
                        }   
                    }
                    else
                    {
                        // The version query waits up to ten seconds, so it runs on its own thread.
                        new Thread(new ThreadStart(getVersionForHandybaby)).Start();
                    }
                    break;
                // An OBD connection does nothing on this page.
                case DevType.OBD:
                    break;
                
                default:
                    // No usable connection, so only the not-open prompt is shown.
                    updateTextbox(operation_tb, getDicString("devNoOpen"));
                    break;
            }
        }

        /// <summary>
        /// Downloads firmware for devLangType. The server errorCode is checked before the transport
        /// status: 1112 asks for login, 403 shows the QR view, and 110/401/402 abort with the code
        /// shown.
        /// </summary>
        private void downloadFile()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    starUpdate.IsEnabled = false;
                    // The ready text is read straight from langString; the null-conditional
                    // operators leave the text empty if the prompts are missing.
                    operation_tb.Text = langString?.promptForAction?.devIsReadyToUP;
                }));

                ZALDANONetWork.DownloadEntity dlEntity = new DownloadEntity();
                // Every download from this page requests fileType "1".
                updateInfo.fileType = "1";
                updateInfo.devLangType = devLangType;
                // The language type is appended to filePath in place of the suffix of an earlier
                // run, so a second run sends the same path.
                updateInfo.filePath = (updateInfo.filePath ?? "").Split(new string[] { "DOWNLOAD_SUFFIX" }, StringSplitOptions.None)[0] + "DOWNLOAD_SUFFIX" + devLangType;
                // The stored KEY_MAC setting is sent as uuid.
                updateInfo.uuid = BranoVik.ZALDANOConfigurationManager.GetSettingString("KEY_MAC");
                // httpDownload fills dlEntity through ref. Its errorCode is checked first, then
                // the returned status.
                DraleRix.ZALDANONetWorkManager.UpdateStatus status = ZALDANONetWorkManager.httpDownload("https://update.example/download", ZALDANOJsonManager.SwitchToJSON(updateInfo), ref dlEntity);
                if (dlEntity != null)
                {
                    switch (dlEntity.errorCode)
                    {
                        case 0:
                            break;
                        case 1112:
                            // login(true) opens the login window and re-enables the start button,
                            // and the method stops without downloading.
                            login(true);
                            return;
                        case 403:
                            // The QR dialog blocks this thread until it is closed, and only then
                            // is the button re-enabled.
                            showDownloadQrView(true);
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                starUpdate.IsEnabled = true;
                            }));
                            isStart = false;
                            return;
                        case 110:
                        case 401:
                        case 402:
                            // For example, error 401 shows the error prompt followed by a line
                            // with "401".
                            updateTextbox(operation_tb, getDicString("updateError") + "\n" + dlEntity.errorCode);
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                starUpdate.IsEnabled = true;
                            }));
                            isStart = false;
                            return;
                        default:
                            break;
                    }
                }
                // Each non-success status re-enables the button. All of them except ERROR_SERVER
                // also clear isStart.
                switch (status)
                {
                    case ZALDANONetWorkManager.UpdateStatus.SUCCESS:

                        // Stays empty when fileData is null, so the comparison below fails as well
                        // and the file-error box also appears.
                        string md5_normal = "";
                        try
                        {
                            if (dlEntity!=null&&dlEntity.fileData!=null)
                            {
                                // The MD5 hex digest is upper-cased so it compares equal to the
                                // server's value in any case. For example, "ab12..." and "AB12..."
                                // match.
                                System.Security.Cryptography.MD5CryptoServiceProvider get_md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

                                md5_normal = DataType.DataConversionUtils.byteToHexStr(get_md5.ComputeHash(dlEntity.fileData)).ToUpper(); 
                            }
                            else
                            {
                                updateTextbox(operation_tb, getDicString("updateError")+"\n"+"数据为空");
                                 this.Dispatcher.Invoke(new Action(delegate()
                                {
                                    starUpdate.IsEnabled = true;
                                }));
                                isStart = false;
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            // If hashing throws, the server's own MD5 is used, so the check below
                            // then rests on the length alone.
                            md5_normal = dlEntity.fileMD5.ToUpper();
                            updateTextbox(operation_tb, ""+ex);
                        }

                        // A file is accepted only when its length and MD5 both match what the
                        // server reported. Otherwise the user sees the file-error prompt and
                        // nothing is sent.
                        if (dlEntity.fileData != null && dlEntity.fileLeng == dlEntity.fileData.Length && md5_normal == dlEntity.fileMD5.ToUpper())
                        {
                        this.Dispatcher.Invoke(new Action(delegate()
                                {
                                    starUpdate.IsEnabled = false;
                                }));
                            // Keeps the accepted file as the normal firmware. downloadForceFile
                            // patches a copy of it and leaves this array unchanged.
                            normalFileData = dlEntity.fileData;
                            downloadForceFile(normalFileData);
                        }
                        else
                        {
                            // Shown when fileData is missing, when the length differs from
                            // fileLeng or when the digest differs from fileMD5.
                            System.Windows.MessageBox.Show(langString.promptForAction?.canNotConnetFile);
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                starUpdate.IsEnabled = true;
                            }));
                            isStart = false;
                        }
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.NO_VERSION:
                        // NO_VERSION clears isStart before showing the error.
                        isStart = false;
                        updateTextbox(operation_tb, getDicString("updateError"));
                        this.Dispatcher.Invoke(new Action(delegate()
                               {
                                   starUpdate.IsEnabled = true;
                               }));
                        break;
                    case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                        updateTextbox(operation_tb, getDicString("updateError"));
                        isStart = false;
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            starUpdate.IsEnabled = true;
                        }));

                        break;
                    case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
                        updateTextbox(operation_tb, getDicString("updateError"));
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            starUpdate.IsEnabled = true;
                        }));
                        break;
                    default:
                        // Any other status adds the GET_UPDATAFILE_FAIL marker to the error
                        // prompt.
                        updateTextbox(operation_tb, getDicString("updateError") + "\nGET_UPDATAFILE_FAIL");
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            starUpdate.IsEnabled = true;
                        }));
                        isStart = false;
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and also shown as text in the operation box.
                ZALDANOLog.WriteLog(ex);
                updateTextbox(operation_tb, "" + ex);
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    starUpdate.IsEnabled = true;
                }));
                isStart = false;
            }


        }

        /*
         * 传送文件内容
         */
        private void sentFileConten(byte[] content)
        {
            try
            {
                // A null file leaves updata_mode and open_firmware_flag unchanged. The start click
                // has already reset the flag to 0, so the mode-0 send stops at its check.
                if (content == null)
                {
                    return;
                }
                // The header frame always carries the fixed name "TEST.hex", whichever file is
                // sent.
                filename2 = "TEST.hex";
                Filename = System.Text.Encoding.ASCII.GetBytes(filename2);
                FN_length = (Filename.Length);
                tempname = "TEST.hex";
                // The size announced in the header frame excludes the 16 bytes that are sent
                // separately as the 4-byte and 12-byte commands.
                Bytenum = content.Length - 16;
                // hex_byte and content now refer to the same array.
                hex_byte = content;
                hex_byte[257].ToString("X2");
                hex_byte[256].ToString("X2");
                hex_byte[512].ToString("X2");
                hex_byte[513].ToString("X2");
                // The file type is read as two ASCII characters at offset 512. This throws if the
                // file is shorter than 514 bytes, and the outer catch then only logs.
                string hex_data = System.Text.Encoding.ASCII.GetString(hex_byte);
                hex_data = hex_data.Substring(512, 2);
                // These two-character codes switch to the block path, which reads its data from a
                // text file on disk and not from the downloaded bytes.
                if (hex_data == "FC" || hex_data == "FD" || hex_data == "F0"
                    || hex_data == "FE" || hex_data == "F1" || hex_data == "F2")
                {
                    updata_mode = 1;
                }
                else
                {
                    updata_mode = 0;
                }
                if (updata_mode == 0)
                {
                    // Packets are rounded up. For example, a 200,016-byte file leaves 200,000
                    // payload bytes: 195 full packets plus 1 partial, so package_num is 196.
                    package_num = (uint)((content.Length - 16) / 1024);
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        // Maximum is set inside Invoke because this runs on the SetControlsProp
                        // worker thread.
                        updateProgressBar.Maximum = this.package_num;

                    }));
                    if ((content.Length - 16) % 1024 != 0)
                    {
                        package_num++;
                    }
                    // The 16 bytes at 131920..131935 are skipped, so everything after them moves
                    // down by 16. The last packet therefore ends at content.Length - 16.
                    for (int i = 0; i < 131920; i++)
                    {
                        stm_byte[i] = hex_byte[i];
                    }
                    for (int i = 131936; i < content.Length; i++)
                    {
                        stm_byte[i - 16] = hex_byte[i];
                    }
                    // Marks the mode-0 buffers as ready for SendFirmware.
                    open_firmware_flag = 0x6c;
                }
                else if (updata_mode == 1)
                {
                    blockFileText = "";
                    // Encoding.Default is the system's default code page. Non-hex characters in
                    // the text make strToHexByte_2 return null, and the next line then throws into
                    // the outer catch.
                    blockFileText = System.IO.File.ReadAllText(tempname, System.Text.Encoding.Default);
                    // Spaces in the text are removed before decoding, so "0A 1B" and "0A1B" give
                    // the same bytes.
                    blockData = strToHexByte_2(blockFileText);
                    // The first byte of the decoded data becomes the type byte of the 4-byte start
                    // command. The array is then shifted left by one, and its final byte is left
                    // duplicated and not counted.
                    blockType[0] = blockData[256];
                    for (int i = 0; i < blockData.Length - 1; i++)
                    {
                        blockData[i] = blockData[i + 1];
                    }
                    // Counts 256-byte blocks over Length - 1 bytes, rounding up. For example, 1001
                    // decoded bytes give 1000 bytes: 3 full blocks plus 1 partial, so block_num is
                    // 4 and last_num is 232.
                    block_num = (uint)((blockData.Length - 1) / 256);
                    if ((blockData.Length - 1) % 256 != 0)
                    {
                        block_num++;
                    }
                    // For example, 512 bytes over two full blocks give last_num 0, and 700 bytes
                    // give 188.
                    last_num = (blockData.Length - 1) % 256;
                    // The block count is sent big-endian in blockStartCmd[1..3], which limits it to 24
                    // bits. blockStartCmd[0] is filled with the type byte just before sending.
                    blockStartCmd[1] = (byte)((block_num & 0xFF0000) >> 16);
                    blockStartCmd[2] = (byte)((block_num & 0xFF00) >> 8);
                    blockStartCmd[3] = (byte)((block_num & 0xFF));
                    // Marks the block buffers as ready for SendFirmware.
                    open_firmware_flag = 0x6c;
                }
                else
                {
                    System.Windows.MessageBox.Show(langString.promptForAction?.canNotConnetFile);
                }
                if (!port)
                {
                    try
                    {
                        try
                        {
                            // Sets open_serial_flag to 0x1c, the value the block path in
                            // SendFirmware requires before it sends.
                            port = true;
                            open_serial_flag = 0x1c;
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                            port = false;
                            return;
                        }
                    }
                    catch (System.Exception)
                    {
                        port = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The flags keep whatever values they had reached, and
                // SendFirmware still starts afterwards.
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// Turns hex text into bytes after removing spaces. Any invalid pair makes the method log
        /// and return null, so callers must allow for null.
        /// </summary>
        private static byte[] strToHexByte_2(string hexString)
        {
            try
            {
                // Removes only spaces. Line breaks or other whitespace stay in the text and fail
                // to parse.
                hexString = hexString.Replace(" ", "");
                // An odd length is padded with a space, so the last pair fails to parse and the
                // result is null.
                if ((hexString.Length % 2) != 0)
                {
                    hexString += " ";

                }
                byte[] returnBytes = new byte[hexString.Length / 2];
                for (int i = 0; i < returnBytes.Length; i++)
                    returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
                return returnBytes;
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                return null;

            }
        }

        //下载强制更新文件
        private void downloadForceFile(byte[] data)
        {
            try
            {

                // Skip(0).ToArray() creates a new array, so the patch below never changes
                // normalFileData.
                forceFileData = data.Skip(0).ToArray();

                // Patching applies only when devLangType is not one of these upper-case codes. For
                // the lower-case fc/fd/fe/f0 forms and anything else, fixed bytes replace the
                // start of the 16-byte command block at 131920 and 131932..131935.
                if (!devLangType.Equals("FC51")
                   && !devLangType.Equals("FC52")
                   && !devLangType.Equals("FD51")
                   && !devLangType.Equals("FD52")
                   && !devLangType.Equals("FE51")
                   && !devLangType.Equals("FE52")
                   && !devLangType.Equals("F051")
                   && !devLangType.Equals("F052")
                   && !devLangType.Equals("F151"))
                {
                    // Offset 131920 is the first of the 12 command bytes and 131932 the first byte
                    // of the 4-byte command in mode 0. A patched file therefore always starts that
                    // command with 0xb7, which is not 0xb6, so in plus mode SendFirmware uses a
                    // random seed.
                    forceFileData[131920] = 0xe3;
                    forceFileData[131932] = 0xb7;
                    if (devLangType.Equals("fc51") || devLangType.Equals("fc52"))
                    {
                        // Worked case: devLangType "fc51" puts 0x60, 0x00, 0x00 at offsets 131933
                        // to 131935.
                        forceFileData[131933] = 0x60;
                        forceFileData[131934] = 0x00;
                        forceFileData[131935] = 0x00;
                    }
                    else if (devLangType.Equals("fd51") || devLangType.Equals("fd52"))
                    {
                        forceFileData[131933] = 0x60;
                        forceFileData[131934] = 0xE3;
                        forceFileData[131935] = 0x00;
                    }
                    else if (devLangType.Equals("fe51") || devLangType.Equals("fe52"))
                    {
                        forceFileData[131933] = 0x63;
                        forceFileData[131934] = 0x00;
                        forceFileData[131935] = 0x00;
                    }
                    else if (devLangType.Equals("f051") || devLangType.Equals("f052"))
                    {
                        forceFileData[131933] = 0x63;
                        forceFileData[131934] = 0xE3;
                        forceFileData[131935] = 0x00;
                    }
                    else
                    {
                        // Any other lower-case or unlisted code lands here. For example, the
                        // two-digit code "51" from a version reply gives 0x61, 0xE3, 0x00.
                        forceFileData[131933] = 0x61;
                        forceFileData[131934] = 0xE3;
                        forceFileData[131935] = 0x00;
                    }
                }
                // In module 1, the reboot is not sent here. The device's 0x91/0x92 reply to a
                // later state drives the transfer, and isGetlangCode keeps that reply from
                // starting another download.
                if (moduleType == 1)
                {
                    isGetlangCode = true;
                    updateTextbox(operation_tb, getDicString("checkDevIsConnect"));

                }
                else
                {
                    // Sends the reboot command on its own thread. The device's following 0x91/0x92
                    // reply is what starts the transfer.
                    new Thread(new ThreadStart(ReBootDev)).Start();
                }
            }

            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                updateTextbox(operation_tb, getDicString("updateError"));
            }
        }

        //重启设备，进入Boot
        private void ReBootDev()
        {
                updateTextbox(operation_tb, getDicString("devIsReadyToUP"));
                // Fixed 4-byte command sent as-is. The transfer begins only when the receive
                // handler later sees a 0x91 or 0x92 reply.
                byte[] resetData = new byte[] { 0xe7, 0x02, 0xfd, 0xff };
                serialManager.SendDataForXB(resetData);
                // Keeps the sending thread alive for 500 ms after the command.
                Thread.Sleep(500);
        }
        //重启设备，进入Boot
        private void ReBootDevSleep()
        {
            // Same command as ReBootDev, sent 2 seconds later and followed by a 200 ms wait.
            Thread.Sleep(2000);
            updateTextbox(operation_tb, getDicString("devIsReadyToUP"));
            byte[] resetData = new byte[] { 0xe7, 0x02, 0xfd, 0xff };
            serialManager.SendDataForXB(resetData);
            Thread.Sleep(200);
        }

        /// <summary>
        /// Handles single-byte protocol replies. 0x91/0x92 start a transfer (plain or masked), 0x43
        /// counts toward the header, 0x06 acknowledges a frame, 0x22 switches to the force file,
        /// 0xbb marks the end of a block transfer, and 0xb1..0xb5 select the mode-1 block path.
        /// </summary>
        private void MySerialPort_DataReceived(byte[] buffer)
        {
            // Empty or null deliveries are dropped before anything is recorded.
            if (buffer == null || buffer.Length == 0)
            {
                return;
            }
            
            // In module 1, a start reply first selects the language entry. It triggers a download
            // only while isGetlangCode is false, which prevents a second download once the
            // firmware is held.
            if (moduleType == 1) {

                if (buffer.Length == 1 && buffer[0] == 0x91 && !isGetlangCode && lCodeEntity != null)
                {
                            
                            // The code is formatted from the reply byte, so 0x91 stores "fc91".
                            langTypeCode = "fc" + buffer[0].ToString("X2");
                            devLangType = lCodeEntity.L91;
                    // The download runs on its own thread. Its force-file step sets isGetlangCode,
                    // which stops later start replies from downloading again.
                    new Thread(new ThreadStart(downloadFile)).Start();
                }
                else if (buffer.Length == 1 && buffer[0] == 0x92 && !isGetlangCode && lCodeEntity != null)
                {
                    langTypeCode = "fc" + buffer[0].ToString("X2");
                    devLangType = lCodeEntity.L92;
                    new Thread(new ThreadStart(downloadFile)).Start();
                }
            }
            // Every buffer is kept for the version query, including the single-byte replies
            // handled below.
            lock (mData) mData.AddRange(buffer);
            // This condition holds for every devLangType value, so the replies are always handled.
            if (devLangType != null || devLangType != "")
            {
                if (buffer.Length == 1)
                {
                    switch (buffer[0])
                    {
                        // Replies 0xb6 to 0xba are accepted and change nothing.
                        case 0xb6:
                        case 0xb7:
                        case 0xb8:
                        case 0xb9:
                        case 0xba:
                            break;//单片机升级成功返回
                        case 0xb1:
                            b1_ok = true;
                            break;
                        case 0xb2:
                            b2_ok = true;
                            break;
                        case 0xb3:
                            b3_ok = true;
                            break;
                        case 0xb4:
                            b4_ok = true;
                            break;
                        case 0xb5:
                            b5_ok = true;
                            break;

                        // A start reply resets the handshake counters and spawns a new
                        // SetControlsProp. A transfer already past its send sees isRestart and
                        // returns.
                        case 0x92:
                            isStart = true;
                            updateWait = 0;
                            dataFor43 = 0;
                            send_begin = false;
                            isRestart = true;
                            // plus is assigned after this thread starts. SetControlsProp waits 500
                            // ms before preparing the file, and SendFirmware reads plus only after
                            // that.
                            new Thread(new ThreadStart(SetControlsProp)).Start();
                            plus = true;
                            break;

                        case 0x91:
                            isStart = true;
                            isRestart = true;
                            updateWait = 0;
                            send_begin = false;
                            dataFor43 = 0;
                            new Thread(new ThreadStart(SetControlsProp)).Start();
                            // A 0x91 start clears plus, so frames go out unmasked with the seed
                            // taken from the file.
                            plus = false;
                            break;

                        case 0xbb:
                            // Both values are set together. The block path reports success on
                            // data_finish and failure only while flag_t is 0.
                            data_finish = true;
                            flag_t = 1;
                            break;
                        case 0x43:
                            dataFor43++;
                            // The header frame is sent only after the fourth 0x43. Fewer leave
                            // send_begin false, and the 20-round header wait then ends without
                            // sending.
                            if (dataFor43 >= 4)
                            {
                                send_begin = true;
                            }

                            foreach (byte rxByte in buffer)
                            {
                                if (rxByte == 0x22)
                                {
                                    // This reset and the force-file switch repeat the 0x22 case
                                    // below.
                                    send_data = false;
                                    send_begin = false;
                                    isForceFileUpdate = true;
                                    UseForceFileUpdate();
                                }
                                if (rxByte == 0x06) { 
                                
                                    send_data = true;
                                }

                            }
                            break;

                        case 0x06:
                            // A lone 0x06 acknowledges the last frame. Sender loops waiting on
                            // send_data continue at their next check.
                            send_data = true;
                            foreach (byte rxByte in buffer)
                            {
                                if (rxByte == 0x43)
                                {
                                    dataFor43++;

                                    if (dataFor43 >= 4)
                                    {
                                        send_begin = true;
                                    }
                                }

                                if (rxByte == 0x22)
                                {
                                    send_data = false;
                                    send_begin = false;
                                    isForceFileUpdate = true;
                                    UseForceFileUpdate();
                                }
                            }
                            break;
                        case 0x18:
                            // A 0x18 reply changes state only through the 0x22 check that follows.
                            foreach (byte rxByte in buffer)
                            {
                                if (rxByte == 0x22)
                                {
                                    send_data = false;
                                    send_begin = false;
                                    isForceFileUpdate = true;
                                    UseForceFileUpdate();
                                }
                            }
                            break;
                        case 0x22:
                            // isForceFileUpdate is set before UseForceFileUpdate, which acts only
                            // while it is true.
                            isForceFileUpdate = true;
                            send_data = false;
                            send_begin = false;
                            UseForceFileUpdate();
                            break;
                    }
                }
                else if (buffer.Length >= 2 && buffer.Length < 20)
                {
                    // A 0x06 followed by 0x43 counts as an acknowledgement for any length from 2
                    // to 4, without counting the 0x43.
                    if (buffer.Length == 2 && buffer[0] == 0x06 && buffer[1] == 0x43)
                    {
                        send_data = true;
                    }
                    else if (buffer.Length == 3 && buffer[0] == 0x06 && buffer[1] == 0x43)
                    {
                        send_data = true;
                    }
                    else if (buffer.Length == 4 && buffer[0] == 0x06 && buffer[1] == 0x43)
                    {
                        send_data = true;
                    }
                    else {
                        if (buffer.Length >= 5 && buffer[0] == 0x06 && buffer[1] == 0x43)
                        {
                            send_data = true;
                        }

                        // 0x22 is checked before any counting. If it is present, the force-file
                        // switch happens and nothing else in the buffer is used.
                        foreach (byte rxByte in buffer)
                        {
                            if (rxByte == 0x22)
                            {
                                send_data = false;
                                send_begin = false;
                                isForceFileUpdate = true;
                                UseForceFileUpdate();
                                return;
                            }
                        }

                        // Example: with dataFor43 at 2, the buffer 43 43 06 raises it to 4, sets
                        // send_begin and leaves this loop. The next loop then finds 0x06 and sets
                        // send_data.
                        foreach (byte rxByte in buffer)
                        {
                            if (rxByte == 0x43)
                            {
                                dataFor43++;
                                if (dataFor43 >= 4)
                                {
                                    send_begin = true;
                                    break;
                                }
                            }
                        }

                        foreach (byte rxByte in buffer)
                        {
                            if (rxByte == 0x06)
                            {
                                send_data = true;
                                return;
                            }
                        }
                    
                    }
                }

            }
        }

        /// <summary>
        /// Does nothing once a transfer has finished, so a late start reply cannot resend. The 500
        /// ms delay lets the device settle after its start reply before the file is prepared.
        /// </summary>
        private void SetControlsProp()
        {
            if (sendDataCompelet) {
                return;
            }
            // Locks the host UI for the whole transfer. showUpdataSucceed and DevOffConnet unlock
            // it.
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, PriraVik.LockHostType.Lock);
            Thread.Sleep(500);
            // Clears the stop flag left by an earlier run, so SendFirmware's wait loops can run.
            this.isUnloaded = false;

            if (isForceFileUpdate)
            {
                // Which buffer is prepared depends on whether a 0x22 reply has switched to the
                // force file.
                sentFileConten(forceFileData);
            }
            else
            {
                sentFileConten(normalFileData);
            }

            // SendFirmware runs on its own thread, so this method returns right after starting it.
            new Thread(new ThreadStart(SendFirmware)).Start();

        }



        /// <summary>
        /// Runs the whole transfer on a worker thread. Every exit path sets isStart, isUnloaded and
        /// the flags to final values, and later threads rely on those values.
        /// </summary>
        private void SendFirmware()
        {
            try
            {
                

                if (updata_mode == 1)
                {
                    byte[] data = new byte[256];
                    // Starts one progress step and a reset. Both are queued to the UI thread, so
                    // their order is not fixed.
                    new Thread(new ThreadStart(MProcessThread)).Start();
                    new Thread(new ThreadStart(ResetProgressThread)).Start();
                    // For example, a failed decode leaves the flag at 0 from the start click, and
                    // only the file-error box is shown.
                    if (open_firmware_flag != 0x6c)
                    {
                        System.Windows.MessageBox.Show(langString.promptForAction?.canNotConnetFile);
                        return;
                    }
                    // open_serial_flag is set only inside sentFileConten when port is false.
                    // Otherwise this whole block path is skipped.
                    if (open_serial_flag == 0x1c)
                    {
                        blockStartCmd[0] = blockType[0];

                        // The 2-second wait gives the device time to answer with one of the 0xb1
                        // to 0xb5 replies.
                        serialManager.SendDataForXB(blockStartCmd, 0, 4);
                        System.Threading.Thread.Sleep(2000);
                        // This waits with no sleep and no timeout until one of the b1..b5 replies
                        // arrives or the page stops the transfer.
                        while (!isUnloaded)
                        {
                            if (b1_ok)
                            {
                                // The serial buffers are emptied before any block is sent,
                                // whichever flag ends the wait.
                                serialManager.DiscardInBuffer();
                                serialManager.DiscardOutBuffer();
                                break;
                            }
                            if (b2_ok)
                            {
                                serialManager.DiscardInBuffer();
                                serialManager.DiscardOutBuffer();
                                break;
                            }
                            if (b3_ok)
                            {
                                serialManager.DiscardInBuffer();
                                serialManager.DiscardOutBuffer();
                                break;
                            }
                            if (b4_ok)
                            {
                                serialManager.DiscardInBuffer();
                                serialManager.DiscardOutBuffer();
                                break;
                            }
                            if (b5_ok)
                            {
                                serialManager.DiscardInBuffer();
                                serialManager.DiscardOutBuffer();
                                break;
                            }
                        }
                        // Sends the full 256-byte blocks with 100 ms between them. When the length
                        // is not a multiple of 256, a final block holding last_num bytes is
                        // zero-padded to 256 and sent as well.
                        if (b1_ok)
                        {
                            if ((blockData.Length - 1) % 256 == 0)
                            {
                                // Exact-multiple case: block_num full blocks, each copied into
                                // tx_data and sent as 256 bytes, 100 ms apart.
                                for (int i = 0; i < block_num; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        // Block i covers bytes i × 256 to i × 256 + 255 of
                                        // blockData.
                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    // One progress step per block. MProcessThread stops at the
                                    // maximum, which was set in mode 0 and not by this path.
                                    new Thread(new ThreadStart(MProcessThread)).Start();

                                    Thread.Sleep(100);
                                }
                                isStart = false;
                                 sendDataCompelet = true;
                                // The 0xbb reply must arrive within this 2-second wait for the
                                // update to count as a success.
                                System.Threading.Thread.Sleep(2000);
                                // data_finish comes from the device's 0xbb reply within the
                                // 2-second wait. Without it, and with flag_t still 0, the update
                                // is reported failed.
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }
                            else
                            {

                                // Partial case: block_num - 1 full blocks first. For example, 1000
                                // bytes give 3 full blocks covering 768 bytes.
                                for (int i = 0; i < block_num - 1; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                // Continuing the example, the final block takes the remaining 232
                                // bytes from offset 768, and 24 zero bytes fill it to 256.
                                for (int i = 0; i < last_num; i++)
                                {
                                    data[i] = blockData[(block_num - 1) * 256 + i];
                                    tx_data[i] = data[i];
                                }
                                for (int i = 0; i < 256 - last_num; i++)
                                {
                                    tx_data[last_num + i] = 0;
                                }
                                new Thread(new ThreadStart(MProcessThread)).Start();
                                serialManager.SendDataForXB(tx_data, 0, 256);
                                Thread.Sleep(100);
                                sendDataCompelet = true;
                                // Waits 2.2 seconds for the 0xbb reply after the last block.
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            // Reached only when neither check above returned, which means flag_t
                            // is non-zero and data_finish is false. The flags are cleared for the
                            // next run.
                            b1_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                        else if (b2_ok)
                        {

                            // Same sending steps as the b1 branch. In this exact-multiple case
                            // isStart is left as it was.
                            if ((blockData.Length - 1) % 256 == 0)
                            {
                                for (int i = 0; i < block_num; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            else
                            {
                                for (int i = 0; i < block_num - 1; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                for (int i = 0; i < last_num; i++)
                                {
                                    data[i] = blockData[(block_num - 1) * 256 + i];
                                    tx_data[i] = data[i];
                                }
                                for (int i = 0; i < 256 - last_num; i++)
                                {
                                    tx_data[last_num + i] = 0;
                                }
                                new Thread(new ThreadStart(MProcessThread)).Start();
                                serialManager.SendDataForXB(tx_data, 0, 256);
                                Thread.Sleep(100);
                                isStart = false;
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                // In this partial case a success does not set the progress bar to
                                // package_num.
                                if (data_finish)
                                {
                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            b2_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                        else if (b3_ok)
                        {

                            // Same steps as the b1 branch; on success neither case here sets the
                            // progress bar to package_num.
                            if ((blockData.Length - 1) % 256 == 0)
                            {
                                for (int i = 0; i < block_num; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                isStart = false;
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            else
                            {
                                for (int i = 0; i < block_num - 1; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                for (int i = 0; i < last_num; i++)
                                {
                                    data[i] = blockData[(block_num - 1) * 256 + i];
                                    tx_data[i] = data[i];
                                }
                                for (int i = 0; i < 256 - last_num; i++)
                                {
                                    tx_data[last_num + i] = 0;
                                }
                                new Thread(new ThreadStart(MProcessThread)).Start();
                                serialManager.SendDataForXB(tx_data, 0, 256);
                                Thread.Sleep(100);
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));

                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            b3_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                        else if (b4_ok)
                        {

                            // Same steps as the b1 branch, with the progress bar set to
                            // package_num on success in both cases.
                            if ((blockData.Length - 1) % 256 == 0)
                            {
                                for (int i = 0; i < block_num; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));


                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }
                            else
                            {

                                for (int i = 0; i < block_num - 1; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                for (int i = 0; i < last_num; i++)
                                {
                                    data[i] = blockData[(block_num - 1) * 256 + i];
                                    tx_data[i] = data[i];
                                }
                                for (int i = 0; i < 256 - last_num; i++)
                                {
                                    tx_data[last_num + i] = 0;
                                }
                                new Thread(new ThreadStart(MProcessThread)).Start();
                                serialManager.SendDataForXB(tx_data, 0, 256);
                                Thread.Sleep(100);
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            b4_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                        else if (b5_ok)
                        {

                            // Same steps as the b1 branch. In the partial case below, the last
                            // block is sent without an extra progress step.
                            if ((blockData.Length - 1) % 256 == 0)
                            {
                                for (int i = 0; i < block_num; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));


                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }
                            else
                            {

                                for (int i = 0; i < block_num - 1; i++)
                                {
                                    for (uint j = 0; j < 256; j++)
                                    {

                                        data[j] = blockData[i * 256 + j];
                                        tx_data[j] = data[j];
                                    }

                                    serialManager.SendDataForXB(tx_data, 0, 256);
                                    new Thread(new ThreadStart(MProcessThread)).Start();
                                    Thread.Sleep(100);
                                }
                                for (int i = 0; i < last_num; i++)
                                {
                                    data[i] = blockData[(block_num - 1) * 256 + i];
                                    tx_data[i] = data[i];
                                }
                                for (int i = 0; i < 256 - last_num; i++)
                                {
                                    tx_data[last_num + i] = 0;
                                }
                                serialManager.SendDataForXB(tx_data, 0, 256);
                                Thread.Sleep(100);
                                sendDataCompelet = true;
                                System.Threading.Thread.Sleep(2200);
                                if (data_finish)
                                {
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        updateProgressBar.Value = package_num;

                                    }));

                                    updateCompelet();
                                    return;
                                }
                                else if (flag_t == 0)
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }


                            b5_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                        else
                        {
                            // No 0xb1 to 0xb5 reply arrived before isUnloaded stopped the wait, so
                            // the user is asked to retry and all block flags are cleared.
                            System.Windows.MessageBox.Show("请重试");
                            b1_ok = false;
                            b2_ok = false;
                            b3_ok = false;
                            b4_ok = false;
                            b5_ok = false;
                            data_finish = false;
                            flag_t = 0;
                        }
                    }
                }
                else if (updata_mode == 0)
                {
                    // Mode 0 sequence: send the 4-byte type command from 131932..131935, then 12
                    // bytes from 131920..131931 (or a random seed in plus mode), wait for four
                    // 0x43, send the header frame, and then send 1024-byte packets, each waiting
                    // for 0x06.
                    uint i;
                    // For example, a null file from sentFileConten leaves the flag at 0 and
                    // nothing is sent.
                    if (open_firmware_flag != 0x6c)
                    {
                        return;
                    }
                    // These four bytes of the file, or of its patched copy, form the type command
                    // sent first.
                    tx_data[0] = hex_byte[131932];
                    tx_data[1] = hex_byte[131933];
                    tx_data[2] = hex_byte[131934];
                    tx_data[3] = hex_byte[131935];
                    // The first type byte decides the seed in plus mode. 0xb6 takes the seed from
                    // the file, and anything else gets a random seed starting with 0x7e.
                    byte typeByte = tx_data[0];


                    serialManager.SendDataForXB(tx_data, 0, 4);
                    Thread.Sleep(800);
                    // Two 800 ms sleeps give the device 1.6 seconds before the 12-byte command.
                    Thread.Sleep(800);
                    //1.spy检测
                    if (plus)
                    {
                        if (typeByte == 0xb6) //FC 1M
                        {
                            tx_data[0] = hex_byte[131920];
                            tx_data[1] = hex_byte[131921];
                            tx_data[2] = hex_byte[131922];
                            tx_data[3] = hex_byte[131923];
                            tx_data[4] = hex_byte[131924];
                            tx_data[5] = hex_byte[131925];
                            tx_data[6] = hex_byte[131926];
                            tx_data[7] = hex_byte[131927];
                            tx_data[8] = hex_byte[131928];
                            tx_data[9] = hex_byte[131929];
                            tx_data[10] = hex_byte[131930];
                            tx_data[11] = hex_byte[131931];
                        }
                        else
                        {
                            // Random.Next(0, 255) excludes its upper bound, so each seed byte is 0
                            // to 254 and never 0xFF.
                            System.Random ran_seed = new Random();
                            tx_data[0] = 0x7e;
                            tx_data[1] = (byte)(ran_seed.Next(0, 255));
                            tx_data[2] = (byte)(ran_seed.Next(0, 255));
                            tx_data[3] = (byte)(ran_seed.Next(0, 255));
                            tx_data[4] = (byte)(ran_seed.Next(0, 255));
                            tx_data[5] = (byte)(ran_seed.Next(0, 255));
                            tx_data[6] = (byte)(ran_seed.Next(0, 255));
                            tx_data[7] = (byte)(ran_seed.Next(0, 255));
                            tx_data[8] = (byte)(ran_seed.Next(0, 255));
                            tx_data[9] = (byte)(ran_seed.Next(0, 255));
                            tx_data[10] = (byte)(ran_seed.Next(0, 255));
                            tx_data[11] = (byte)(ran_seed.Next(0, 255));
                        }


                        // The mask takes one bit from each of eight seed bytes, and the high bit
                        // of tx_data[11] selects which set. For example, if tx_data[11] is below
                        // 128 and bytes 7, 9, 8, 10, 1, 2, 3, 4 all have every bit set, the mask
                        // is 0xFF.
                        if (tx_data[11] < 128)
                        {
                            xor_byte = (byte)(((tx_data[7] & 0x80) | ((tx_data[9] & 0x40) | ((tx_data[8] & 0x20) |
                                ((tx_data[10] & 0x10) | ((tx_data[1] & 0x08) | ((tx_data[2] & 0x04) | ((tx_data[3] & 0x02) | (tx_data[4] & 0x01)))))))));

                        }
                        else
                        {
                            // When tx_data[11] is 128 or more, the bits come from bytes 6, 4, 5,
                            // 2, 10, 9, 8 and 1, in order from bit 7 down to bit 0.
                            xor_byte = (byte)(((tx_data[6] & 0x80) | ((tx_data[4] & 0x40) | ((tx_data[5] & 0x20) |
                                ((tx_data[2] & 0x10) | ((tx_data[10] & 0x08) | ((tx_data[9] & 0x04) | ((tx_data[8] & 0x02) | (tx_data[1] & 0x01)))))))));
                        }

                        //2. xorSPY
                        serialManager.SendDataForXB(tx_data, 0, 12);
                        Thread.Sleep(1000);
                        
                        // Cleared after the seed is sent, so only a start reply arriving during
                        // the packet loop makes it return early.
                        isRestart = false;

                        // Waits up to 20 × 300 ms, about 6 s, for send_begin. If it never comes,
                        // the loop falls through to the acknowledgement wait below.
                        for (int i2 = 0; i2 < 20; i2++)
                        {
                            if (isUnloaded)
                            {
                               
                                return;
                            }
                            System.Threading.Thread.Sleep(300);
                            if (send_begin && !isUnloaded)
                            {
                                // The header goes out only while the port is open and isStart is
                                // still set.
                                if (send_begin == true && serialManager.IsOpen() && isStart)
                                {

                                    this.Dispatcher.Invoke(new Action(delegate
                                    {
                                        starUpdate.IsEnabled = false;
                                    }));

                                    // Header frame, 133 bytes: 0x01, sequence 0, its complement
                                    // 0xff, "TEST.hex", 0, the size as ASCII decimal digits, zero
                                    // bytes up to index 130, and the trailer at 131 and 132, all masked.
                                    tx_data[0] = 0x01;
                                    // The sequence byte and its complement are masked like
                                    // everything else except the 0x01 start byte.
                                    tx_data[1] = (byte)(0x00 ^ xor_byte);
                                    tx_data[2] = (byte)(0xff ^ xor_byte);
                                    for (i = 0; i < FN_length; i++)
                                    {
                                        // Header example with Bytenum 200000: the name fills 3 to
                                        // 10, a 0 goes at 11, "200000" at 12 to 17, and zero bytes
                                        // run from 18 to 130.
                                        tx_data[i + 3] = (byte)(Filename[i] ^ xor_byte);

                                    }
                                    tx_data[3 + FN_length] = (byte)(0x00 ^ xor_byte);
                                    byte_amount = System.Text.Encoding.ASCII.GetBytes(System.Convert.ToString(Bytenum));
                                    for (i = 0; i < byte_amount.Length; i++)
                                    {
                                        tx_data[i + 3 + FN_length + 1] = (byte)(byte_amount[i] ^ xor_byte);
                                    }
                                    for (i = (uint)(4 + FN_length + byte_amount.Length); i < 131; i++)
                                    {
                                        tx_data[i] = (byte)(0x00 ^ xor_byte);
                                    }
                                    tx_data[131] = (byte)(0x75 ^ xor_byte);
                                    tx_data[132] = (byte)(0x2d ^ xor_byte);

                                    
                                    serialManager.SendDataForXB(tx_data, 0, 133);
                                    Thread.Sleep(150);
                                    // Cleared so a later 0x43 count cannot count as a second
                                    // header request.
                                    send_begin = false;
                                    break;
                                }
                                else
                                {
                                    // A 0x22 that arrives before the header stops this run, shows
                                    // the restart prompt and leaves the next start reply to send
                                    // the force file.
                                    if (isForceFileUpdate)
                                    {
                                        UseForceFileUpdate();
                                        return;
                                    }
                                    send_begin = false;
                                    
                                    updateTextbox(operation_tb, getDicString("updateError"));

                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }
                            
                        }

                        // Waits up to 15 × 800 ms, about 12 s, for the first 0x06 after the
                        // header.
                        while (!send_data && !isUnloaded)
                        {
                            // updateWait was reset to 0 by the start reply, so the first
                            // acknowledgement wait gets the full 15 rounds.
                            updateWait++;
                            if (updateWait >= 15)
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));

                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                uploadErrorLog();
                                break;
                            }
                            System.Threading.Thread.Sleep(800);
                        }
                        // The prompt and the host lock are set even after a failed wait. The check
                        // below then leads to the error branch.
                        updateTextbox(operation_tb, getDicString("devCanToUpdate"));
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, PriraVik.LockHostType.Lock);
                        if (send_data == true && serialManager.IsOpen() && isStart)
                        {
                            uint k = 0;
                            // Sends packets 1 to package_num - 1. Each frame is 0x02, a sequence
                            // byte, its 0xff complement, 1024 payload bytes and two trailer bytes,
                            // 1029 in all. The sequence is k + 1 truncated to a byte, so packet
                            // 256 carries 0.
                            for (k = 0; k < package_num - 1; k++)
                            {
                                // Reset before each packet, so each acknowledgement gets its own
                                // 35 rounds.
                                updateWait = 0;
                                System.Threading.Thread.Sleep(50);
                                (new SendDataThread(k, ProgressBarThread)).Run();
                                if (isUnloaded)
                                {
                                   
                                    return;
                                }
                                // For k = 0 this is the header's acknowledgement; after that it is
                                // the previous packet's.
                                if (send_data)
                                {
                                    byte[] payload = new byte[1024];
                                    for (i = 0; i < 1024; i++)
                                    {
                                        // Packet k reads stm_byte from k × 1024, so packet 2 takes
                                        // bytes 2048 to 3071.
                                        payload[i] = stm_byte[k * 1024 + i];
                                        tx_data[i + 3] = (byte)(payload[i] ^ xor_byte);
                                    }
                                    tx_data[0] = 0x02;
                                    // Example: k = 0 sends sequence 1 and complement 0xfe, both
                                    // XORed with the mask.
                                    tx_data[1] = (byte)((k + 1) ^ xor_byte);
                                    tx_data[2] = (byte)((byte)(0xff - (k + 1)) ^ xor_byte);
                                    tx_data[1027] = (byte)(0x66 ^ xor_byte);
                                    tx_data[1028] = (byte)(0x5e ^ xor_byte);
                                    // Stale input is dropped before send_data is cleared, so an
                                    // old 0x06 cannot be taken as the acknowledgement of this
                                    // packet.
                                    serialManager.DiscardInBuffer();

                                    send_data = false;
                                    serialManager.SendDataForXB(tx_data, 0, 1029);
                                    Thread.Sleep(100);
                                    // A start reply during the send means a new SetControlsProp
                                    // run owns the transfer, so this one returns without waiting
                                    // for an acknowledgement.
                                    if (isRestart)
                                    {
                                        return;
                                    }


                                    // Waits up to 35 × 60 ms, about 2.1 s, for this packet's 0x06.
                                    while (!send_data && !isUnloaded)
                                    {
                                        updateWait++;
                                        if (updateWait >= 35)
                                        {

                                            updateTextbox(operation_tb, getDicString("updateError"));

                                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                            isStart = true;
                                            send_begin = false;
                                            send_data = false;
                                            isUnloaded = true;
                                            uploadErrorLog();

                                            return;
                                        }
                                        System.Threading.Thread.Sleep(60);
                                    }
                                }
                                else
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));

                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    uploadErrorLog();
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    return;
                                }
                            }
                            // The last packet carries a different trailer, which the device takes
                            // as end of file. It reads 1029 bytes from stm_byte starting at the
                            // last packet offset, past the 1024-byte payload.
                            if (send_data == true && serialManager.IsOpen() && isStart)
                            {
                                tx_data[0] = 0x02;
                                // The sequence is truncated to a byte. For example, package_num
                                // 300 gives 44 and complement 211 (0xd3).
                                tx_data[1] = (byte)((byte)package_num ^ xor_byte);
                                tx_data[2] = (byte)((byte)(0xff - (byte)package_num) ^ xor_byte);
                                for (k = 0; k < 1029; k++)
                                {
                                    byte[] payload = new byte[1030];
                                    payload[k] = stm_byte[(package_num - 1) * 1024 + k];
                                    tx_data[k + 3] = (byte)(payload[k] ^ xor_byte);

                                }
                                // Trailer 0x01 0x5b instead of 0x66 0x5e marks this frame as the
                                // last. The payload loop above has already written indices 3 to
                                // 1031, and these two lines set 1027 and 1028 afterwards.
                                tx_data[1027] = (byte)(0x01 ^ xor_byte);
                                tx_data[1028] = (byte)(0x5b ^ xor_byte);
                                serialManager.DiscardInBuffer();
                                send_data = false;
                                serialManager.SendDataForXB(tx_data, 0, 1029);
                                // Gives the device 800 ms to acknowledge the last frame before
                                // send_data is checked.
                                Thread.Sleep(800);
                            }
                            else
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));

                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                uploadErrorLog();
                                return;
                            }

                            // Success needs a 0x06 for the last packet within the 800 ms wait. The
                            // result is then reported as 1 on its own thread.
                            if (send_data)
                            {
                                // Cleared before the final wait, so the button and login paths see
                                // no running update.
                                isStart = false;
                                this.Dispatcher.Invoke(new Action(delegate()
                                {
                                    updateProgressBar.Value = package_num;

                                }));

                                sendDataCompelet = true;
                                // Waits 3 seconds before the success report and message.
                                Thread.Sleep(3000);

                                // updateSuccese clears isGetlangCode and reports result 1 on its
                                // own thread while updateCompelet shows success.
                                new Thread(new ThreadStart(updateSuccese)).Start();
                                updateCompelet();
                                return;
                            }
                            else
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));
                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                uploadErrorLog();
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                return;
                            }

                        }
                        else
                        {
                            updateTextbox(operation_tb, getDicString("updateError"));

                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                            isStart = true;
                            send_begin = false;
                            send_data = false;
                            isUnloaded = true;
                            uploadErrorLog();
                            return;
                        }
                    }
                    else
                    {
                        // Non-plus path: the 12-byte command always comes from the file, and
                        // frames go out unmasked. The timing and acknowledgement rules match the
                        // plus path.
                        tx_data[0] = hex_byte[131920];
                        tx_data[1] = hex_byte[131921];
                        tx_data[2] = hex_byte[131922];
                        tx_data[3] = hex_byte[131923];
                        tx_data[4] = hex_byte[131924];
                        tx_data[5] = hex_byte[131925];
                        tx_data[6] = hex_byte[131926];
                        tx_data[7] = hex_byte[131927];
                        tx_data[8] = hex_byte[131928];
                        tx_data[9] = hex_byte[131929];
                        tx_data[10] = hex_byte[131930];
                        tx_data[11] = hex_byte[131931];
                        //3. xor
                        serialManager.SendDataForXB(tx_data, 0, 12);
                        // Same 1-second wait after the command as in the plus path.
                        Thread.Sleep(1000);


                        // As in the plus path, only a start reply during the packet loop makes it
                        // return early.
                        isRestart = false;
                        for (int i2 = 0; i2 < 20; i2++)
                        {
                            if (isUnloaded)
                            {
                                
                                return;
                            }
                            System.Threading.Thread.Sleep(300);
                            if (send_begin && !isUnloaded)
                            {
                                if (send_begin == true && serialManager.IsOpen() && isStart)
                                {
                                    tx_data[0] = 0x01;
                                    // Unmasked header: sequence 0 and complement 0xff, then the
                                    // same name, size and trailer layout as the plus header.
                                    tx_data[1] = 0x00;
                                    tx_data[2] = 0xff;
                                    this.Dispatcher.Invoke(new Action(delegate()
                                    {
                                        starUpdate.IsEnabled = false;

                                    }));
                                    for (i = 0; i < FN_length; i++)
                                    {
                                        tx_data[i + 3] = Filename[i];

                                    }
                                    tx_data[3 + FN_length] = 0x00;
                                    byte_amount = System.Text.Encoding.ASCII.GetBytes(System.Convert.ToString(Bytenum));
                                    for (i = 0; i < byte_amount.Length; i++)
                                    {
                                        tx_data[i + 3 + FN_length + 1] = byte_amount[i];
                                    }
                                    for (i = (uint)(4 + FN_length + byte_amount.Length); i < 131; i++)
                                    {
                                        tx_data[i] = 0x00;
                                    }
                                    tx_data[131] = 0x75;
                                    tx_data[132] = 0x2d;

                                    
                                    serialManager.SendDataForXB(tx_data, 0, 133);
                                    // The unmasked path waits 100 ms after the header instead of
                                    // 150.
                                    Thread.Sleep(100);
                                    send_begin = false;
                                    break;
                                }
                                else
                                {
                                    if (isForceFileUpdate)
                                    {
                                        UseForceFileUpdate();
                                        return;
                                    }
                                    updateTextbox(operation_tb, getDicString("updateError"));

                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    uploadErrorLog();
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    return;
                                }
                            }
                            
                        }
                        // Same 15 × 800 ms wait for the header acknowledgement as in the plus
                        // path.
                        while (!send_data && !isUnloaded)
                        {
                            updateWait++;
                            if (updateWait >= 15)
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));

                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                uploadErrorLog();
                                break;
                            }
                            System.Threading.Thread.Sleep(800);
                        }
                        updateTextbox(operation_tb, getDicString("devCanToUpdate"));
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, PriraVik.LockHostType.Lock);
                        if (send_data == true && serialManager.IsOpen() && isStart)
                        {
                            uint k = 0;
                            for (k = 0; k < package_num - 1; k++)
                            {
                                // Packets here are spaced 80 ms apart instead of 50, with a 150 ms
                                // pause after each send.
                                System.Threading.Thread.Sleep(80);

                                updateWait = 0;

                                (new SendDataThread(k, ProgressBarThread)).Run();
                                if (isUnloaded)
                                {
                                   
                                    return;
                                }
                                if (send_data)
                                {
                                    byte[] payload = new byte[1024];
                                    for (i = 0; i < 1024; i++)
                                    {
                                        payload[i] = stm_byte[k * 1024 + i];
                                        tx_data[i + 3] = payload[i];
                                    }
                                    tx_data[0] = 0x02;
                                    tx_data[1] = (byte)(k + 1);
                                    // The complement is computed from the truncated sequence byte,
                                    // so sequence 1 gives 0xfe.
                                    tx_data[2] = (byte)(0xff - tx_data[1]);
                                    tx_data[1027] = 0x66;
                                    tx_data[1028] = 0x5e;
                                    serialManager.DiscardInBuffer();
                                    send_data = false;
                                    serialManager.SendDataForXB(tx_data, 0, 1029);
                                    Thread.Sleep(150);
                                    if (isRestart)
                                    {
                                        return;
                                    }
                                    while (!send_data && !isUnloaded)
                                    {
                                        updateWait++;
                                        if (updateWait >= 35)
                                        {
                                            updateTextbox(operation_tb, getDicString("updateError"));

                                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                            isStart = true;
                                            send_begin = false;
                                            send_data = false;
                                            isUnloaded = true;
                                            uploadErrorLog();
                                            return;
                                        }
                                        System.Threading.Thread.Sleep(60);
                                    }
                                }
                                else
                                {
                                    updateTextbox(operation_tb, getDicString("updateError"));
                                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                    isStart = true;
                                    send_begin = false;
                                    send_data = false;
                                    isUnloaded = true;
                                    uploadErrorLog();
                                    return;
                                }
                            }

                            if (send_data == true && serialManager.IsOpen() && isStart)
                            {
                                tx_data[0] = 0x02;
                                tx_data[1] = (byte)package_num;
                                tx_data[2] = (byte)(0xff - tx_data[1]);
                                // These trailer bytes are overwritten by the payload loop, which
                                // writes indices 3 to 1031; the end trailer is then set after it.
                                tx_data[1027] = 0x66;
                                tx_data[1028] = 0x5e;
                                for (k = 0; k < 1029; k++)
                                {
                                    byte[] payload = new byte[1030];
                                    payload[k] = stm_byte[(package_num - 1) * 1024 + k];
                                    tx_data[k + 3] = payload[k];

                                }
                                tx_data[1027] = 0x01;
                                tx_data[1028] = 0x5b;
                                serialManager.DiscardInBuffer();
                                send_data = false;
                                serialManager.SendDataForXB(tx_data, 0, 1029);
                                // The device has 600 ms here to acknowledge the last frame,
                                // instead of the 800 ms used in plus mode.
                                Thread.Sleep(600);
                            }
                            else
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));

                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                uploadErrorLog();
                                return;
                            }

                            if (send_data)
                            {
                                this.Dispatcher.Invoke(new Action(delegate()
                                {

                                    updateProgressBar.Value = package_num;
                                }));
                                isStart = false;

                                sendDataCompelet = true;
                                Thread.Sleep(3000);
                                // Reports result 1 on its own thread, as in the plus path.
                                new Thread(new ThreadStart(updateSuccese)).Start();

                                updateCompelet();
                                return;
                            }
                            else
                            {
                                updateTextbox(operation_tb, getDicString("updateError"));

                                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                                uploadErrorLog();
                                isStart = true;
                                send_begin = false;
                                send_data = false;
                                isUnloaded = true;
                                return;
                            }

                        }
                        else
                        {
                            updateTextbox(operation_tb, getDicString("updateError"));

                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                            uploadErrorLog();
                            isStart = true;
                            send_begin = false;
                            send_data = false;
                            isUnloaded = true;
                            return;
                        }
                    }
                }
                // Reached after a block branch finishes without returning, or when updata_mode is
                // neither 0 nor 1.
                Thread.Sleep(600);
            }
            catch (Exception ex)
            {
                // Any exception during the transfer is only logged, and the flags keep their
                // current values.
                ZALDANOLog.WriteLog( "UDateFromHid " + ex);
            }
        }
        #region 界面线程设置进度条方法

        /// <summary>
        /// Sets the progress bar from a boxed packet index. A value that does not parse as int is
        /// ignored.
        /// </summary>
        public  void ProgressBarThread(object datas)
        {
            // A null argument leaves the progress bar unchanged.
            if (datas == null) {
                return;
            }
            int progress = 0;
            try
            {
                // The value is turned into text and parsed, so a boxed uint 5 becomes the int 5.
                progress = int.Parse("" + datas);

                this.Dispatcher.Invoke(new Action(delegate
                {
                    updateProgressBar.Value = progress;
                }));

            }
            catch (Exception)
            {
            }
        }
        #endregion 界面线程设置进度条方法
        /// <summary>
        /// 获取售机固件信息
        /// </summary>
        private void getHandyBabyVersionCode()
        {
            try
            {
                // A null devData throws here, and the catch only logs it.
                if (devData.Length == 20 && devData[0] == 0xe7 && devData[1] == 0x12 && devData[2] == 0xee)
                {
                    devNumberCode = DataType.GetDevNumberCode.checkCode(devData);
                    // Byte 18 becomes devLangType as two upper-case hex digits, for example 0x51
                    // gives "51".
                    devLangType = devData[18].ToString("X2");
                    // For example, bytes 06 01 02 51 at positions 15 to 18 give "06010251".
                    devVersionNum = devData[15].ToString("X2") + devData[16].ToString("X2") + devData[17].ToString("X2") + devData[18].ToString("X2");
                    // A first version byte below 6 stops here with a message, and the button stays
                    // disabled.
                    if (devData[15] < 6)
                    {
                        this.updateTextbox(this.operation_tb, getDicString("versionLowed"));
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.versionLowed);
                        return;
                    }
                    // The start result (99) is reported before the download begins.
                    new Thread(new ThreadStart(StartUpdateResult)).Start();
                    isPatch = false;
                    // isPatch is cleared before the download thread starts.
                    new Thread(new ThreadStart(downloadFile)).Start();


                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog( "getHandyBabyVersionCode   " + ex);
            }
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void operation_tb_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Same header split as sentFileConten, plus sending the 4-byte and 12-byte commands. Files
        /// with a block-type code at offset 512 are left alone, and files of 512 or 513 characters
        /// throw on Substring.
        /// </summary>
        private void checkFileType(byte[] data)
        {
            string hex_data = Encoding.ASCII.GetString(data);
            // Strings shorter than 512 characters return without sending anything.
            if (hex_data.Length >= 512)
            {
                hex_data = hex_data.Substring(512, 2);
                //文件类型
                if (hex_data == "FC" || hex_data == "FD" || hex_data == "F0"
                    || hex_data == "FE" || hex_data == "F1" || hex_data == "F2")
                {
                    return;
                }
                byte[] typeCmd = new byte[4];
                // Offsets 131932 to 131935 hold the type command, as in the mode-0 send.
                typeCmd[0] = data[131932];
                typeCmd[1] = data[131933];
                typeCmd[2] = data[131934];
                typeCmd[3] = data[131935];
                fileLength = data.Length - 16;
                Filename = System.Text.Encoding.ASCII.GetBytes("TEST.hex");
                // Rounds up. For example, 3000 payload bytes give 3 pages.
                dataPages = (uint)((data.Length - 16) / 1024);
                if ((data.Length - 16) % 1024 != 0)
                {
                    dataPages++;
                }
                serialManager.SendDataForXB(typeCmd, 0, 4);
                Thread.Sleep(500);
                byte[] seed = new byte[12];
                // As in SendFirmware, type 0xb6 takes the 12-byte seed from the file at 131920;
                // other types get seed bytes from getRadData.
                if (typeCmd[0] == 0xb6)
                {
                    for (int i = 131920; i < 131920 + seed.Length; i++)
                    {
                        seed[i - 131920] = data[i];
                    }
                }
                else
                {
                    seed = SerialPortDataCmdUtil.getRadData(12);
                }

                // reBootDevData picks the mask: a computed mask for 0x92, or 0 with the seed taken
                // from the file for 0x91.
                if (reBootDevData == 0x92)//plus
                {
                    // getXorData computes the mask from the seed.
                    xor_byte = SerialPortDataCmdUtil.getXorData(seed);

                }
                else if (reBootDevData == 0x91)//full
                {
                    // For 0x91 the mask is 0, and the seed is replaced by the file's bytes
                    // whatever type was read.
                    xor_byte = 0;
                    for (int i = 131920; i < 131920 + seed.Length; i++)
                    {
                        seed[i - 131920] = data[i];
                    }
                }

                // endData is sized to whole pages, so a partial last page stays zero-padded. For
                // example, 3 pages give 3072 bytes.
                endData = new byte[dataPages * 1024];

                for (int i = 0; i < 131920; i++)
                {
                    endData[i] = data[i];
                }
                for (int i = 131936; i < data.Length; i++)
                {
                    endData[i - 16] = data[i];
                }
                // The seed is sent after endData is built, followed by a 1.5-second wait.
                serialManager.SendDataForXB(seed, 0, 12);
                Thread.Sleep(1500);
            }
            else
            {
                return;
            }
        }
        //更新UI界面文本
        public void updateTextbox(TextBox tb, String textStr)
        {
            // Runs the assignment on the UI thread and waits for it, so workers may call this
            // directly. A failure is logged and the box keeps its old text.
            this.Dispatcher.Invoke(new Action(delegate()
                {
                    try
                    {
                        tb.Text = textStr;
                    }
                    catch (Exception e)
                    {
                        ZALDANOLog.WriteLog(e);
                    }
                }));
        }
        //UI文本转换

        public String getDicString(string key)
        {
            // An empty or null key returns "" and leaves hintDicKey unchanged.
            if (key == null || key == "")
            {
                return "";
            }

            // The key is stored before the lookup, so even a key missing from the table is the one
            // ShowUI repeats.
            hintDicKey = key;
            try
            {

                // A missing key throws KeyNotFoundException, which is logged, and "" is returned.
                return dic[key];
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
                return "";
            }
        }

        #region 界面线程调整进度条方法

        /// <summary>
        /// Steps the progress bar by one but never past its maximum, since block sends can run more
        /// steps than the maximum allows.
        /// </summary>
        private void MProcessThread()
        {
            
            // Runs on the UI thread and waits for it, since the callers are worker threads.
            this.Dispatcher.Invoke(new Action(delegate
            {
                updateProgressBar.Value++;
                if (updateProgressBar.Value > updateProgressBar.Maximum)
                {
                    updateProgressBar.Value = updateProgressBar.Maximum;
                }
            }));
        }
        private void ResetProgressThread()
        {

            this.Dispatcher.Invoke(new Action(delegate
            {
                // Puts the progress bar back to 0 at the start of a block transfer.
                updateProgressBar.Value = 0;
            }));
        }

        #endregion

        #region 非强制自动更新流程
        //获取售机信息步骤
        private void getVersionForHandybaby()
        {
            try
            {


                // The checking prompt stays visible if no valid reply arrives in any round.
                updateTextbox(operation_tb, getDicString("checkDevIsConnect"));
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    starUpdate.IsEnabled = false;

                }));
                // Fixed 4-byte query. A valid answer is a 20-byte reply starting with 0xe7 0x12
                // 0xee.
                byte[] resetData = new byte[] { 0xe7, 0x02, 0xee, 0xec };
                // Up to ten rounds of about one second each. A reply held from an earlier query
                // ends the loop at once.
                for (int i = 0; i < 10; i++)
                {
                    if (devData != null )
                    {
                        if (devData.Length == 20 && devData[0]==0xe7&& devData[1]== 0x12&& devData[2]== 0xee)
                        {
                        break;
                        }
                    }
                    // Drops pending serial input before each query so old bytes are not read as
                    // the answer.
                    serialManager.DiscardInBuffer();

                    // mData is cleared before the send, so a quick reply is kept; the receive
                    // thread adds to it under the same lock.
                    lock (mData) mData.Clear();

                    // The reply reaches mData through MySerialPort_DataReceived on the receive
                    // thread.
                    serialManager.SendDataForXB(resetData);

                    System.Threading.Thread.Sleep(1000);
                    // If no round got a valid reply, nothing further happens. The button stays
                    // disabled with the checking prompt.
                    lock (mData) devData = mData.ToArray();
                }

                // After at least one round devData holds a copy of mData, so the length check
                // works on that copy.
                if (devData.Length == 20 && devData[0] == 0xe7 && devData[1] == 0x12 && devData[2] == 0xee)
                {

                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        this.operation_tb.Text = langString.promptForAction?.getHBCode;
                    }));

                    // The reply is decoded on another thread. mData is cleared so later replies
                    // start from empty.
                    new Thread(new ThreadStart(getHandyBabyVersionCode)).Start();
                    lock (mData) mData.Clear();
                }

            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        #endregion


        //上传错误日志
        private void uploadErrorLog()
        {
            // Any failed transfer reports result 0 through updateError.
            updateError();
        }
        //更新步骤成功,防止用户在未完成或者断线时断线操作
        private void updateSuccese()
        { 
            // Lets the next 0x91/0x92 reply in module 1 start a download again.
            isGetlangCode = false;
            sendUpdateResult(1);
        }

        //流程起始状态
        private void StartUpdateResult()
        {
            // 99 is the result code sent when an update starts.
            sendUpdateResult(99);
        }

        //更新步骤失败,防止用户在未完成或者断线时断线操作
        private void updateError()
        {
            sendUpdateResult(0);
        }

        //reson 更新结果。1 更新成功，0 更新失败
        public void sendUpdateResult(int result)
        {
            try
            {
                // The network manager sends the result with the device code and version. Failures
                // are logged and never reach the caller.
                jnm.sendUpdateResult(result, devNumberCode, devVersionNum);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
           
            }
        }

        /// <summary>
        /// Stops the current transfer by setting isUnloaded. After 500 ms it shows the force-file
        /// prompt, telling the user to restart the device so the force file is used on the next
        /// start reply.
        /// </summary>
        public void UseForceFileUpdate()
        {
            // Does nothing unless isForceFileUpdate is set, so callers set that first.
            if (isForceFileUpdate)
            {
                isStart = true;
                send_begin = false;
                send_data = false;
                // Every wait loop in SendFirmware checks isUnloaded, so the running transfer ends
                // at its next check.
                isUnloaded = true;//防止用户重试
                //停止线程通讯
                new Thread(new ThreadStart(outTimeUnload)).Start();
                
            }
        }


        private void outTimeUnload()
        {
            // The 500 ms delay comes before the restart prompt and dialog.
            Thread.Sleep(500);
            updateTextbox(operation_tb, getDicString("reBootDev"));
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev3);
        }

       
        /// <summary>
        /// Stops every wait loop and detaches this page from the shared serial manager's update
        /// function.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops handyII's USB update along with this page's wait loops.
            handyII.isStartUpdate = false;
            handyII.unload();
            isUnloaded = true;
            isStart = false;
            // Detaches the page from the XB send function selected in UserControl_Loaded.
            serialManager.mCurentSendDataFunction = SerialManage.CurentSendDataFunction.SendDataFunction_NONO;
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.HBU_UNREGISTER_ADAPTERINFO, 0);
        }


        private void button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void updateCompelet()
        {
            // All success paths in SendFirmware end here.
            showUpdataSucceed();
        }

        /// <summary>
        /// Marks the transfer ended, so a late start reply finds sendDataCompelet set, and unlocks
        /// the whole host UI.
        /// </summary>
        public void showUpdataSucceed()
        {
           
            isStart = false;
            // Setting isUnloaded stops any wait loop still running from an earlier start reply.
            isUnloaded = true;
            updateTextbox(operation_tb, getDicString("updateSucceed"));
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.updateSucceed);
            // Releases the host lock taken at the start of the transfer.
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, PriraVik.LockHostType.Unlock);
        }


        public void showUpdateError()
        {
            // Clears isPatch and shows the patch error message.
            isPatch = false;
            updateTextbox(operation_tb, getDicString("updateError"));
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.patchUpdatError);
        }

        /// <summary>
        /// Loads the language choices for module 1. One entry is selected automatically, which
        /// fires SelectionChanged. More than one opens the drop-down for the user.
        /// </summary>
        private void noAppFix() {

            // Called from UserControl_Loaded, so the post runs on the UI thread, and the
            // Dispatcher.Invoke calls below run inline.
            string out_info = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The request names appType 33 and the current language type.
            dic.Add("appType", 33);
            dic.Add("langType", langString.getLangType());
            // A separate network manager posts this request instead of the shared jnm.
            ZALDANONetWorkManager jdnm = new ZALDANONetWorkManager();
            ZALDANONetWorkManager.UpdateStatus status = jdnm.httpPostForApi(settingUrl,ZALDANOJsonManager.SwitchToJSON(dic), ref out_info);
            // A failed post leaves the combo box empty, and the start button stays hidden.
            if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
            {
                entity = new NoAppFixEntity();
                entity = ZALDANOJsonManager.ParseJSON<NoAppFixEntity>(out_info, entity);
                
                if(entity!=null&&entity.contentData!=null&& entity.contentData.Count>0){

                    // Every entry overwrites the hint texts, so the last entry's hints are the
                    // ones shown.
                    foreach (NoAppFixEntityContent c in entity.contentData)
                    { 
                        // Each Invoke finishes before the next iteration, so items are added in
                        // contentData order and each item's index matches its entry.
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            VcomboBox.Items.Add( c.langName );
                            operation_method_tb.Text = c.hint;
                            updateMessage_tb.Text = c.hint1;
                        }));
                    }

                    if (entity.contentData.Count > 1)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            verGD.Visibility = Visibility.Visible;
                            VcomboBox.IsDropDownOpen = true;
                        }));
                    }
                    else if (entity.contentData.Count == 1)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            verGD.Visibility = Visibility.Visible ;
                            // Setting index 0 raises SelectionChanged, which stores the entry's
                            // codes and enables the start button.
                            VcomboBox.SelectedIndex = 0;
                        }));
                    }
                }
            }
        }
        private void line1_Button_Checked(object sender, RoutedEventArgs e)
        {
            // line1 makes handyII use its primary address, line2 its standby one.
            if (handyII != null) {
                this.handyII.isSelectStandbyUrl = false;
            }
        }

        private void line2_Button_Checked(object sender, RoutedEventArgs e)
        {
            if (handyII != null)
            {
                this.handyII.isSelectStandbyUrl = true;
            }
        }

        private void BTN_APP_QR_Click(object sender, RoutedEventArgs e)
        {
            // false tells the QR view it was opened from the app button and not after a 403
            // download error.
            showDownloadQrView(false);
        }
        /// <summary>
        /// A selection of -1 happens when the list is cleared. It keeps the previous language
        /// entry, but still re-enables the start button.
        /// </summary>
        private void VcomboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            int i=((System.Windows.Controls.ComboBox)sender).SelectedIndex;

            if (i >= 0) {
               // The combo box index equals the contentData index, because noAppFix added the
               // items in that order.
               lCodeEntity = this.entity.contentData[i].langCode;
            }
            updateTextbox(operation_tb, getDicString("devIsReadyToUP"));
            // Runs on the UI thread, so the button is enabled directly. In module 1 the start
            // button is still hidden until it is made visible elsewhere.
            starUpdate.IsEnabled = true;
        }

        /// <summary>
        /// Set by downloadForceFile in module 1 once firmware is held. updateSuccese and
        /// DevOffConnet clear it. While it is set, a 0x91/0x92 reply only drives the transfer and
        /// starts no new download.
        /// </summary>
        private bool isGetlangCode = false;


    }
}
