/*
 * Drives a firmware upgrade of a USB-attached device from a WPF panel, sharing a HandyBabyIIUpdate
 * helper that does the paged transfer. The start button opens the device. Each USB reply is routed
 * by its command byte: first a version read, then a server query with those versions, a download
 * whose payload and 48-byte trailer are checked, and the write, verify and close steps. The flag
 * handyII.isWgFinish is the shared state that decides whether a reply continues the upgrade or
 * finishes it. Replies arrive off the UI thread, so every control change is marshalled through the
 * Dispatcher.
 */
using DataType;
using DraleRix;
using PriraVik;
using IxleMex;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using CalveLia;
using UsbHid;
using System.Windows.Resources;
using Log;

using System.Collections.Generic;
using BranoVik;
using System.Media;

namespace CALSATIX
{
    /// <summary>
    /// WGUpgratedeControll.xaml 的交互逻辑
    /// </summary>
    public partial class WGUpgratedeControll : UserControl
    {


        /// <summary>
        /// Last key passed to getDicString, so ShowUI can show the same hint again after the
        /// language changes.
        /// </summary>
        private String hintDicKey = "";
        /// <summary>
        /// 小盒升级 API--HB_IIUpdate
        /// </summary>
        private string UpdateInfoUrlForWG = StringUtils.GetCurAPIUrl("3330");
        /// <summary>
        /// 公告
        /// </summary>
        private static string notifyUrl = StringUtils.GetCurAPIUrl("708"); 

        /// <summary>
        /// Transfer helper shared with this control; UserControl_Loaded_1 gives it the serial
        /// manager, network manager, strings and UI controls it writes to.
        /// </summary>
        private HandyBabyIIUpdate handyII = new HandyBabyIIUpdate();
        //我们所维护的字符串
        private LangString langString = new LangString();

        /// <summary>
        /// Network manager used for the update query and the notice fetch, and also handed to
        /// handyII.
        /// </summary>
        public ZALDANONetWorkManager jnm = new ZALDANONetWorkManager();

        /// <summary>
        /// Prompt texts keyed by property name of promptForAction; setLang rebuilds it, and
        /// getDicString reads it.
        /// </summary>
        Dictionary<string, string> dic;

        /// <summary>
        /// Serial manager obtained in the constructor with MyUSB_DataReceived as its receive
        /// handler.
        /// </summary>
        IxleMex.SerialManage usbManager;

        /// <summary>
        /// Set while the control is unloaded so incoming USB frames are ignored; cleared again on
        /// Loaded.
        /// </summary>
        private bool isUnloaded = false;
        private Boolean isStartUpgrade = false;
        /// <summary>
        /// Strings must be initialised before dic is built from them. The receive handler is
        /// registered before the control is loaded, which is why MyUSB_DataReceived checks
        /// isUnloaded.
        /// </summary>
        public WGUpgratedeControll()
        {
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            InitializeComponent();
            usbManager = IxleMex.SerialManage.GetSerialManageInstanceUsb(new IxleMex.SerialManage.DataHandleFuncUsb(MyUSB_DataReceived));
            usbManager.currentFunctionModule = SerialManage.CurrentFunctionModule.HandyBabyModule;
            WGPlugin.PluginInstance.SetMSG(MSGType.H5Msg, "updateUI()");//设置显示界面
        }

