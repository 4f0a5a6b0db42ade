/*
 * Drives a repair of a USB device. A button press requests the serial number, and the reply leads
 * to a read of eight DNA bytes. A worker thread posts those bytes and the encrypted serial number
 * to a web service. On an accepted reply it downloads the returned data, serializes it into a
 * flash image, sends an erase command, and then writes the image in 1024-byte pages, each one sent
 * only after the device acknowledges the previous one. All device replies arrive in one callback
 * that dispatches on their command bytes, so device responses chain the steps, while the fields
 * isToRepair, sendPageNum and HB_IIDataMore carry the state between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net;
using System.IO.Packaging;

using BranoVik;

using Log;

using ZALDANONetWork;

using DataType;

using PriraVik;

using IxleMex;

using DraleRix;
using CALSATIX;

using Microsoft.Win32;

namespace CALSATIX
{
    public partial class DNARepairControll : UserControl
    {
        /// <summary>
        /// Last prompt key looked up through getDicString, kept so ShowUI can show the same prompt
        /// again after a new language is loaded.
        /// </summary>
        private string hintDicKey = "";

        /// <summary>
        /// Endpoint queried by getNotify for the notice texts; the language code is appended as a
        /// query parameter.
        /// </summary>
        private static string notifyUrl = "http://crm.example/api_v2/notice/update_notice.action";
        /// <summary>
        /// Endpoint that receives the DNA bytes and serial number and answers with a result code
        /// and a download location.
        /// </summary>
        private static string DNAUrl = "http://crm.example/api_v2/software/ac.action";

        private LangString langString = new LangString();

        public ZALDANONetWorkManager jnm = new ZALDANONetWorkManager();

        /// <summary>
        /// Prompt texts keyed by PromptForAction names; rebuilt by the constructor and by setLang.
        /// </summary>
        private Dictionary<String, String> dic;

        /// <summary>
        /// Shared USB manager whose receive callback is MyUSB_DataReceived, so every device reply
        /// in this control passes through that method.
        /// </summary>
        private SerialManage usbManager;

        /// <summary>
        /// Eight bytes taken from the 0x1D reply; GetDNAFile sends them to the server.
        /// </summary>
        private byte[] dnaData;

        /// <summary>
        /// Set by the start button and cleared when the DNA reply arrives or the device
        /// disconnects; serial-number and DNA replies advance the repair only while it is true.
        /// </summary>
        private Boolean isToRepair = false;

        private byte[] dnaFileData;

        /// <summary>
        /// Number of write acknowledgements received; the next page to send starts at this value
        /// times 1024.
        /// </summary>
        int sendPageNum = 0;

        private byte[] curentFlashType = { 0xFF, 0x24, 1 };

        /// <summary>
        /// Serialized image, cut to at most 2048 bytes, that is written page by page.
        /// </summary>
        private byte[] HB_IIDataMore;

        /// <summary>
        /// Serial number text decoded from the 0x01 reply; sent encrypted with the DNA request.
        /// </summary>
        private string devDataStr = "";

        /// <summary>
        /// Set while the control is unloaded so device replies are ignored; reset on Loaded.
        /// </summary>
        bool isUnloaded = false;

        public DNARepairControll()
        {
            langString = langString.Init();

            dic = langString.getProperties(langString.promptForAction);

            InitializeComponent();

            // Registers the receive callback; from here on replies can arrive on another thread,
            // which is why every UI update goes through the Dispatcher.
            usbManager = SerialManage.GetSerialManageInstanceUsb(MyUSB_DataReceived);
            usbManager.currentFunctionModule = SerialManage.CurrentFunctionModule.DNARepairRedemptionModule;
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.IS_HID_CONNETED, PromptForAction.connect_module_device_then_do);
        }

        /// <summary>
        /// Byte 2 of each reply selects its kind (0x01, 0x1D, 0x23 or 0x24), so one reply matches
        /// at most one branch; erase and write acknowledgements also need 0x60 at byte 0.
        /// </summary>
        private void MyUSB_DataReceived(byte[] data, DataErrorCode.USBDataErrorCode code)
        {
            if (isUnloaded)
            {
                return;
            }

            // The array is passed by reference and may be replaced, so every check below tests the
            // cleaned reply.
            HBIICommentCollecting.DataWipeOut(data, ref data);

            if (data.Length >= 50 && data[1] == 0xFF && data[2] == 0x01)
            {
                //读取号码
                try
                {
                    // Bytes 11 to 22, twelve in total, hold the raw serial code.
                    devDataStr = GetDevNumberCode.checkCodeForII(data.Skip(11).Take(12).ToArray());
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb_sn.Text = devDataStr;
                    }));
                }
                catch (Exception e)
                {
                    ZALDANOLog.WriteLog(e);
                }

                // Only a repair started by the button continues with the DNA read command 0x1D;
                // other serial replies just refresh the shown number.
                if (isToRepair == true)
                {
                    usbManager.SendDataUsb(new byte[] { 0xFF, 0x1D }, null);

                }
            }

            //读取到dna内容给服务器，获取文件
            if (data.Length >= 10 && data[1] == 0xFF && data[2] == 0x1D)
            {
                if (isToRepair == true)
                {
                    // Eight bytes from index 3, so a 10-byte reply gives bytes 3 to 10.
                    dnaData = data.Skip(3).Take(8).ToArray();
                    // With the flag cleared, a repeated 0x1D reply skips this block and starts no
                    // second request.
                    isToRepair = false;
                    // The HTTP request runs on its own thread so the receive callback returns at
                    // once.
                    new Thread(new ThreadStart(GetDNAFile)).Start();
                }
            }

            // Erase acknowledged with status 0x01 at byte 3, so writing starts at page 0. This
            // test must come before the next branch, which treats any other 0x23 status as a
            // failure.
            if (data.Length > 4 && data[0] == 0x60 && data[1] == 0xFF && data[2] == 0x23 && data[3] == 0x01)
            {
                showTextView(langString.obliteratedData);
                ThreadDataEntity threadDataEntity = new ThreadDataEntity();
                threadDataEntity.pagesIndex = 0;

                threadDataEntity.fileIndex = 0;
                UpdateFileSendData(threadDataEntity);
            }
            else if (data.Length > 4 && data[0] == 0x60 && data[1] == 0xFF && data[2] == 0x23)
            {
                showTextView("修复失败，请再次尝试");
            }

            //写文件响应
            if (data.Length > 4 && data[0] == 0x60 && data[1] == 0xFF && data[2] == 0x24)
            {
                // Each acknowledgement moves on one page. With a 2048-byte image, the first ack
                // gives 1, and 1024 < 2048 sends page 1; the second gives 2, and 2048 >= 2048 ends
                // the transfer.
                sendPageNum++;

                if (sendPageNum * 1024 < HB_IIDataMore.Length)
                    new SendDataThread(new ThreadDataEntity()
                    {
                        pagesIndex = sendPageNum
                    }, UpdateFileSendData).Run();

                //发送完成
                if (sendPageNum != 0 && sendPageNum * 1024 >= HB_IIDataMore.Length)
                {
                    // Reset so a later repair starts from page 0; the user is then asked to
                    // restart the device.
                    sendPageNum = 0;
                    showTextView(langString.promptForAction?.pleaseRestartDev);
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.pleaseRestartDev);
                }
            }
        }

        /// <summary>
        /// Starts only when the current device is on USB; the serial request runs on a worker
        /// thread and the rest continues in MyUSB_DataReceived.
        /// </summary>
        private void starUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (usbManager.curentConnectInfo.currentDev == DevType.USB)
            {
                isToRepair = true;
                new Thread(new ThreadStart(usbManager.SendGetSNCMDForHBII)).Start();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isUnloaded = true;
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            isUnloaded = false;

            // ShowUI runs before the connection check so the prompt set below can replace the
            // restored one.
            ShowUI();

            if (usbManager != null)
            {
                if (usbManager.curentConnectInfo.connetType == DevStatusType.ConnectLost || usbManager.curentConnectInfo.currentDev == DevType.NONO)
                {
                    starUpdate.IsEnabled = false;
                    updateTextbox(operation_tb, getDicString(PromptForAction.connect_module_device));
                }
                else
                {
                    updateTextbox(operation_tb, getDicString(PromptForAction.check_update));

                }
            }

            try
            {
                new Thread(new ThreadStart(getNotify)).Start();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Posts {"device":"dna"} with the language code in the query. On success it shows PCNotice
        /// and PCNoticex, or empty text when the reply has no content; any failure leaves both
        /// boxes unchanged.
        /// </summary>
        private void getNotify()
        {
            try
            {
                string dataStr = "";
                Dictionary<string, string> dicNotify = new Dictionary<string, string>();
                dicNotify.Add("device", "dna");
                ZALDANONetWorkManager.UpdateStatus res = jnm.httpPostForApi(notifyUrl + "?language=" + langString.getLangType(), ZALDANOJsonManager.SwitchToJSON(dicNotify), ref dataStr);
                if (res == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {

                    NotityInfoEntity entity = new NotityInfoEntity();
                    entity = ZALDANOJsonManager.ParseJSON<NotityInfoEntity>(dataStr, entity);

                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                updateTextbox(updateMessage_tb, entity.contentData != null ? entity.contentData.PCNotice : "");

                                updateTextbox(operation_method_tb, entity.contentData != null ? entity.contentData.PCNoticex : "");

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

        /// <summary>
        /// Resets the progress bar and redraws all texts in the current language; operation_tb gets
        /// the prompt for the last key passed to getDicString.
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
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Dispatcher.Invoke waits until the UI thread has set the text, so worker and USB threads
        /// can call this.
        /// </summary>
        private void updateTextbox(TextBox tb, string textStr)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    tb.Text = textStr;
                }
                catch (Exception)
                {

                }

            }));

        }

        /// <summary>
        /// Only ConnectNormal enables the start button; any other state disables it, and a null
        /// devInfo changes nothing.
        /// </summary>
        public void DevUpdaInfoRefresh(DevInfo devInfo)
        {
            if (devInfo != null)
            {
                if (devInfo.connetType == DevStatusType.ConnectNormal)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        starUpdate.IsEnabled = true;
                    }));
                    updateTextbox(operation_tb, getDicString(PromptForAction.check_update));

                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        starUpdate.IsEnabled = false;
                        updateTextbox(operation_tb, getDicString(PromptForAction.connect_module_device));
                    }));
                }
            }
        }

        /// <summary>
        /// Clearing isToRepair keeps a later serial reply from resuming an interrupted repair; the
        /// host lock is released.
        /// </summary>
        public void DevOffConnet()
        {
            updateTextbox(operation_tb, getDicString(PromptForAction.connect_module_device));

            this.Dispatcher.Invoke(new Action(() =>
            {
                starUpdate.IsEnabled = false;
            }));

            isToRepair = false;
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, LockHostType.Unlock);

        }

        /// <summary>
        /// Reloads the strings and prompts, redraws the texts and fetches the notice again in the
        /// new language.
        /// </summary>
        public void setLang()
        {
            langString = langString.Init();

            dic = langString.getProperties(langString.promptForAction);

            ShowUI();

            new Thread(new ThreadStart(getNotify)).Start();
        }


        /// <summary>
        /// Runs on a worker thread. An error_code of 6120 with content starts the download, 6118
        /// reports missing authority, and any other code is shown as a version error; network,
        /// server and request failures all show the same network message.
        /// </summary>
        private void GetDNAFile()
        {
            if (dnaData == null)
            {
                return;
            }

            isToRepair = false;

            string dataStr = "";
            Dictionary<string, string> dicNotify = new Dictionary<string, string>();
            // Substring(1) drops the first character of the hex text before sending.
            dicNotify.Add("contentd", DataConversionUtils.byteToHexStr(dnaData).Substring(1));

            dicNotify.Add("sn", AESUtil.AesEncrypt(devDataStr, MyStrings.aesStr));


            showTextView(langString.promptForAction?.devIsReadyToUP);

            ZALDANONetWorkManager.UpdateStatus res = jnm.httpPostForApi(DNAUrl, ZALDANOJsonManager.SwitchToJSON(dicNotify), ref dataStr);
            switch (res)
            {
                case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                    {
                        DNAEntity entity = new DNAEntity();
                        entity = (DNAEntity)ZALDANOJsonManager.ParseJSON<DNAEntity>(dataStr, entity);
                        if (entity != null && (int)entity.error_code == 6120 && entity.contentData != null)
                        {
                            showTextView(langString.downloading);
                            // The download continues asynchronously; a finished download goes on
                            // in DownloadFileCompleted.
                            ZALDANONetWorkManager.WebClientDownLoadForData(entity.contentData.contentData, DownloadProgressChanged, DownloadFileCompleted, DownloadError);
                        }
                        else if (entity != null && (int)entity.error_code == 6118)
                        {
                            showTextView(langString.Unauthority + "：" + 6118);
                        }
                        else
                        {
                            // entity may be null here, in which case the shown code is empty.
                            showTextView(langString.versionError + "：" + entity?.error_code);
                        }
                        break;
                    }
                case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                    showTextView(langString.promptForAction?.netWorkError);
                    break;
                case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
                    showTextView(langString.promptForAction?.netWorkError);
                    break;
                case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
                    showTextView(langString.promptForAction?.netWorkError);

                    break;
            }
        }

        private void DownloadError(object sender, EventArgs e)
        {
            showTextView("下载数据错误，请尝试重新修复");
        }

        private void DownloadFileCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                // Result throws when the download failed or was cancelled, and the catch turns
                // that into a download error message.
                dnaFileData = e.Result;
                sendPageNum = 0;
                ZALDANOLog.WriteLog("新文件：" + DataConversionUtils.byteToHexStrWithBlank(dnaFileData));
                if (dnaFileData != null)
                {
                    StartSerializeFile();
                }
            }
            catch
            {
                showTextView(langString.downloadFileError);
            }

        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

        }


        /// <summary>
        /// 处理文件，获取待发送信息
        /// </summary>
        private void StartSerializeFile()
        {
            if (dnaFileData == null)
            {
                return;
            }

            // Writing starts only when the device acknowledges the erase sent at the end of this
            // method.
            ListViewEntity item = new ListViewEntity();

            item.curentFlashType = curentFlashType;

            // Fixed byte sequence passed to the serializer as the serial field.
            item.devSN = new byte[] { 0xD5, 0xC6, 0xD6, 0xD0, 0xB1, 0xA6, 0xB5, 0xC4, 0xC4, 0xDA, 0xB2, 0xBF, 0xD6, 0xB8, 0xC1, 0xEE };

            item.fData = dnaFileData;

            // Start address as hex text; the erase below uses the same address.
            item.address = "00010000";

            HB_IIDataMore = JMDSerializeFileManager.StartSerializeFile(item);
            // The image must be 48 bytes plus whole 1024-byte pages, such as 48 + 2*1024 = 2096;
            // null or any other length ends the repair without a message.
            if (HB_IIDataMore == null || (HB_IIDataMore.Length - 48) % 1024 != 0)
            {
                return;
            }

            // From 2096 bytes this keeps the first 2048, so two full pages. A 1072-byte image
            // stays whole and goes out as one full page and one 48-byte page.
            HB_IIDataMore = HB_IIDataMore.Take(2048).ToArray();

            sendPageNum = 0;

            //清除文件数据
            clearData(DataConversionUtils.strToHexByte("00010000"), "00000200", 1);
        }
        /// <summary>
        /// Sends erase command 0x23 with the flash type and a payload of the address bytes followed
        /// by the length bytes. If converting the hex text fails, the error is logged and the bytes
        /// added so far are still sent.
        /// </summary>
        private void clearData(byte[] add, String leng, byte flashType)
        {
            showTextView("正在擦除文件内容");
            Thread.Sleep(100);
            List<byte> data = new List<byte>();
            try
            {
                data.AddRange(add);
                data.AddRange(DataConversionUtils.strToHexByte(leng));
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
            usbManager.SendDataUsb(new byte[] { 0xFF, 0x23, flashType }, data.ToArray());
        }

        /// <summary>
        /// Returns "" for a null, empty or unknown key, the last through the caught
        /// KeyNotFoundException. The key is recorded even then.
        /// </summary>
        private string getDicString(string key)
        {
            hintDicKey = key;
            try
            {
                if (key == null || key == "")
                {
                    return "";
                }
                return dic[key];
            }
            catch (Exception)
            {

                return "";
            }

        }

        /// <summary>
        /// Takes an object to fit a thread-start callback. It sends page pagesIndex: index 1 sends
        /// bytes 1024 to 2047, and a short last page sends only what remains.
        /// </summary>
        private void UpdateFileSendData(object datas)
        {
            ThreadDataEntity threadDataEntity = (ThreadDataEntity)datas;
            usbManager.SendDataUsbForUpdate(HB_IIDataMore.Skip(threadDataEntity.pagesIndex * 1024).Take(1024).ToArray());
        }

        /// <summary>
        /// Shows a status line in operation_tb from any thread and waits until the UI thread has
        /// applied it.
        /// </summary>
        private void showTextView(String str)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    operation_tb.Text = str;
                }
                catch (Exception)
                {

                }

            }));
        }
    }


    /// <summary>
    /// Reply of the DNA endpoint; error_code comes from the base type, and contentData holds the
    /// download location.
    /// </summary>
    public class DNAEntity : ZALDANOBaseEntity
    {
        public DNAEntityContent contentData { get; set; }
    }

    public class DNAEntityContent
    {
        public String contentData { get; set; }
    }

    /// <summary>
    /// Page request passed to UpdateFileSendData, where pagesIndex selects the 1024-byte page.
    /// </summary>
    public class ThreadDataEntity
    {
        public byte[] data;
        public int pagesIndex;

        public int fileIndex;
    }

}
