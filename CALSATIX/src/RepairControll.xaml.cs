/*
 * Drives a repair screen. The user enters a check code, and the start button flags a repair and
 * asks the USB manager for the serial number on a worker thread. Replies from the USB callback
 * reach the HandyBabyIIUpdate helper only while a repair is flagged and the control is loaded. On
 * load the helper is handed the shared network manager, strings, progress bar, buttons and repair
 * URL, and the screen's notice is fetched over HTTP on another thread. Device status calls enable
 * or disable the start button, and a language change reloads the strings, the current hint and the
 * notice.
 */
using DataType;
using DraleRix;
using PriraVik;
using CalveLia;
using IxleMex;
using BranoVik;
using Log;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CALSATIX
{
    /// <summary>
    /// RepairControll.xaml 的交互逻辑
    /// </summary>
    public partial class RepairControll : UserControl
    {

        /// <summary>
        /// Remembers the last key passed to getDicString, so ShowUI can show the same hint again
        /// after setLang swaps in another language's dictionary.
        /// </summary>
        private String hintDicKey = "";

        private String UpdateInfoUrlForRepair = Decode.getSignApiUrlString(ResourceString.PCS_FACTORY_REPAIR);//生产修复更新地址

        private HandyBabyIIUpdate handyII = new HandyBabyIIUpdate();

        private LangString langString = new LangString();

        public ZALDANONetWorkManager jnm = new ZALDANONetWorkManager();

        private Dictionary<String, String> dic;

        /// <summary>
        /// Created in the constructor with MyUSB_DataReceived as its data callback.
        /// </summary>
        private SerialManage usbManager;

        /// <summary>
        /// Set by the start click and cleared on disconnect; while it is false, incoming USB data
        /// is dropped instead of passed to handyII.
        /// </summary>
        private bool isToRepair = false;

        /// <summary>
        /// Set when the control unloads and cleared when it loads again.
        /// </summary>
        private bool isUnloaded = false;

        private static String notifyUrl = Decode.getWebSiteString(ResourceString.INAPP_NOTIFY);//获取公告地址


        /// <summary>
        /// 当前线路 1,线路1  2,线路2
        /// </summary>
        public int curentLine = 1;

        /// <summary>
        /// 线路数量
        /// </summary>
        public int lineNum = 0;

        public RepairControll()
        {
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            InitializeComponent();
            usbManager = SerialManage.GetSerialManageInstanceUsb(MyUSB_DataReceived);
            usbManager.currentFunctionModule = SerialManage.CurrentFunctionModule.RepairRedemptionModule;
            RepairPlugin.PluginInstance.SetMSG(MSGType.MSG_SPECIAL_MSG, Decode.getDNAString(0, ResourceString.SELECT_DEVICE));
        }


        /// <summary>
        /// 接收到Usb返回值的逻辑【数据转发至专门的类解析】
        /// </summary>
        private void MyUSB_DataReceived(byte[] data, DataErrorCode.USBDataErrorCode code)
        {

            if (isUnloaded)
                return;
            // Both flags must allow forwarding; for example, a reply that arrives after the user
            // left the screen is dropped even if a repair was started.
            if (isToRepair)
            {
                handyII.MyUSB_DataReceived(data, code);
            }
        }

        /// <summary>
        /// 开始修复按钮的点击逻辑
        /// </summary>

        private void starUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Hyphens are ignored when counting: "12-34-56" gives six characters and passes, while
            // "12345" fails and shows a hint. handyII still receives the text with its hyphens.
            if (TB_CHECKCODE.Text.Replace("-", "").Length != 6)
            {
                updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(664 - 4 - Decode.H)));
                return;
            }
            // Only a USB device starts a repair; any other device type makes the click do
            // nothing, with no message shown.
            if (usbManager.curentConnectInfo.currentDev == DevType.USB)
            {
                handyII.isStartUpdate = true;
                handyII.isGetSNCode = false;
                handyII.checkCode = TB_CHECKCODE.Text;
                // The flag is set before the request thread starts, so the device's first reply is
                // already routed to handyII.
                isToRepair = true;
                new System.Threading.Thread(usbManager.SendGetSNCMDForHBII).Start();
            }
        }



        /// <summary>
        /// 界面关闭的时候执行的逻辑
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isUnloaded = true;
        }


        /// <summary>
        /// 加载界面的时候的逻辑
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {

            this.isUnloaded = false;
            // The helper works through these references, and the wiring is repeated on every load.
            handyII.serialManager = usbManager;
            handyII.jnm = jnm;
            handyII.langString = langString;
            handyII.updateProgressBar = updateProgressBar;
            handyII.UpdateInfoUrl = UpdateInfoUrlForRepair;
            handyII.operation_tb = operation_tb;
            handyII.starUpdate = starUpdate;
            handyII.mRepairControll = this;
            ShowUI();
            if (usbManager != null)
            {
                // A lost connection or no device disables the start button with the hint that
                // DevOffConnet also shows; any other state shows the hint that DevUpdaInfoRefresh
                // uses for a normal connection.
                if (usbManager.curentConnectInfo.connetType == DevStatusType.ConnectLost || usbManager.curentConnectInfo.currentDev == DevType.NONO)
                {
                    starUpdate.IsEnabled = false;
                    updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(1090 - 9 - Decode.H)));
                }
                else
                {
                    updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(1010 - 7 - Decode.H)));
                }
            }
            #region 获取生产修复界面公告
            try
            {
                new System.Threading.Thread(getNotify).Start();
            }
            catch (Exception) { }
            #endregion
        }

        private void getNotify()
        {
            // Any network or parse failure is swallowed here, leaving the previous notice on
            // screen.
            try
            {

                // This local dic is only the one-entry request body, separate from the hint
                // dictionary field.
                String response = "";
                Dictionary<String, String> dic = new Dictionary<String, String>();
                dic.Add(Decode.getCheckStringStr(1100 - 2 - Decode.H), InAPPNoticeManager.INAPPNODTE_TYPE_ZALDANO_FACTORY_PRODUCED);
                // The URL ends with the current language type, so the notice comes back in that
                // language. Any status other than SUCCESS leaves the text boxes unchanged.
                var result = jnm.httpPostForApi(notifyUrl + Decode.getCheckStringStr(1128 - 3 - Decode.H) + langString.getLangType(), ZALDANOJsonManager.SwitchToJSON(dic), ref response);
                if (result == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    NotityInfoEntity entity = new NotityInfoEntity();
                    entity = ZALDANOJsonManager.ParseJSON<NotityInfoEntity>(response, entity);
                    Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            // A response without contentData clears both boxes instead of
                            // throwing.
                            updateTextbox(updateMessage_tb, entity.contentData != null ? entity.contentData.PCNotice : "");
                            updateTextbox(operation_method_tb, entity.contentData != null ? entity.contentData.PCNoticex : "");
                        }
                        catch (Exception) { }
                    }));
                }
            }
            catch (Exception) { }
        }




        /// <summary>
        /// 将国际化文言反射到界面的逻辑
        /// </summary>
        private void ShowUI()
        {
            try
            {
                // Resets the progress bar and reapplies each label from langString. handyII gets
                // the instance again because setLang replaces it.
                updateProgressBar.Value = 0;
                operation_tb.Text = getDicString(hintDicKey);
                operation_method_tb.Text = langString.updateStep;
                label.Content = langString.updateContent;
                label_Copy.Content = langString.updateStepTitle;
                starUpdate.Content = langString.startBtnTitle;
                handyII.langString = langString;
                LB_CHECK_CODE.Content = langString.lb_check;
                line1_Button.Content = langString.line1;
                line2_Button.Content = langString.line2;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 更新文本框上的文字
        /// </summary>
        private void updateTextbox(TextBox tb, String textStr)
        {
            // Dispatcher.Invoke runs the assignment on the UI thread and waits for it, so a caller
            // on a worker thread blocks until the text is set.
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    tb.Text = textStr;
                }
                catch (Exception) { }
            }));
        }


        /// <summary>
        /// 设备连接状态发生改变时的逻辑
        /// </summary>
        public void DevUpdaInfoRefresh(DevInfo devInfo)
        {
            // A null devInfo changes nothing.
            if (devInfo != null)
            {
                if (devInfo.connetType == DevStatusType.ConnectNormal)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        starUpdate.IsEnabled = true;
                    }));
                    updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(1010 - 7 - Decode.H)));
                    // Only a normal connection reaches UpdateComplete on the helper; every other
                    // state just disables the start button.
                    handyII.UpdateComplete();
                    return;
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        starUpdate.IsEnabled = false;
                        updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(1090 - 9 - Decode.H)));
                    }));
                    return;
                }
            }
        }


        /// <summary>
        /// 设备断开连接时的逻辑
        /// </summary>
        public void DevOffConnet()
        {
            updateTextbox(operation_tb, getDicString(Decode.getCheckStringStr(1090 - 9 - Decode.H)));
            this.Dispatcher.Invoke(new Action(() =>
            {
                starUpdate.IsEnabled = false;
            }));
            isToRepair = false;
            // This hint overwrites the one set above, but only when the current device is still
            // USB and handyII.isSkip equals 1.
            if (usbManager.curentConnectInfo.currentDev == DevType.USB && handyII.isSkip == 1)
            {
                updateTextbox(operation_tb, langString.pleaseWait);
            }


            // The lock message goes through CALSATIXPlugin, while the constructor used RepairPlugin.
            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, LockHostType.Unlock);
        }


        /// <summary>
        /// 语言发生改变时的逻辑
        /// </summary>
        public void setLang()
        {
            // The dictionary is rebuilt before ShowUI so the remembered hint key resolves in the
            // new language.
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            ShowUI();
            new System.Threading.Thread(getNotify).Start();//语言发生改变，重新获取相应语言的公告
        }


        /// <summary>
        /// 根据国际化文言的key获取具体的字符串
        /// </summary>
        private String getDicString(String key)
        {
            // The key is stored even when the lookup fails, so a later ShowUI tries it again.
            hintDicKey = key;
            try
            {
                // Any failure, such as a key absent from the dictionary, returns an empty string
                // instead of throwing.
                return dic[key];
            }
            catch
            {
                return "";//根据key可能为空字符串则设置为空
            }
        }



        /// <summary>
        /// 判断线路的逻辑
        /// </summary>
        public void selectLine(int line)
        {
            if (line == 1)
            {
                curentLine = 1;
                // Dispatcher.Invoke lets this method be called from a worker thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    line1_Button.IsChecked = true;
                }));
            }
            else
            {
                curentLine = 2;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    line2_Button.IsChecked = true;
                }));
            }
        }

        private void line1_Button_Checked(object sender, RoutedEventArgs e)
        {
            if (handyII != null)
                handyII.isSelectStandbyUrl = false;
        }

        private void line2_Button_Checked(object sender, RoutedEventArgs e)
        {

            if (handyII != null)
                handyII.isSelectStandbyUrl = true;
        }
    }
}