        /// <summary>
        /// Every frame is first given to handyII, then passed through DataWipeOut, which may
        /// replace it with null. The blocks below are independent ifs keyed on data[1] == 0x07 and
        /// the command byte data[2], so a frame matches at most one of them.
        /// </summary>
        void MyUSB_DataReceived(byte[] data, DataErrorCode.USBDataErrorCode code)
        {
            if (isUnloaded) return;
            handyII.MyUSB_DataReceived(data, code);
            //清除注释 
            HBIICommentCollecting.DataWipeOut(data, ref data);

            if (data == null) return;
            // Open reply (command 0x0c). With isWgFinish false, status 0x01 starts GetInfo, which
            // waits 3.5 s and then asks for versions. With isWgFinish true, any status starts
            // CloseWG instead.
            if (data.Length > 3 && data[1] == 07 && data[2] == 0x0c)
            {
                if (handyII.isWgFinish == false)
                {
                    switch (data[3])
                    {
                        case 0x00:
                            updateTextbox(operation_tb, langString.openHPerror);
                            break;
                        case 0x01:
                            updateTextbox(operation_tb, langString.openHP);
                            new Thread(GetInfo).Start();
                            break;
                    }
                }
                else
                {
                    new Thread(CloseWG).Start();
                }
            }
            // Version reply (command 0x00). A status of 0x01 with more than 30 bytes guarantees
            // indices 4–23 exist: bytes 4–15 give the device code, 16–19 the firmware version and
            // 20–23 the boot version. Status 0x00 or 0x02 only reports and re-enables the button.
            if (data.Length > 3 && data[1] == 0x07 && data[2] == 0x00)
            {
                isStartUpgrade = false;
                switch (data[3])
                {
                    case 0x01:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = false;
                        }));
                        updateTextbox(operation_tb, langString.readHP);//打开成功
                        isStartUpgrade = true;
                        if (data.Length > 30)
                        {
                            String HB_IIVersion = DataConversionUtils.TurnToDouble(data, 16, 4) ?? "";
                            String BootVersion = DataConversionUtils.TurnToDouble(data, 20, 4) ?? "";
                            String MCU = GetDevNumberCode.checkCodeForII(data.Skip(4).Take(12).ToArray()) ?? "";

                            updateTextbox(TB_WG_INFO, langString.versionHP + "  " + HB_IIVersion + "(" + BootVersion + ")  " + MCU);
                            Dictionary<String, String> jsonInfo = new Dictionary<string, string>
                            {
                                { "FirmWare", HB_IIVersion },
                                {"Boot",BootVersion },
                                {"MCU",MCU }
                                };
                            // GetUpdateInfo receives this dictionary as its object argument; it
                            // posts the dictionary as JSON to UpdateInfoUrlForWG.
                            new SendDataThread(jsonInfo, GetUpdateInfo).Run();
                        }

