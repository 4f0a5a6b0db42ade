/*
 * Runs a device activation and image-writing sequence over a USB serial link, pairing HTTP
 * requests with device replies. A button click sends a version query. Every device reply then
 * arrives in MyUSB_DataReceived, which matches its command bytes and sends the next command or
 * starts the next download. The flow goes: version check, status query, reading the device ID, the
 * activation request, then each update file written in 512-byte blocks and checked by CRC. After
 * that the programming files are downloaded and saved, and the licence and activity flag are
 * written. Fields such as index, fileData, fAddr, curentIndex, curentAction and licence carry the
 * state between these callbacks, which run on serial, network and worker threads.
 */
using DataType;
using DraleRix;
using PriraVik;
using CalveLia;
using NorviVo;
using IxleMex;
using BranoVik;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using System.Net;
using System.IO;
using System.IO.Ports;

namespace ObdModule
{
    /// <summary>
    /// ECUAuthorControll.xaml 的交互逻辑
    /// </summary>
    public partial class ECUAuthorControll : UserControl
    {
        #region 变量

        double devVersion;
        double minVersion = DataConversionUtils.GetHexadecimalValue("1.5.00".ToCharArray().Select(a => (byte)a).ToArray());
        LangString langString = ZALDANOPlugin.langString;
        string SID;
        string mSN;
        string authorUrl = @"http://api.vendor.example:82/API/MG/requestForActivation";
        static string notifyUrl = @"http://api.vendor.example:82/API/OBD30/getAppInfoNotify";
        string filesUrl = @"http://api.vendor.example:82/API/OBD30/getProgrameFiles";
        /// <summary>
        /// A relative path, so Path.GetFullPath in isUnderBasePath resolves it against the
        /// process's current directory.
        /// </summary>
        string fileBasePath = @"UploadDevUpdataFiles\BJ_OBD_EXPERT";
        string baseUrl = "";
        public ZALDANONetWorkManager jnm = new ZALDANONetWorkManager();//网络管理器
        SerialManage serialManager;
        bool isUnloaded = false;
        /// <summary>
        /// Number of the 512-byte block currently being written. It is reset to 0 for each
        /// downloaded file.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Consecutive failed writes of the current block. It is reset whenever a block is
        /// acknowledged.
        /// </summary>
        int resendNum = 0;
        byte[] fileData;
        byte[] fCrc;
        /// <summary>
        /// Start address of the current image. startDownloadFile replaces it with each file's
        /// startAddress, and it is sent again in the CRC check command.
        /// </summary>
        byte[] fAddr = new byte[] { 0x00, 0x20, 0x00, 0x00 };
        /// <summary>
        /// True when the flow was started from BTN_CHECK. The activation path then only reports
        /// state and writes nothing.
        /// </summary>
        bool isCheck = false;
        /// <summary>
        /// Block count of the unpadded file, used both as the progress bar maximum and as the base
        /// of the percentage.
        /// </summary>
        int probarMaximum = 0;
        HttpWebRequest request;
        HttpWebResponse response;
        HttpWebRequest programmingRequest;
        HttpWebResponse programmingResponse;

        byte[] licence;
        public List<CALSATIX.UpdateContent> updateFileList = new List<CALSATIX.UpdateContent>();
        public CALSATIX.UpdateContent curentUpdateEntity;
        List<RepairFileEntity> mRepairFileEntityList;
        /// <summary>
        /// Position in mRepairFileEntityList of the programming file currently downloading.
        /// </summary>
        int downIndex = 0;
        //当前OBD版本
        public string obdID = "";
        /// <summary>
        /// Index of the next entry in updateFileList to download. startDownloadFile increments it
        /// after starting a download.
        /// </summary>
        int curentIndex = 0;
        /// <summary>
        /// Tells apart the two replies with byte 16 equal to 0x05: one follows the licence write,
        /// the other follows the activity flag write.
        /// </summary>
        actionStep curentAction = actionStep.actionStep_NONO;
        #endregion

        #region 控制函数