                        break;
                    case 0x00:
                        updateTextbox(operation_tb, langString.readHPe1);//读取版本信息失败
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = true;
                        }));
                        break;
                    case 0x02:
                        updateTextbox(operation_tb, langString.readHPe2);//这个盒子不匹配
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = true;
                        }));
                        break;
                }
            }

            // Clear reply (command 0x04). Status 0x01 resets isIntoBigView and has handyII send
            // the first data page. Other known codes show clearError followed by the code digit,
            // e.g. status 0x03 shows clearError + "3".
            if (data.Length > 4 && data[1] == 0x07 && data[2] == 0x04)
            {
                switch (data[3])
                {
                    case 0x00:
                        updateTextbox(operation_tb, langString.clearError + "0");//通信错误
                        break;
                    case 0x01:
                        handyII.isIntoBigView = false;
                        handyII.SendFirstData();
                        break;
                    case 0x02:
                        updateTextbox(operation_tb, langString.clearError + "2");//不支持
                        break;
                    case 0x03:
                        updateTextbox(operation_tb, langString.clearError + "3");//设备加密
                        break;
                }
            }

            // Write reply (command 0x05). Status 0x01 asks handyII for the next flash write unless
            // the run is finished. The failure branch also requires header byte data[0] == 0x60.
            if (data.Length > 4 && data[1] == 0x07 && data[2] == 0x05 && data[3] == 0x01)
            {
                if (handyII.isWgFinish)
                {

                }
                else
                {
                    handyII.FlashWrite();
                }
            }
            else if (data.Length > 4 && data[0] == 0x60 && data[1] == 0x07 && data[2] == 0x05 && data[3] != 0x01)
            {
                handyII.WriteErrorData();
            }

            // Verify reply (command 0x06). Status 0x01 sends {0x07, 13}, and that command's reply
            // is handled by the last block.
            if (data.Length > 4 && data[1] == 0x07 && data[2] == 0x06)
            {
                switch (data[3])
                {
                    case 0x00:
                        UpdateTextbox(langString.dataFail);
                        break;
                    case 0x01:
                        UpdateTextbox(langString.devVersionState + langString.checkSuccess);
                        usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                        // With promptForAction null the argument is null, and showTextThread then
                        // leaves the text unchanged.
                        UpdateTextbox(langString.promptForAction?.devIsReadyToUP);
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = false;
                        }));
                        break;
                }
            }

            // Reply to {0x07, 13} with status 0x01. The first time, isWgFinish is false, so it is
            // set and {0x07, 12} is sent. The device's 0x0c reply then takes the finished branch
            // above, CloseWG sends {0x07, 13} after 3.5 s, and this reply now shows updateSucceed
            // and sends {0xff, 19, 0}.
            if (data.Length > 4 && data[1] == 0x07 && data[2] == 13 && data[3] == 0x01)
            {
                if (handyII.isWgFinish)
                {
                    UpdateTextbox(langString.promptForAction?.updateSucceed);
                    usbManager.SendDataUsb(new byte[] { 0xff, 19, 0x00 });

                }
                else
                {
                    handyII.isWgFinish = true;
                    CloseBigView();
                }
            }
        }

        /// <summary>
        /// Runs on its own thread so the 3.5 s wait does not block the USB receive handler.
        /// </summary>
        private void CloseWG()
        {
            Thread.Sleep(3500);
            usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
        }
        private void CloseBigView()
        {
            usbManager.SendDataUsb((new byte[] { 0x07, 12 }));
        }
        /// <summary>
        /// Waits 3.5 s after the open reply before requesting versions with {0x07, 0}, on its own
        /// thread for the same reason.
        /// </summary>
        private void GetInfo()
        {
            Thread.Sleep(3500);
            usbManager.SendDataUsb((new byte[] { 0x07, 0 }));
        }

        /// <summary>
        /// Resets isWgFinish so replies are treated as a new run, then has handyII send the open
        /// command. The button stays disabled until a failure path or a device refresh enables it
        /// again.
        /// </summary>
        private void starUpdate_Click(object sender, RoutedEventArgs e)
        {
            UpdateContent content = new UpdateContent();
            content.type = UpdateType.UpdateType_WG;
            handyII.isWgFinish = false;
            handyII.curentUpdateEntity = content;

            handyII.OpenBigDataCMD();
            starUpdate.IsEnabled = false;


        }
        /// <summary>
        /// Runs with the version dictionary built from the 0x00 reply; any other object type makes
        /// the cast throw, which is caught and reported as 100002. Error code 610 with a URL starts
        /// the download. 610 without a URL does nothing further. Every other outcome shows a
        /// message, sends {0x07, 13} and sets isWgFinish, so the device's reply goes through the
        /// finished branch of MyUSB_DataReceived.
        /// </summary>
        void GetUpdateInfo(object obj)
        {
            if (obj == null)
                return;
            try
            {
                Dictionary<String, String> par = (Dictionary<String, String>)obj;
                String res = "";
                //高级接口接到的路径
                ZALDANONetWorkManager.UpdateStatus postResStatus = jnm.httpPostForApi(UpdateInfoUrlForWG, ZALDANOJsonManager.SwitchToJSON(par), ref res);
                if (postResStatus == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    BradeVikUpgradeEntity bradeVik = new BradeVikUpgradeEntity();
                    bradeVik = ZALDANOJsonManager.ParseJSON(res, bradeVik);
                    if (bradeVik != null && bradeVik.error_code == JMDLogic.ErrorType.UpdateWG610)
                    {
                        if (bradeVik.contentData != null && bradeVik.contentData.url != null)
                        {
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                starUpdate.IsEnabled = false;
                            }));
                            Download(bradeVik.contentData.url);
                        }
                    }
                    else if (bradeVik != null && bradeVik.error_code == JMDLogic.ErrorType.UpdateWG611)
                    {
                        // For 611 and 612 the button stays disabled, for 613 it is left as it was,
                        // and for unknown codes or HTTP failure it is re-enabled.
                        updateTextbox(operation_tb, langString.promptForAction?.netWorkError + bradeVik.error_code);
                        usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                        handyII.isWgFinish = true;
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = false;
                        }));
                    }
                    else if (bradeVik != null && bradeVik.error_code == JMDLogic.ErrorType.UpdateWG612)
                    {
                        updateTextbox(operation_tb, langString.devIsNew + bradeVik.error_code);
                        usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                        handyII.isWgFinish = true;
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = false;
                        }));
                    }
                    else if (bradeVik != null && bradeVik.error_code == JMDLogic.ErrorType.UpdateWG613)
                    {
                        updateTextbox(operation_tb, langString.promptForAction?.netWorkError + bradeVik.error_code);
                        usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                        handyII.isWgFinish = true;
                    }
                    else
                    {
                        // bradeVik may be null here when parsing failed, hence the
                        // null-conditional access; the code then shows as empty.
                        updateTextbox(operation_tb, langString.promptForAction?.netWorkError + bradeVik?.error_code);
                        usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                        handyII.isWgFinish = true;
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            starUpdate.IsEnabled = true;
                        }));
                    }
                }
                else
                {
                    updateTextbox(operation_tb, langString.promptForAction?.netWorkError);
                    usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                    handyII.isWgFinish = true;
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = true;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Exceptions leave the button state untouched, unlike the HTTP failure path.
                updateTextbox(operation_tb, langString.promptForAction?.netWorkError + "100002");
                usbManager.SendDataUsb((new byte[] { 0x07, 13 }));
                handyII.isWgFinish = true;
            }
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isUnloaded = true;
        }

        /// <summary>
        /// handyII must receive these references before any upgrade step, because its methods use
        /// them to send data and update the panel. Then the labels are refreshed, the connection
        /// state decides the button and hint, and the notice is fetched on a background thread.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            isUnloaded = false;
            handyII.serialManager = usbManager;
            handyII.jnm = jnm;
            handyII.langString = langString;
            handyII.updateProgressBar = updateProgressBar;
            handyII.operation_tb = operation_tb;
            handyII.starUpdate = starUpdate;
            handyII.mCurentUpdateType = HandyBabyIIUpdate.HBIIUpdateType.HBIIUpdateType_WG;

            ShowUI();
            if (usbManager != null)
            {
                if (usbManager.curentConnectInfo.connetType == DevStatusType.ConnectLost || usbManager.curentConnectInfo.currentDev == DevType.NONO)
                {
                    starUpdate.IsEnabled = false;
                    updateTextbox(operation_tb, getDicString("HB_II.DevOut"));
                }
                else
                {
                    updateTextbox(operation_tb, getDicString("wg.starInfo"));
                }
            }
            try//获取公告
            {
                new System.Threading.Thread(new ThreadStart(getNotify)).Start();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Posts an empty DevNo with the current language and shows the response's error_msg field
        /// as the notice text. Any failure, including a non-success status, leaves the notice
        /// unchanged without a message.
        /// </summary>
        void getNotify()
        {
            try
            {
                String res = "";
                Dictionary<String, String> dic = new Dictionary<string, string>();
                dic.Add("DevNo", "");
                dic.Add("lantype", langString.getLangType());
                //高级接口
                ZALDANONetWorkManager.UpdateStatus postResStatus = jnm.httpPostForApi(notifyUrl, ZALDANOJsonManager.SwitchToJSON(dic), ref res);

                if (postResStatus == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    ZALDANOSettingClass<Object> entity = new ZALDANOSettingClass<Object>();
                    entity = ZALDANOJsonManager.ParseJSON(res, entity);
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            updateTextbox(updateMessage_tb, entity.error_msg != null ? entity.error_msg : "");
                        }
                        catch (Exception e)
                        {
                        }
                    }));
                }
            }
            catch { }

        }
        /// <summary>
        /// Progress events go to an empty handler. The result goes to DownloadFileCompleted, and an
        /// error only shows the netWork text.
        /// </summary>
        void Download(String url)
        {
            updateTextbox(operation_tb, langString.downloading);

            ZALDANONetWorkManager.WebClientDownLoadForData(url, new System.Net.DownloadProgressChangedEventHandler(DownloadProgressChanged), new System.Net.DownloadDataCompletedEventHandler(DownloadFileCompleted), new EventHandler(DownloadError));
        }

        void DownloadError(object sender,EventArgs e)
        {
            updateTextbox(operation_tb,langString.netWork);
        }

        /// <summary>
        /// The file is a payload followed by a 48-byte trailer. For example, 10,288 bytes split
        /// into a 10,240-byte payload (10 pages of 1024) and the trailer. A file shorter than 48
        /// bytes yields an empty payload and is rejected. Reading Result of a failed download
        /// throws, which reaches the message box at the end.
        /// </summary>
        void DownloadFileCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
        {
            try
            {
                byte[] HB_IIData = e.Result.Take(e.Result.Length - 48).Skip(0).ToArray();
                byte[] DEV_InfoData = e.Result.Skip(e.Result.Length - 48).ToArray();

                // The payload must be a non-empty whole number of 1024-byte pages, because the
                // progress bar and page counter work in 1024-byte units.
                if (HB_IIData == null || HB_IIData.Length == 0 || HB_IIData.Length % 1024 != 0)
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                    UpdateTextbox(langString.downloadFileError);
                    return;
                }
                //CRC校验
                if (DEV_InfoData != null && DEV_InfoData.Length == 48)
                {
                    // CRC16 over trailer bytes 0–45 must equal bytes 46 and 47, in that order.
                    byte[] trailerCrc = UsbCommandData.CRC16_calc(DEV_InfoData.Take(46).Skip(0).ToArray());
                    if (trailerCrc.Length != 2 || trailerCrc[0] != DEV_InfoData[46] || trailerCrc[1] != DEV_InfoData[47])
                    {
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                        UpdateTextbox(langString.downloadFileError);
                        return;
                    }
                }
                else
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                    UpdateTextbox(langString.downloadFileError);
                    return;
                }
                //判断是否加密
                if (DEV_InfoData[33] == 0x01)
                {
                    byte[] crc = UsbCommandData.CRC16_calc(HB_IIData);
                    if (crc[0] != DEV_InfoData[34] || crc[1] != DEV_InfoData[35])
                    {
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                        UpdateTextbox(langString.downloadFileError);
                        return;
                    }
                }
                // handyII takes the checked payload and trailer, restarts page counting at 0, and
                // the progress bar maximum becomes the page count, e.g. 10.
                handyII.HB_IIData = HB_IIData;
                handyII.DEV_Info = DEV_InfoData;
                handyII.sendPageNum = 0;
                this.Dispatcher.Invoke(new Action(delegate
                {
                    updateProgressBar.Maximum = HB_IIData.Length / 1024;
                    updateProgressBar.Value = 0;

                }));
                // The list is reset to one WG entry so this run is the only pending update.
                handyII.updateFileList.Clear();

                UpdateContent content = new UpdateContent();
                content.type = UpdateType.UpdateType_WG;
                handyII.updateFileList.Add(content);
                handyII.curentUpdateEntity = content;
                handyII.curentUpdataNum = 1;
                handyII.isUpdateCompelet = false;
                // Passes trailer bytes 36–39 raw and bytes 40–43 as a hex string to start the
                // clear step, whose reply is the 0x04 command above.
                handyII.clearData(DEV_InfoData.Skip(36).Take(4).ToArray(), DataConversionUtils.byteToHexStr(DEV_InfoData.Skip(40).Take(4).ToArray()));
            }
            catch (Exception ex)
            {
                MessageBox.Show("" + ex);
            }
        }

        void DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Writes to operation_tb through SendDataThread and showTextThread, unlike updateTextbox,
        /// which takes the target box and calls Dispatcher.Invoke directly.
        /// </summary>
        void UpdateTextbox(String str)
        {
            new SendDataThread(str, showTextThread).Run();
        }

        /// <summary>
        /// Null text is ignored. Otherwise the write is marshalled to the UI thread, and a failure
        /// is logged rather than thrown.
        /// </summary>
        void showTextThread(object data)
        {
            if (data == null) return;
            String str = (String)data;
            try
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    operation_tb.Text = str;

                }));
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }

        }

        /// <summary>
        /// Resets the progress bar and shows the texts in the current language, including the hint
        /// for the last key looked up. It runs on load and after setLang, and any exception is
        /// swallowed.
        /// </summary>
        private void ShowUI()
        {
            try
            {
                updateProgressBar.Value = 0;
                operation_tb.Text = getDicString(hintDicKey);
                operation_method_tb.Text = langString.updateStep;
                label.Content = langString.updateContent;
                label_Copy.Content = langString.updateStepTitle;
                starUpdate.Content = langString.startBtnTitle;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Dispatcher.Invoke makes this callable from any thread; the caller waits until the UI
        /// thread has set the text.
        /// </summary>
        private void updateTextbox(TextBox tb, String textStr)
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                try
                {
                    tb.Text = textStr;
                }
                catch (Exception ex) { }
            }));
        }

        /// <summary>
        /// Called with the latest device state. A null state is ignored, a normal connection
        /// enables the button with the start hint, and any other state disables it and shows the
        /// disconnected hint.
        /// </summary>
        public void DevUpdaInfoRefresh(DevInfo devInfo)
        {

            if (devInfo != null)
            {
                if (devInfo.connetType == DevStatusType.ConnectNormal)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = true;
                    }));
                    updateTextbox(operation_tb, getDicString("wg.starInfo"));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        starUpdate.IsEnabled = false;
                        updateTextbox(operation_tb, getDicString("HB_II.DevOut"));
                    }));
                }
            }
        }

        /// <summary>
        /// Besides disabling the button, asks the host plugin to unlock through a LockHost message.
        /// </summary>
        public void DevOffConnet()
        {
            updateTextbox(operation_tb, getDicString("HB_II.DevOut"));
            this.Dispatcher.Invoke(new Action(delegate
            {
                starUpdate.IsEnabled = false;
            }));
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, LockHostType.Unlock);
        }

        /// <summary>
        /// Reloads strings and the prompt dictionary, redraws the labels, and fetches the notice
        /// again, since the request carries the language type.
        /// </summary>
        public void setLang()
        {
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            ShowUI();
            new System.Threading.Thread(new ThreadStart(getNotify)).Start();//获取公告

        }
        /// <summary>
        /// Records the key before the lookup so ShowUI can retry it in another language; a missing
        /// key throws, which is caught, and returns an empty string.
        /// </summary>
        private String getDicString(String key)
        {
            hintDicKey = key;
            try
            {
                return dic[key];
            }
            catch (Exception ex)
            {

                return "";
            }

        }

    }
}