        public ECUAuthorControll()
        {
            InitializeComponent();
            // Passes MyUSB_DataReceived as the receive callback, so every reply from the device
            // drives the sequence in that method.
            serialManager = SerialManage.GetSerialManageInstanceUsb(MyUSB_DataReceived);
            serialManager.currentFunctionModule = IxleMex.SerialManage.CurrentFunctionModule.AutorModule;
            ZALDANOPlugin.PluginInstance.SetMSG(MSGType.MSGTypePopAccess, "Activated EVNODOR32 Remind");
        }

        /// <summary>
        /// 硬件数据回调函数
        /// </summary>
        /// <param name="data">返回的数据</param>
        /// <param name="code">错误码</param>

        private void MyUSB_DataReceived(byte[] data, PriraVik.DataErrorCode.USBDataErrorCode code)
        {
            // After unload, replies are ignored so the sequence stops and no UI work is attempted
            // on a removed control.
            if (isUnloaded) return;

            //FPGA镜像数据写入响应
            if (data != null && data.Length > 100 && data[11] == 0x10 && data[12] == 0x0b && data[13] == 0x00)
            {
                if (data[14] == 0x00 && data[15] == 0x00)
                {
                    index++;
                    resendNum = 0;
                    // Example: a padded file of 1536 bytes has blocks 0–2. When block 2 is
                    // acknowledged, index becomes 3, and 1536 is not less than 1536, so the CRC
                    // check is sent instead of another block.
                    if (index * 512 < fileData.Length)
                    {
                        byte[] wdatas = new byte[512];
                        Buffer.BlockCopy(fileData, index * 512, wdatas, 0, 512);
                        sendHCS32Data(index, 512, wdatas);
                    }
                    else
                    {
                        showText(langString.dataWritefinish);
                        // Sets the bar to its end because probar only redraws on every sixteenth
                        // block, so the last blocks would otherwise not show.
                        Dispatcher.Invoke(new Action(delegate { updateProgressBar.Value = probarMaximum; }));
                        List<byte> sendList = new List<byte>();
                        sendList.AddRange(new byte[] { 0x10, 0x0d, 0x00 });
                        sendList.AddRange(fAddr);
                        // Sends the padded length as eight hex digits (1536 becomes "00000600")
                        // followed by the CRC of the padded data computed in DownCompeleted.
                        sendList.AddRange(DataType.DataConversionUtils.strToHexByte(fileData.Length.ToString("X8")));
                        sendList.AddRange(fCrc);
                        serialManager.SendObdData(sendList.ToArray());
                        showText(langString.checkingData);
                    }
                }
                else
                {
                    Log.ZALDANOLog.WriteLog(langString.writeDataError + (index));
                    // resendNum is incremented before the test, so a block is resent up to 15
                    // times and the sixteenth failure ends the write.
                    if (++resendNum > 15)
                    {
                        showText(langString.writeDataError + index);
                        return;
                    }
                    byte[] wdatas = new byte[512];
                    Buffer.BlockCopy(fileData, index * 512, wdatas, 0, 512);
                    sendHCS32Data(index, 512, wdatas);
                }
            }

            // Reply to the CRC check. On success the next file starts, or the programming-file
            // stage begins once curentIndex has passed the last entry.
            if (data != null && data.Length > 100 && data[11] == 0x10 && data[12] == 0x0d && data[13] == 0x00)
            {
                if (data[14] == 0x00 && data[15] == 0x00)
                {
                    showText(langString.checkSuccess);
                    if (curentIndex < updateFileList.Count)
                    {

                        startDownloadFile();
                    }
                    else
                    {
                        // Runs on its own thread because startDownloadProgrammingFile makes a
                        // synchronous HTTP POST before starting any download.
                        new Thread(startDownloadProgrammingFile).Start();
                    }
                }
                else
                {
                    showText(langString.checkError);
                }
            }

            // Any reply to the 0x20 0x00 0x00 command sent by isToUp, whatever its status bytes,
            // moves on to the next 0x50 0x03 0x00 command.
            if (data != null && data.Length > 100 && data[11] == 0x20 && data[12] == 0x00 && data[13] == 0x00)
            {
                serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x06 });
            }
            //FPGA镜像开始命令响应
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x06)//FPGA校验开始命令响应
            {
                showText(langString.femInitFinish);
                // Sets a flag on the shared plugin instance, so other code using it can read this
                // state.
                ZALDANOPlugin.PluginInstance.isFpgaInit = true;
                serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x03, 0x00, 0x00, 0x60, 0x0C, 0x00, 0x00, 0x00, 0x11 });
            }
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x01)//获取授权码
            {
                // Bytes 17–28 are the device ID. They are sent as a hex string together with the
                // serial number derived from them, and authorCheck receives the server's answer.
                byte[] sIDs = data.Skip(17).Take(12).ToArray();
                SID = DataConversionUtils.byteToHexStr(sIDs);
                mSN = GetDevNumberCode.checkCodeForII(sIDs);//sn号
                new SendDataThread(new ObdEvnodor32AuthorEntity()
                {
                    evnodor32ID = SID,
                    evnodor32Sn = mSN,
                    obdID = ZALDANOPlugin.PluginInstance.obdID,
                    uuid = ZALDANOConfigurationManager.GetSettingString("UUID")
                }, authorCheck).Run();
            }

            #region 升级相关
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x05)//FPGA校验开始命令响应
            {
                // The same reply code follows both writes, so curentAction decides whether to send
                // the next command or report success.
                switch (curentAction)
                {
                    case actionStep.actionStep_WriteLicence:
                        showText(langString.rebootEvnodor32);
                        serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x00 });
                        break;
                    case actionStep.actionStep_WriteActivityFlag:
                        MessageDialogManager.Instance.ShowDialogSingle(langString.authorSuccess);
                        showText(langString.authorSuccess);
                        break;
                }
            }
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x00)//获取升级状态确认
            {
                showText(langString.checkAuhorState);
                serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x07, 0x00, 0x06, 0x00, 0x04, 0x00, 0x04, 0x12, 0x34, 0x56, 0x78 });
            }
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x07)//获取升级状态确认
            {
                // Bytes 17–18 equal to zero mean success, and only then is the activity flag
                // written. Any other value is shown as four hex digits in the dialog.
                if (data[17] == 0x00 && data[18] == 0x00)
                {
                    curentAction = actionStep.actionStep_WriteActivityFlag;
                    List<byte> licence = new List<byte>();
                    licence.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                    licence.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x1c });
                    licence.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x04 });
                    licence.AddRange(new byte[] { 0x01, 0xff, 0xff, 0xff, });
                    serialManager.SendObdData(licence.ToArray());
                }
                else
                {
                    MessageDialogManager.Instance.ShowDialogSingle(langString.checkCalcError + data[17].ToString("X2") + data[18].ToString("X2"));
                    showText(langString.checkCalcError);
                }
            }

            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00
                && data[16] == 0x03)//查询授权码
            {
                // With no licence received yet, the device bytes are compared with an empty array
                // and never match. In that case a reply with byte 33 equal to 1 is always treated
                // as a device already activated for someone else.
                if (data[33] == 0x01 && !data.Skip(17).Take(16).SequenceEqual(licence ?? new byte[0]))//已授权的且不是授权过的用户
                {
                    if (isCheck)
                    {
                        MessageDialogManager.Instance.ShowDialogSingle(langString.authorFinish);
                        showText(langString.authorFinish);
                    }
                    else
                    {
                        MessageBoxResult mr = MessageBoxResult.No;
                        // Shows the box on the UI thread through Invoke and waits for the answer.
                        // Only OK or Yes continues to the ID query; any other result ends the
                        // sequence here.
                        Dispatcher.Invoke(new Action(delegate { mr = MessageBox.Show(langString.repairFile, langString.hint, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Cancel); }));
                        if (mr == MessageBoxResult.OK || mr == MessageBoxResult.Yes)
                        {
                            serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x01 });
                        }
                    }
                }
                else
                {
                    serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x01 });
                }
            }
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x02 && data[13] == 0x00 && data[16] == 0x01)//请求DBOOT版本和ROM版本
            {
                // Bytes 23–28 hold the version, six bytes like the "1.5.00" string used for
                // minVersion.
                devVersion = DataConversionUtils.GetHexadecimalValue(data.Skip(23).Take(6).ToArray());
                isToUp();
            }
            #endregion
        }
        #endregion

        internal void DevUpdaInfoRefresh(DevInfo mDevInfo)
        {

        }

        internal void DevOffConnet()
        {

        }

        #region 事件

        /// <summary>
        /// Posts the fixed obdId "Public" and the UI language. Only error_code 501 shows a message:
        /// its contentData is serialized back to JSON and parsed as a HintClass. All network and
        /// parse errors are swallowed, so a failure leaves the text unchanged.
        /// </summary>
        void getStartNotify()
        {
            try
            {
                string result = "";
                Dictionary<string, string> parama = new Dictionary<string, string>();
                parama.Add("obdId", "Public");
                parama.Add("lang", langString.getLangType());
                ZALDANONetWorkManager.UpdateStatus getNetResult = new ZALDANONetWorkManager().httpPostForApi(notifyUrl, ZALDANOJsonManager.SwitchToJSON(parama), ref result);
                if (getNetResult == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    try
                    {
                        ZALDANOSettingClass<Object> notifyEntity = new ZALDANOSettingClass<object>();
                        notifyEntity = ZALDANOJsonManager.ParseJSON(result, notifyEntity);
                        if (notifyEntity != null && notifyEntity.error_code == 501)
                        {
                            HintClass hintEntity = new HintClass();
                            hintEntity = ZALDANOJsonManager.ParseJSON(ZALDANOJsonManager.SwitchToJSON(notifyEntity.contentData), hintEntity);
                            Dispatcher.Invoke(new Action(delegate { updateMessage_tb.Text = hintEntity.hint1; }));
                        }
                    }
                    catch { }
                }
            }
            catch { }

        }
        #endregion

        #region 界面
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The return value is ignored here; login only opens the login window when no stored
            // "userInfo" exists.
            login();
            // Fetched on a worker thread so the synchronous POST does not block loading. The
            // result reaches the UI through Dispatcher.Invoke.
            new Thread(getStartNotify).Start();
            setTitle();
        }
        void setTitle()
        {
            label.Content = langString.hint;
            label_Copy.Content = langString.diagramView;
            BTN_CHECK.Content = langString.checkAuthor;
            starUpdate.Content = langString.startAuthor;
        }

        /// <summary>
        /// Returns true only when stored login info exists. Otherwise, or when isLogin is true, it
        /// opens the login window and returns false so the caller stops.
        /// </summary>
        bool login(bool isLogin = false)
        {
            if (!isLogin)
            {
                if (BranoVik.GetLoginInfoManager.GetLoginInfo("userInfo") != null)
                {
                    return true;
                }
                else
                {
                    DialogWindowManager.OpenLoginWindow(this, loginAction, loginCancell);
                    return false;
                }
            }
            else
            {
                DialogWindowManager.OpenLoginWindow(this, loginAction, loginCancell);
                return false;
            }
        }

        void loginCancell()
        {

        }

        void loginAction(ZALDANOUserEntity entity)
        {

        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Setting the flag first makes late serial replies return at once. The request and
            // response pairs closed below are the ones DownFileData fills by ref.
            isUnloaded = true;
            if (response != null) response.Close();
            if (request != null) request.Abort();
            if (programmingResponse != null) programmingResponse.Close();
            if (programmingRequest != null) programmingRequest.Abort();
        }

        private void starUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Resets the file index so a new run starts from the first entry of the list
            // authorCheck builds.
            curentIndex = 0;
            isCheck = false;
            if (!login()) return;
            if (!serialManager.isDevConnect())
            {
                MessageDialogManager.Instance.ShowDialogSingle(langString.connetObd);
                showText(langString.connetObd);
                return;
            }
            serialManager.SendObdData(new byte[] { 0x50, 0x02, 0x00, 0x01 });//查询固件和FPGA版本
        }
        #endregion

        #region 函数操作

        /// <summary>
        /// 判断是否需要升级
        /// </summary>
        void isToUp()
        {
            // A device version below minVersion stops the sequence here; nothing is written.
            if (devVersion < minVersion)
            {
                MessageDialogManager.Instance.ShowDialogSingle(langString.upgradeLastVersion);
                showText(langString.upgradeLastVersion);
                return;
            }
            showText(langString.loadingData);
            //开始更新镜像
            serialManager.SendObdData(new byte[] { 0x20, 0x00, 0x00 });//下载镜像
        }

        /// <summary>
        /// 写入一块数据
        /// </summary>
        /// <param name="blockIndex"></param>
        /// <param name="blockLength"></param>
        /// <param name="data"></param>
        void sendHCS32Data(int blockIndex, int blockLength, byte[] data)
        {
            // The block address is the start address plus the block offset. For example, block 3
            // of 512 bytes lands 1536 bytes after the address held in fAddr.
            int address = (int)DataConversionUtils.GetHexadecimalValue(fAddr);
            address = address + blockIndex * blockLength;
            List<byte> sendList = new List<byte>();
            sendList.AddRange(new byte[] { 0x10, 0x0b, 0x00 });
            sendList.AddRange(DataConversionUtils.strToHexByte(address.ToString("X8")));
            sendList.AddRange(DataConversionUtils.strToHexByte(blockLength.ToString("X8")));
            sendList.AddRange(data);
            serialManager.SendObdData(sendList.ToArray());
            // Hands the block index to probar through SendDataThread to update progress.
            new SendDataThread(blockIndex, probar).Run();
        }

        public void showText(string str)
        {
            // Uses Invoke because callers include the serial callback and worker threads, and only
            // the UI thread may set the text.
            Dispatcher.Invoke(new Action(delegate { operation_tb.Text = str; }));
        }

        /// <summary>
        /// Receives the block index as a boxed int. It redraws only on every sixteenth call (the
        /// counter passes 15 and resets) to limit dispatcher traffic. The percentage is value
        /// divided by probarMaximum.
        /// </summary>
        public void probar(object obj)
        {
            if (obj == null)
            {
                return;
            }
            int value = (int)obj;
            probarCount++;
            if (probarCount > 15)
            {
                probarCount = 0;
                Dispatcher.BeginInvoke(new Action(delegate { updateProgressBar.Value = value; operation_tb.Text = langString.writingData + ">>>" + (updateProgressBar.Value / probarMaximum * 100).ToString("F2") + "%"; }));
            }
        }
        #endregion

        private void BTN_CHECK_Click(object sender, RoutedEventArgs e)
        {
            // Sets the report-only mode. Unlike starUpdate_Click, this path does not reset
            // curentIndex or test the device connection before sending.
            isCheck = true;
            if (!login()) return;
            serialManager.SendObdData(new byte[] { 0x50, 0x02, 0x00, 0x01 });//查询固件和FPGA版本
        }


        #region 授权激活操作
        /// <summary>
        /// 授权请求获取数据
        /// </summary>
        void authorCheck(object objd)
        {
            if (objd == null) return;
            ObdEvnodor32AuthorEntity en = (ObdEvnodor32AuthorEntity)objd;
            try
            {
                string result = "";
                ZALDANONetWorkManager.UpdateStatus getNetResult = new ZALDANONetWorkManager().httpPostForApi(authorUrl, ZALDANOJsonManager.SwitchToJSON(en), ref result);
                if (getNetResult == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    ObdEvnodor32AuthorEntity obdEntity = new ObdEvnodor32AuthorEntity();
                    obdEntity = (ObdEvnodor32AuthorEntity)ZALDANOJsonManager.ParseJSON(result, obdEntity);
                    // 800, 801 and 803 only show a message. 802 carries the licence and update
                    // list. Any other code shows its number.
                    if (obdEntity != null && obdEntity.error_code == 800)//已申请
                    {
                        MessageDialogManager.Instance.ShowDialogSingle(langString.haveApply);
                    }
                    else if (obdEntity != null && obdEntity.error_code == 801)
                    {
                        MessageDialogManager.Instance.ShowDialogSingle(langString.evnodor32IdError);
                    }
                    else if (obdEntity != null && obdEntity.error_code == 802)
                    {
                        if (isCheck)
                        {
                            MessageDialogManager.Instance.ShowDialogSingle(langString.canAuhor);
                        }
                        else
                        {
                            licence = DataConversionUtils.strToHexByte(obdEntity.contentData.licence);
                            updateFileList.Clear();
                            CALSATIX.UpdateEntity aa = new CALSATIX.UpdateEntity();
                            aa = (CALSATIX.UpdateEntity)ZALDANOJsonManager.ParseJSON(obdEntity.contentData.upDataFiles, aa);
                            foreach (var item in aa.contentData.contentData)
                            {
                                // A local counter, separate from the block index field, that marks
                                // the last URL of each item.
                                int index = 0;
                                foreach (var b in item.fileUrls)
                                {
                                    CALSATIX.UpdateContent content = new CALSATIX.UpdateContent();
                                    content.version = item.version;
                                    content.isReboot = item.isReboot;
                                    content.type = item.type;
                                    content.sort = item.sort;
                                    index++;
                                    content.upDateEntity = b;
                                    // Example: an item with three fileUrls adds three entries that
                                    // share its version, type and sort, and only the third has
                                    // isWriteVersion set.
                                    if (index == item.fileUrls.Count)
                                    {
                                        content.isWriteVersion = true;
                                    }
                                    updateFileList.Add(content);
                                }
                            }
                            if (updateFileList.Count > 0)
                            {
                                showText(langString.fielPreparation);
                                startDownloadFile();//开始下载文件
                            }
                            else
                            {
                                // With no update files, the sequence goes straight to the
                                // programming-file stage on a new thread.
                                new Thread(startDownloadProgrammingFile).Start();
                            }
                        }
                    }
                    else if (obdEntity != null && obdEntity.error_code == 803)
                    {
                        MessageDialogManager.Instance.ShowDialogSingle(langString.UnAuthorHint);
                    }
                    else
                    {
                        MessageDialogManager.Instance.ShowDialogSingle(langString.UnknownError + obdEntity.error_code);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// 下载FPGA镜像文件
        /// </summary>
        void startDownloadProgrammingFile()
        {
            string result = "";
            showText(langString.fileDown);
            // Requests the file list with fileType "FPGA". The first file is downloaded here, and
            // each completion starts the next through ProgrammingFileDownCompeleted.
            ZALDANONetWorkManager.UpdateStatus getNetResult = new ZALDANONetWorkManager().httpPostForApi(filesUrl, "{\"fileType\": \"FPGA\"}", ref result);
            if (getNetResult == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
            {
                ObdFemRepairFileEntity obdEntity = new ObdFemRepairFileEntity();
                obdEntity = ZALDANOJsonManager.ParseJSON(result, obdEntity);
                if (obdEntity != null && obdEntity.contentData != null && obdEntity.contentData.fileEntityList != null)
                {
                    baseUrl = obdEntity.contentData.baseUrl;
                    if (obdEntity.contentData.fileEntityList.Count > 0)
                    {
                        downIndex = 0;
                        mRepairFileEntityList = obdEntity.contentData.fileEntityList;
                        showText(langString.fileDown + (downIndex + 1) + @"/" + mRepairFileEntityList.Count);
                        ZALDANONetWorkManager.DownFileData(obdEntity.contentData.baseUrl + mRepairFileEntityList[0].fileName, DownloadChange, ProgrammingFileDownCompeleted, DownloadEx, ref programmingRequest, ref programmingResponse);

                    }
                }
                else if (obdEntity != null)
                {
                    // Only codes 110 and 500 are shown; other failures end the stage without a
                    // message.
                    if (obdEntity.error_code == 110 || obdEntity.error_code == 500)
                        MessageBox.Show(@"error:" + obdEntity.error_code);
                }
            }
        }

        /// <summary>
        /// Saves each downloaded file under fileBasePath by its server file name, then starts the
        /// next one. After the last file it writes the licence and sets curentAction so the 0x05
        /// reply leads to the reboot command.
        /// </summary>
        private void ProgrammingFileDownCompeleted(object sender, EventArgs e)
        {
            if (sender == null)
            {
                showText(langString.fieldError);
                return;
            }
            HTTPDownloadEntity entity = (HTTPDownloadEntity)sender;
            string savePath = Path.Combine(fileBasePath, mRepairFileEntityList[downIndex].fileName);
            // A file name containing elements such as ".." that resolves outside fileBasePath is
            // refused, and the chain stops.
            if (!isUnderBasePath(savePath))
            {
                showText(langString.fieldError);
                return;
            }
            // If the file cannot be written, downIndex does not advance and no further download is
            // started.
            if (FileWriteManager.GreatNewFile(entity?.fileData, savePath))
            {
                downIndex++;
                if (downIndex >= mRepairFileEntityList.Count)
                {
                    showText(langString.authoring);
                    curentAction = actionStep.actionStep_WriteLicence;
                    List<byte> licence = new List<byte>();
                    licence.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                    licence.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x0C });
                    licence.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x10 });
                    licence.AddRange(this.licence);
                    serialManager.SendObdData(licence.ToArray());
                    return;
                }
                if (mRepairFileEntityList[downIndex] != null)
                {
                    showText(langString.fileDown + (downIndex + 1) + @"/" + mRepairFileEntityList.Count);
                    ZALDANONetWorkManager.DownFileData(baseUrl + mRepairFileEntityList[downIndex].fileName, DownloadChange, ProgrammingFileDownCompeleted, DownloadEx, ref programmingRequest, ref programmingResponse);

                }
            }
        }

        /// <summary>
        /// 升级CIU和升级文件文件
        /// </summary>
        void startDownloadFile()
        {
            // Reads the current entry's start address into fAddr before downloading, so blocks of
            // this file are addressed from it.
            showText(langString.fileDown);
            try
            {
                fAddr = DataConversionUtils.strToHexByte(updateFileList[curentIndex]?.upDateEntity?.startAddress);
                ZALDANONetWorkManager.DownFileData(updateFileList[curentIndex].upDateEntity.url, DownloadChange, DownCompeleted, DownloadEx, ref request, ref response);
                // Incremented only after the download starts. If an exception occurs, for example
                // a missing entry, the index stays and the error text is shown instead.
                curentIndex++;
            }
            catch (Exception e)
            {
                showText(langString.dataError + e);
            }
        }

        private void DownloadEx(object sender, EventArgs e)
        {
            showText(langString.fieldError);
        }

        /// <summary>
        /// Both paths are made absolute, and the candidate must begin with the base path, ignoring
        /// case. Any exception from resolving a path counts as outside.
        /// </summary>
        private bool isUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(fileBasePath);
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void DownCompeleted(object sender, EventArgs e)
        {
            if (sender == null)
            {
                showText(langString.fieldError);
                return;
            }
            HTTPDownloadEntity entity = (HTTPDownloadEntity)sender;
            if (entity.fileData != null)
            {
                int length = entity.fileData.Length;
                // Computed from the unpadded length. Example: 1300 bytes give 2, while padding
                // adds 236 zero bytes to make 1536 bytes, or 3 blocks.
                probarMaximum = length / 512;
                Dispatcher.Invoke(new Action(delegate { updateProgressBar.Maximum = probarMaximum; }));
                if ((length % 512) != 0)
                {
                    List<byte> wArray = new List<byte>();
                    wArray.AddRange(entity.fileData);
                    wArray.AddRange(new byte[512 - (wArray.Count % 512)]);
                    fileData = wArray.ToArray();
                }
                else
                {
                    fileData = entity.fileData;
                }
                fCrc = UsbHid.UsbCommandData.CRC16_calc(fileData);
                index = 0;
                resendNum = 0;
                sendHCS32Data(index, 512, fileData.Skip(index).Take(512).ToArray());
            }
        }


        int probarCount = 0;
        /// <summary>
        /// Redraws the download progress on every sixteenth event, using the entity's total and
        /// current byte counts. Errors while setting the bar are ignored.
        /// </summary>
        private void DownloadChange(object sender, EventArgs e)
        {
            if (sender != null)
            {
                HTTPDownloadEntity dEntity = (HTTPDownloadEntity)sender;
                proNum++;
                if (proNum > 15)
                {
                    proNum = 0;
                    Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            updateProgressBar.Minimum = 0;
                            updateProgressBar.Maximum = dEntity.totalBytes;
                            updateProgressBar.Value = dEntity.curentBytes;
                        }
                        catch { }
                    }));
                }
            }
            else
            {
                showText(langString.fieldError);
            }
        }


        #endregion
        /// <summary>
        /// Throttle counter for DownloadChange, kept separate from probarCount, which throttles
        /// block-write progress.
        /// </summary>
        int proNum = 0;

        /// <summary>
        /// Set before each 0x50 0x03 0x00 0x05 write, so the reply handler knows which write it
        /// answers.
        /// </summary>
        enum actionStep
        {
            actionStep_NONO = 0,
            actionStep_WriteLicence = 1,
            actionStep_WriteActivityFlag = 2,
        }
    }
}
