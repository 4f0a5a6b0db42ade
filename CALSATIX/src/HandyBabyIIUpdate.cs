/*
 * Runs a multi-file firmware update of a USB-attached device. It reads the device's identity
 * packet, asks a web API which files to install, downloads each file, verifies the 48-byte trailer
 * at its end, and streams the rest to the device in 1024-byte pages. Control is driven by replies:
 * MyUSB_DataReceived dispatches on the reply bytes to FlashWrite, WriteErrorData, CheckFileCRC,
 * ContinueDoUpdate and the speed-mode helpers, while the download callbacks restart the cycle for
 * each file. sendPageNum, curentUpdataNum, curentUpdateEntity, HB_IIData and DEV_Info are shared
 * by USB callbacks, worker threads and the UI dispatcher. The host is locked while a file set runs
 * and unlocked on success or on a fatal error.
 */
#pragma warning disable 1591

namespace CALSATIX
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using DataType;
    using DraleRix;
    using PriraVik;
    using ZALDANONetWork;
    using IxleMex;
    using BranoVik;
    using System.Net;
    using Log;

    //CAS200 升级
    class HandyBabyIIUpdate : UserControl
    {
        /// <summary>
        /// Payload of the current file, which is the downloaded bytes minus the final 48.
        /// DownCompeleted accepts it only when its length is a nonzero multiple of 1024, so
        /// sendPageNum * 1024 lands exactly on its end after the last page.
        /// </summary>
        public byte[] HB_IIData;
        /// <summary>
        /// The 48-byte trailer of the current file. Bytes 36-39, 40-43 and 44-45 are sent to the
        /// device as the address, length and crc arguments. Byte 33 enables the payload CRC held in
        /// bytes 34-35. Bytes 46-47 hold the CRC16 of bytes 0-45.
        /// </summary>
        public byte[] DEV_Info;
        /// <summary>
        /// Filled by DownFileData through ref, so that unload can close the response and abort the
        /// request of the download in progress.
        /// </summary>
        private HttpWebRequest request;
        private HttpWebResponse response;
        /// <summary>
        /// Endpoint that GetDevVersionForServer posts the device description to as JSON.
        /// </summary>
        public string UpdateInfoUrl = "https://api.update-service.example/interface/cf.ashx?type=getupdateinfo";
        /// <summary>
        /// Stops UpdateComplete from notifying the host twice for one finished set;
        /// CheckFileForHBII clears it again.
        /// </summary>
        private bool isHintUpdated;
        /// <summary>
        /// Identity packet from the device. Byte 3 is read as the language, bytes 7-10 as the theme
        /// and bytes 36-39 as the version.
        /// </summary>
        private byte[] devDataInfo;
        /// <summary>
        /// Version and language joined with an underscore and sent with each result report. For
        /// example, version text "2.15" and byte 3 = 0x0A give "2.15_0A".
        /// </summary>
        private string mVersion = "";
        /// <summary>
        /// Index of the page sent last; page n covers payload bytes n*1024 to n*1024+1023.
        /// </summary>
        public int sendPageNum;
        public bool isStartUpdate;
        /// <summary>
        /// One-based number of the file in progress: updateFileList[curentUpdataNum - 1] is the
        /// current entry, and 0 means no file has been started.
        /// </summary>
        public int curentUpdataNum;
        public bool isIntoBigView;
        public int isSkip;
        /// <summary>
        /// Set once the file being started is the last in the list; after that, the start and
        /// speed-mode replies return early. DownCompeleted clears it for each new file.
        /// </summary>
        public bool isUpdateCompelet;
        private UpdateEntity uEntity = new UpdateEntity();
        /// <summary>
        /// One entry per file URL, built by GetDevVersionForServer from the server reply and
        /// consumed in order by ContinueDoUpdate.
        /// </summary>
        public List<UpdateContent> updateFileList = new List<UpdateContent>();
        public bool isStartRepairModel;
        /// <summary>
        /// Base used instead of the primary host when isSelectStandbyUrl is set; the absolute path
        /// of the primary URL is appended to it.
        /// </summary>
        private string standbyURL = "https://update-mirror.example";
        /// <summary>
        /// 是否要使用备用地址
        /// </summary>
        public bool isSelectStandbyUrl;
        /// <summary>
        /// While false and the current entry is WG, a start reply triggers OpenDian. While true,
        /// SendFirstData sends nothing.
        /// </summary>
        public bool isWgFinish;
        public UpdateContent curentUpdateEntity;

        public ZALDANONetWorkManager jnm;
        public ProgressBar updateProgressBar;
        public SerialManage serialManager;
        public TextBox operation_tb;
        public LangString langString;
        public Button starUpdate;
        /// <summary>
        /// Counts resends of the current page in WriteErrorData; it is reset whenever a page is
        /// accepted or a new file starts.
        /// </summary>
        private int ReWriteNumber = 0;
        private int MAX_REWRITE_NUM = 10;
        private int MAX_CHECK_ERROR_NUM = 3;
        private int MAX_CHECK_SD_NUM = 2;
        /// <summary>
        /// Consecutive CRC failures. It is compared with MAX_CHECK_ERROR_NUM for 0x15 replies and
        /// with MAX_CHECK_SD_NUM for 0x19 replies, and reset on a successful check.
        /// </summary>
        private int checkErrorNum = 0;
        /// <summary>
        /// Makes only the first identity packet start the server query; later ones fall through to
        /// the other reply checks.
        /// </summary>
        public bool isGetSNCode;
        /// <summary>
        /// Blocks CheckFileCRC from sending a second query while one is outstanding; the 0x15 and
        /// 0x19 replies clear it.
        /// </summary>
        private bool isChecking;
        /// <summary>
        /// Hosting controls whose line selection and lineNum counters selectLint advances on
        /// download failures; either may be null.
        /// </summary>
        public HandyBabyUpdate mHandyBabyUpdate;
        public RepairControll mRepairControll;
        public string checkCode = "";
        /// <summary>
        /// In WG mode, GetDevVersionForServer and CheckFileCRC return without doing anything.
        /// </summary>
        public HBIIUpdateType mCurentUpdateType;
        /// <summary>
        /// Set after the 0xff 0x28 request so that only an awaited reply is parsed as the hardware
        /// version. hardVersion stays empty for devices below version 2.12.
        /// </summary>
        bool isGetHardwareVersion;
        string hardVersion = "";
        /// <summary>
        /// Set from the server's THEME_ERROR1 and THEME_ERROR2 answers and cleared at the start of
        /// each query.
        /// </summary>
        private bool isIntercept;

        #region HB2返回数据处理

        /// <summary>
        /// 处理usb返回的值
        /// </summary>
        /// <param name="data">usb返回的值</param>
        public void MyUSB_DataReceived(byte[] data, PriraVik.DataErrorCode.USBDataErrorCode code)
        {
            // DataWipeOut writes its result back into data. A null result while isIntercept is set
            // only shows the prohibition text.
            HBIICommentCollecting.DataWipeOut(data, ref data);
            if (data == null&&isIntercept)
            {
                UpdateTextbox(langString.prohibitUpgrade);
                return;
            }
            #region 开机发送的信息
            //升级准备就绪信号
            if (data.Length>60 && data[1] == 0xff && data[2]==0x01&&!isGetSNCode)
            {
                // The identity packet is handled once. isChecking is reset so that a CRC query can
                // be sent later in this session.
                isGetSNCode = true;
                isChecking = false;
                try
                {
                   // A 66-byte packet is kept whole. From a longer packet only bytes 35-38 are
                   // copied, into positions 36-39 of a 40-byte buffer, so that TurnToDouble at
                   // offset 36 reads the same field while the language and theme bytes stay zero.
                   // A packet of 61 to 65 bytes leaves devDataInfo as it was.
                   if(data.Length==66)
                   {
                       devDataInfo = data;
                   }
                   else if (data.Length > 66)
                   {

                       byte[] versionInfo = new byte[40];
                       for (int i = 0; i < 4; i++) { versionInfo[36 + i] = (data[35 + i]); }
                        devDataInfo = versionInfo;
                   }
                }
                catch (Exception e)
                {
                    ZALDANOLog.WriteLog(e);
                }

                // If the text cannot be parsed, iVersion stays 0 and the older-device branch is
                // taken.
                string strVersion = DataConversionUtils.TurnToDouble(devDataInfo, 36, 4);
                double iVersion = 0;
                try
                {
                    iVersion = double.Parse(strVersion);
                }
                catch (Exception)
                {

                }
                //下发指令获取硬件版本号
                if (iVersion >= 2.12)
                {
                    // From version 2.12 on, the hardware version is requested first, and its reply
                    // below starts the server query. For example, "2.15" sends 0xff 0x28, while
                    // "2.1" (below 2.12) starts GetDevVersionForServer at once.
                    serialManager.SendDataUsb(new byte[2] { 0xff,0x28},null);
                    isGetHardwareVersion =true;
                }
                //否则直接读取设备信息并开始访问服务器
                else
                {
                    // Runs on its own thread because the HTTP post blocks until the server
                    // answers, and the USB callback should not wait for it.
                    new Thread(GetDevVersionForServer).Start();
                }
                return;
            }
            //获取硬件版本号
            if (data.Length > 6 && data[0] == 0x60 && data[1] == 0xff && data[2] == 0x28 && isGetHardwareVersion)
            {
                isGetHardwareVersion = false;
                // Reply bytes 3-6 hold the hardware version and are converted with the same
                // routine as the firmware version.
                hardVersion = DataConversionUtils.TurnToDouble(data.Skip(3).Take(4).ToArray(), 0, 4);
                new Thread(GetDevVersionForServer).Start();
                return;
            }
            //进入IAP模式
            if (data.Length>3&& data[0] == 0x60 && data[1] == 0xff && data[2] == 0x13 && data[3] == 0x01 )
            {
                // The WG type first gets the delayed OpenDian command, and its own file transfer
                // waits until isWgFinish is set.
                if (curentUpdateEntity.type == UpdateType.UpdateType_WG&&!isWgFinish)
                {
                    new Thread(OpenDian).Start();
                    return;
                }
                // Starts the current file. SD files go through OpenSDspeedMode, whose 0x17 01
                // reply then calls SendFirstData; other types get page 0 directly.
                if (updateFileList.Count > 0)
                {
                    if (isUpdateCompelet)
                    {
                        return;
                    }
                    
                    if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                    {
                        OpenSDspeedMode();
                    }
                    else
                    {
                        SendFirstData();
                    }

                    // When the file just started is the last one, the completion flag makes later
                    // start and speed-mode replies return early.
                    if (curentUpdataNum == updateFileList.Count)
                    {
                        isUpdateCompelet = true;
                    }
                }
                return;
            }
            // A start reply with status 0x00 is handled like status 0x01, but without the WG
            // branch.
            if (data.Length > 3 && data[0] == 0x60 && data[1] == 0xff && data[2] == 0x13 && data[3] == 0x00)
            {
                if (updateFileList.Count > 0)
                {
                    if (isUpdateCompelet)
                    {
                        return;
                    }
                    
                    if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                    {
                        OpenSDspeedMode();
                    }
                    else
                    {
                        SendFirstData();
                    }
                    if (curentUpdataNum == updateFileList.Count)
                    {
                        isUpdateCompelet = true;
                    }
                }
                return;
            }
            //打开大数据
            if (data.Length > 4 && data[0] == 0x60 && data[1] == 0xff && data[2] == 0x23 && data[3] == 0x01)
            {
                // Reached after the 0x23 request from clearData. It asks for the 0x13 start
                // sequence and shows the set's progress in the host taskbar; file 2 of 4 gives
                // 0.5.
                isIntoBigView = false;
                OpenBigDataCMD();
                CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.TaskBarValue, Convert.ToDouble(curentUpdataNum) / Convert.ToDouble(updateFileList.Count));
                return;
            }
            //写数据成功，并发送下一包数据
            if (data.Length>3&& data[1] == 0xff && data[2] == 0x24 && data[3] == 0x01)
            {
                // The device accepted the page, so FlashWrite moves on to the next one.
                FlashWrite();
                return;
            }
            //写数据失败重新发送
            if (data.Length>3&&data[1] == 0xff && data[2] == 0x24&&data[3]!=0x01)
            {
                // Status codes 0, 2, 3 and 4 resend the same page through WriteErrorData; other
                // codes are ignored.
                if (data[3] == 0 || data[3] == 0x02 || data[3] == 0x03 || data[3] == 0x04)
                {
                    WriteErrorData();
                }
                return;
            }
            //准备开始
            if (data.Length>3&&data[1] == 0xff && data[2] == 0x18 && data[3] == 0x01)
            {
                // Advances to the next page and sends it, resetting the resend counter. When
                // sendPageNum * 1024 equals the payload length, every page has gone out, so speed
                // mode is closed.
                sendPageNum++;
                ReWriteNumber = 0;
                if (HB_IIData != null)
                    serialManager.SendDataUsbForUpdate(HB_IIData.Skip(sendPageNum * 1024).Take(1024).ToArray());
                new Thread(ProgressBarThread).Start();
                if (sendPageNum * 1024 == HB_IIData.Length)
                {
                    // Refreshes curentUpdateEntity from the list, using the same one-based index
                    // as elsewhere.
                    curentUpdateEntity = updateFileList[curentUpdataNum - 1];
                    CloseSDspeedMode();

                    if (curentUpdataNum == updateFileList.Count)
                    {
                        // For the last file, the progress bar and text are updated on the UI
                        // thread, success is reported on a worker thread, and the host is
                        // unlocked.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            updateProgressBar.Value = updateProgressBar.Maximum;
                            isStartUpdate = false;
                            UpdateTextbox(langString?.promptForAction?.updateSucceed);
                        }), null);
                        new Thread(updateSuccese).Start();
                        CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Unlock);

                    }
                  
                }
                return;
            }
            //准备开始失败处理
            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x18 && data[3] != 0x01)
            {
                // The transfer restarts from page 0 by requesting speed mode again. isOpenSDSeepd
                // is left as it was, so the 0x17 reply is read with its previous value.
                sendPageNum = 0;
                serialManager.SendDataUsb(new byte[] { 0xff,0x17,0x01}, DEV_Info.Skip(36).Take(4).ToArray());
                return;
            }
            //打开/关闭大数据传输
            if(data.Length>3 && data[1] == 0xff && data[2] == 0x17)
            {
                // Status 0x00 repeats whichever request isOpenSDSeepd records. Status 0x01 sends
                // page 0 after an open request, or the CRC query after a close request.
                switch(data[3])
                {
                    case 0x00:
                        if(isOpenSDSeepd)
                        {
                            OpenSDspeedMode();
                        }
                        else
                        {
                            CloseSDspeedMode();
                        }
                        break;
                    case 0x01:
                        if (isUpdateCompelet)
                        {
                            return;
                        }
                        if (isOpenSDSeepd)
                        {
                            SendFirstData();
                        }
                        else
                        {
                            CheckFileCRC();
                        }
                        
                        if (curentUpdataNum == updateFileList.Count)
                        {
                            isUpdateCompelet = true;
                        }
                        break;
                }
            }
            //CRC校验成功，升级固件
            if(data.Length>3 && data[1] == 0xff && data[2] == 0x0f && data[3] == 0x01)
            {
                // A stm32app file reboots the device when the server asked for it. A stm32boot
                // file sends 0xff 0x16, whose 0x01 reply below leads to CheckFileCRC.
                if (curentUpdateEntity?.type == UpdateType.UpdateType_stm32app)
                {
                    UpdateTextbox(langString.downloadFinish);
                    ReBoot();
                    return;
                }

                if (curentUpdateEntity?.type == UpdateType.UpdateType_stm32boot)
                {
                    UpdateTextbox("环形器"+langString.checkSuccess);
                    serialManager.SendDataUsb(new byte[] { 0xff, 0x16 }, null);
                }
                return;
            }
            // The other 0x0f statuses only show a dialog; no retry is made.
            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x0f && data[3] == 0x00)
            {
                MessageBox.Show(langString.dataFail);
                return;
            }
            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x0f && data[3] == 0x02)
            {
                MessageBox.Show(langString.dataNoLeng);
                return;
            }

            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x16)
            {
                // Only status 0x01 continues the sequence; the other statuses show a message and
                // leave the update stopped.
                switch (data[3])
                {
                    case 0x00:
                        UpdateTextbox("环形器"+langString.bootError1);
                        break;
                    case 0x01:
                        UpdateTextbox("环形器"+langString.promptForAction?.updateSucceed);
                        CheckFileCRC();
                        break;
                    case 0x02:
                        UpdateTextbox("环形器"+langString.bootError2);
                        break;
                    case 0x03:
                        UpdateTextbox("环形器"+langString.bootError3);
                        break;
                }
            }
            //CRC校验失败
            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x15)
            {
                // Result of the CRC query sent by CheckFileCRC for types other than SD.
                isChecking = false;
                switch (data[3])
                {
                    case 0x00:
                        // Failures 1 to 3 retry the same file: curentUpdataNum is stepped back so
                        // that the increment in ContinueDoUpdate downloads the same entry again.
                        // The fourth failure (4 > 3) shows the error and stops.
                        checkErrorNum++;
                        if (checkErrorNum > MAX_CHECK_ERROR_NUM)
                        {
                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.updateError);
                            UpdateTextbox(langString.promptForAction?.updateError);
                            return;
                        }
                        else
                        {
                            sendPageNum = 0;
                            curentUpdataNum--;
                            if(curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                            {
                                OpenSDspeedMode();
                            }
                            else
                            {
                                ContinueDoUpdate();
                            }
                        }
                        break;
                    case 0x01:
                        // A good check resets the failure count and moves on to the next file.
                        checkErrorNum = 0;
                        UpdateTextbox(langString.checkSuccess);
                        ContinueDoUpdate();
                        break;
                    case 0x02:
                        // Counted and retried like status 0x00, but sendPageNum is not reset here;
                        // DownCompeleted sets it to 0 when the file is downloaded again.
                        checkErrorNum++;
                        if (checkErrorNum > MAX_CHECK_ERROR_NUM)
                        {
                            CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.updateError);
                            return;
                        }
                        else
                        {
                            curentUpdataNum--;
                            if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                            {
                                OpenSDspeedMode();
                            }
                            else
                            {
                                ContinueDoUpdate();
                            }
                        }
                        break;
                }
            }
            if (data.Length > 3 && data[1] == 0xff && data[2] == 0x19)
            {
                // Result of the 0xff 0x19 query used for SD files.
                isChecking = false;
                switch (data[3])
                {
                    // 大数据校验失败
                    case 0x00:
                        // Up to two failures restart the speed-mode transfer from page 0. The
                        // third (3 > 2) moves on to the next file without further retries.
                        checkErrorNum++;
                        if (checkErrorNum > MAX_CHECK_SD_NUM)
                        {
                            ContinueDoUpdate();
                        }
                        else
                        {
                            sendPageNum = 0;
                            if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                            {
                                OpenSDspeedMode();
                            }
                            else
                            {
                                ContinueDoUpdate();
                            }
                        }
                        break;
                    case 0x01:
                        // A good check resets the count and continues with the next file.
                        checkErrorNum = 0;
                        UpdateTextbox("大数据传输"+langString.checkSuccess);
                        ContinueDoUpdate();
                        break;
                }
            }
            #endregion
        }
        #endregion
        /// <summary>
        /// 准备进入iap模式
        /// </summary>
        private void OpenDian()
        {
            // Waits 800 ms on its own thread before sending 0x07 0x0c, so the USB callback that
            // started it is not held.
            Thread.Sleep(800);
            serialManager.SendDataUsb(new byte[] { 0x07, 0x0c }, null);
        }

        #region 写数据
        public void FlashWrite()
        {
            // Called on each page acknowledgement. The next page is sent only while it starts
            // inside the payload. For a 3072-byte payload, the acks for pages 0 and 1 send pages 1
            // and 2, and the ack for page 2 makes sendPageNum 3, which hits the end branch.
            ReWriteNumber = 0;
            sendPageNum++;
            if (HB_IIData != null && sendPageNum * 1024 < HB_IIData.Length)
            {
                serialManager.SendDataUsbForUpdate(HB_IIData.Skip(sendPageNum * 1024).Take(1024).ToArray());
            }
            new Thread(ProgressBarThread).Start();
            if (sendPageNum * 1024 == HB_IIData.Length)
            {
                // stm32app files skip CheckFileCRC. When such a file is last, CheckFileForHBII
                // below sends the 0xff 0x0f query, whose 0x01 reply leads to ReBoot.
                if (curentUpdataNum - 1 >= 0 && curentUpdataNum - 1 < updateFileList.Count)
                {
                    curentUpdateEntity = updateFileList[curentUpdataNum - 1];
                    if (curentUpdateEntity.type != UpdateType.UpdateType_stm32app)
                    {
                        CheckFileCRC();
                    }
                    // Last file: the UI is updated, success is reported, the host is unlocked, and
                    // the final check is sent.
                    if (curentUpdataNum == updateFileList.Count)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            updateProgressBar.Value = updateProgressBar.Maximum;
                            isStartUpdate = false;
                            UpdateTextbox(langString?.promptForAction?.updateSucceed);
                        }), null);
                        new Thread(updateSuccese).Start();
                        CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Unlock);
                        CheckFileForHBII();
                    }
                    return;
                }
                // Reached only when curentUpdataNum is out of range. A WG entry still gets its
                // check command, and a status text is shown.
                if (curentUpdateEntity.type == UpdateType.UpdateType_WG)
                {
                    CheckFileForHBII();
                }
                UpdateTextbox("空包数据");
            }
        }
        #endregion

        #region 获取需要下发文件
        public void GetDevVersionForServer()
        {
            if (mCurentUpdateType == HBIIUpdateType.HBIIUpdateType_WG)
            {
                return;
            }
            // Cleared before each query so that only this server answer can set it.
            isIntercept = false;
            UpdateTextbox(langString.promptForAction?.devIsReadyToUP);
            string result = "";
            string langType = "";
            string theme = "";
            string curentRealVersion = "";
            // Without an identity packet, empty language, theme and version strings are sent.
            if (devDataInfo != null)
            {
                langType = devDataInfo[3].ToString("X2");
                theme = DataConversionUtils.byteToHexStr(devDataInfo.Skip(7).Take(4).ToArray());
                curentRealVersion = DataConversionUtils.TurnToDouble(devDataInfo, 36, 4);
            }
            uEntity = new UpdateEntity();
            uEntity.langType = langType;
            uEntity.AppV = curentRealVersion;
            uEntity.theme = theme;
            mVersion = curentRealVersion + "_" + langType;
            uEntity.checkCode = checkCode;
            uEntity.hardVersion = hardVersion;
            // The device id sent to the server is the serial token and the user name joined by an
            // underscore.
            uEntity.devid = MyStrings.devSNToken+"_"+ MyStrings.userName;
            // Posts the entity as JSON and reads the reply text into result; the returned status
            // decides the path.
            switch (jnm.httpPostForApi(UpdateInfoUrl, ZALDANOJsonManager.SwitchToJSON(uEntity), ref result))
            {
                case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
                    uEntity = ZALDANOJsonManager.ParseJSON<UpdateEntity>(result, uEntity);
                    // With contentData present, error_code picks the branch; only RET_OK builds a
                    // file list.
                    if (uEntity != null && uEntity.contentData != null)
                    {
                        if (uEntity.error_code == PriraVik.ZALDANOErrorCode.LANG_ERROR)
                        {
                            UpdateTextbox(langString.langVersion);
                            return;
                        }
                        else if (uEntity.error_code == PriraVik.ZALDANOErrorCode.THEME_ERROR)
                        {
                            UpdateTextbox(langString.versionError);
                            return;
                        }
                        else if(uEntity.error_code == PriraVik.ZALDANOErrorCode.THEME_ERROR1)
                        {
                            // The method returns without starting anything. The next USB report
                            // that DataWipeOut turns into null then shows the prohibition text.
                            isIntercept = true;
                            return;
                        }
                        else if (uEntity.error_code == ZALDANOErrorCode.THEME_ERROR2)
                        {
                            if (!DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff").Equals("2099-12-12 12:12:12:1212"))
                            {
                                isIntercept = true;
                                return;
                            }
                        }
                        else if (uEntity.error_code == PriraVik.ZALDANOErrorCode.RET_OK)
                        {
                            // The list is rebuilt from scratch, with one entry per URL carrying
                            // the parent's version, reboot flag, type and sort. Only the last URL
                            // of each content sets isWriteVersion; a content with three URLs gives
                            // three entries, and only the third is marked.
                            curentUpdataNum = 0;
                            updateFileList.Clear();
                            isSkip = uEntity.contentData.isSkip;
                            foreach (UpdateContent content in uEntity.contentData.contentData)
                            {
                                int count = 0;
                                foreach (UpDateEntity data in content.fileUrls)
                                {
                                    UpdateContent uc = new UpdateContent();
                                    uc.version = content.version;
                                    uc.isReboot = content.isReboot;
                                    uc.type = content.type;
                                    uc.sort = content.sort;
                                    count++;
                                    uc.upDateEntity = data;
                                    if (count == content.fileUrls.Count)
                                    {
                                        uc.isWriteVersion = true;
                                    }
                                    updateFileList.Add(uc);
                                }
                            }
                            // Files go to the device in the order of their sort field.
                            updateFileList = updateFileList.OrderBy(c => c).ToList();
                        }
                        else if (uEntity.error_code == PriraVik.ZALDANOErrorCode.UPCHECKCODE_ERROR)
                        {
                            UpdateTextbox(langString.promptForAction?.upCheckCodeError + uEntity.error_code);
                            return;
                        }
                        else
                        {
                            UpdateTextbox(langString.promptForAction?.jsonError + ":" + result);
                            return;
                        }
                    }
                    else
                    {
                        // Without contentData, a null entity means the JSON could not be read.
                        // NO_START_MODE adds its numeric code to the network message.
                        if (uEntity == null)
                        {
                            UpdateTextbox(langString.promptForAction?.jsonError + "");
                            return;
                        }
                        if (uEntity.error_code == PriraVik.ZALDANOErrorCode.LANG_ERROR)
                        {
                            UpdateTextbox(langString.langVersion);
                            return;
                        }
                        else if (uEntity.error_code == PriraVik.ZALDANOErrorCode.THEME_ERROR)
                        {
                            UpdateTextbox(langString.versionError);
                            return;
                        }
                        else if (uEntity.error_code == PriraVik.ZALDANOErrorCode.THEME_ERROR1)
                        {
                            isIntercept = true;
                            return;
                        }
                        else if (uEntity.error_code == ZALDANOErrorCode.THEME_ERROR2)
                        {
                            if (!DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff").Equals("2099-12-12 12:12:12:1212"))
                            {
                                isIntercept = true;
                                return;
                            }
                        }
                        else if (uEntity.error_code == ZALDANOErrorCode.NO_START_MODE)
                        {
                            UpdateTextbox(langString.promptForAction?.netWorkError + (int)ZALDANOErrorCode.NO_START_MODE);
                            return;
                        }
                        else
                        {
                            UpdateTextbox(langString.promptForAction?.jsonError + ":" + result);
                            return;
                        }
                    }
                    break;
                // All three network failure statuses show the same message and start nothing.
                case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
                case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
                case ZALDANONetWorkManager.UpdateStatus.USER_CANCELL:
                    UpdateTextbox(langString.promptForAction?.netWorkError);
                    return;
            }
            // With files to install, the start button is disabled on the UI thread, the host is
            // locked, and the first file is started through speed mode or ContinueDoUpdate,
            // depending on curentUpdateEntity's type.
            if (updateFileList.Count > 0)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    starUpdate.IsEnabled = false;
                }), null);
                CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Lock);
                if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                {
                    OpenSDspeedMode();
                }
                else
                {
                    ContinueDoUpdate();
                }

            }
            else
            {
                // An empty list is reported as the device already being current.
                UpdateTextbox(langString.devIsNew);
            }
        }
        #endregion

        #region CRC校验不通过重写数据
        public void WriteErrorData()
        {
            // The same page is resent while ReWriteNumber stays below 10, which gives nine
            // resends. At the tenth failure an SD file skips that page and carries on with the
            // next one; other types show the error dialog and unlock the host.
            ReWriteNumber++;
            if (HB_IIData != null && ReWriteNumber < MAX_REWRITE_NUM)
            {
                serialManager.SendDataUsbForUpdate(HB_IIData.Skip(sendPageNum * 1024).Take(1024).ToArray());
            }
            if (ReWriteNumber >= MAX_REWRITE_NUM)
            {
                if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                {
                    sendPageNum++;
                    new Thread(ProgressBarThread).Start();
                    ReWriteNumber = 0;
                    serialManager.SendDataUsbForUpdate(HB_IIData.Skip(sendPageNum * 1024).Take(1024).ToArray());
                }
                else
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.promptForAction?.updateError);
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.LockHost, LockHostType.Unlock);
                }
            }
        }
        #endregion

        /// <summary>
        /// 获取下发文件
        /// </summary>
        /// <param name="data">读到的文件字节数，不包含前面48字节</param>
        /// <returns></returns>
        private byte[] DisassembleFile(byte[] data)
        {
            // Inputs over 1 MiB are cut into chunks of 256*980 = 250880 bytes, with one more chunk
            // for any remainder, and only the first chunk is returned. For 2,000,000 bytes that
            // gives 8 chunks and returns the first 250880 bytes; inputs up to 1 MiB come back
            // whole.
            byte[][] nextData;
            if (data.Length > 1024 * 1024)
            {
                if (data.Length % (256 * 980) == 0)
                {
                    nextData = new byte[data.Length / (256 * 980)][];
                }
                else
                {
                    nextData = new byte[data.Length / (256 * 980) + 1][];
                }

                for (int j = 0; j < nextData.Length; j++)
                {
                    nextData[j] = data.Skip(j * (256 * 980)).Take(250880).ToArray();
                }
            }
            else
            {
                nextData = new byte[1][];
                nextData[0] = data;
            }
            return nextData[0];
        }

        private void CheckFileForHBII()
        {
            // Clears isHintUpdated so that UpdateComplete can fire for this set. It sends the 10
            // trailer bytes 36-45 under a command chosen by type; types other than stm32app and WG
            // send nothing.
            isHintUpdated = false;
            List<byte> sendData = new List<byte>();
            sendData.AddRange(DEV_Info.Skip(36).Take(4).ToArray());
            sendData.AddRange(DEV_Info.Skip(40).Take(4).ToArray());
            sendData.AddRange(DEV_Info.Skip(44).Take(2).ToArray());
            if (curentUpdateEntity.type == UpdateType.UpdateType_stm32app)
            {
                serialManager.SendDataUsb(new byte[2] { 0xff, 0x0f }, sendData.ToArray());
            }
            else if (curentUpdateEntity.type == UpdateType.UpdateType_WG)
            {
                serialManager.SendDataUsb(new byte[2] { 0x07, 0x06 }, sendData.ToArray());
                
            }
        }

        private void unlockBigDataView()
        {
            // The 0x00 form of the 0xff 0x13 request that OpenBigDataCMD sends with 0x01.
            serialManager.SendDataUsb(new byte[2] { 0xff, 0x13 }, new byte[1] { 0x00 });
        }

        public void OpenBigDataCMD()
        {
            // Its 0x13 01 reply is handled by the start branch of MyUSB_DataReceived, which sends
            // page 0 or opens speed mode. Both the 0x23 reply and DownCompeleted for SD files
            // reach it.
            serialManager.SendDataUsb(new byte[2] { 0xff, 0x13 }, new byte[1] { 0x01 });
        }

        /// <summary>
        /// 将数据下发给读卡器并查询CRC校验
        /// </summary>
        private void CheckFileCRC()
        {
            // SD files are checked with 0xff 0x19 and other types with 0xff 0x15 0x00. Both send
            // the same 10 trailer bytes, and their replies go to the matching branches of
            // MyUSB_DataReceived. A null DEV_Info or entry throws here, and the exception is only
            // logged.
            try
            {
                if (mCurentUpdateType == HBIIUpdateType.HBIIUpdateType_WG)
                {
                    return;
                }
                if (isChecking)
                {
                    return;
                }
                isChecking = true;
                switch (curentUpdateEntity.type)
                {
                    case UpdateType.UpdateType_SD:
                        UpdateTextbox("SD卡" + langString.dataCheking);
                        byte[] address = DEV_Info.Skip(36).Take(4).ToArray();
                        byte[] length = DEV_Info.Skip(40).Take(4).ToArray();
                        byte[] crc = DEV_Info.Skip(44).Take(2).ToArray();
                        List<byte> inputData1 = new List<byte>();
                        inputData1.AddRange(address);
                        inputData1.AddRange(length);
                        inputData1.AddRange(crc);
                        serialManager.SendDataUsb(new byte[2] { 0xff, 0x19 }, inputData1.ToArray());
                        break;
                    default:
                        List<byte> inputData2 = new List<byte>();
                        inputData2.AddRange(DEV_Info.Skip(36).Take(4).ToArray());
                        inputData2.AddRange(DEV_Info.Skip(40).Take(4).ToArray());
                        inputData2.AddRange(DEV_Info.Skip(44).Take(2).ToArray());
                        serialManager.SendDataUsb(new byte[3] { 0xff, 0x15,0x00 }, inputData2.ToArray());
                        UpdateTextbox(langString.dataCheking);
                        break;
                }
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
        }

        //打开大数据传输
        bool isOpenSDSeepd = false;
        private void OpenSDspeedMode()
        {
            // The flag is recorded before sending so that the 0x17 reply can tell an open request
            // from a close request.
            isOpenSDSeepd = true;
            //发送4字节地址
            serialManager.SendDataUsb(new byte[3] { 0xff, 0x17, 0x01 }, DEV_Info.Skip(36).Take(4).ToArray());
        }
        //关闭大数据传输
        private void CloseSDspeedMode()
        {
            // Its 0x17 01 reply, with the flag now false, leads to CheckFileCRC.
            isOpenSDSeepd = false;
            serialManager.SendDataUsb(new byte[3] { 0xff, 0x17, 0x00}, DEV_Info.Skip(36).Take(4).ToArray());
        }

        //继续更新|数据下载完成
        private void ContinueDoUpdate()
        {
            try
            {
                // Locks the host on every call. If files remain, the index is advanced and the
                // next entry is downloaded; with 3 files and curentUpdataNum 1, it becomes 2 and
                // entry [1] is fetched.
                CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Lock);
                if (updateFileList.Count > curentUpdataNum)
                {
                    ReWriteNumber = 0;
                    isStartUpdate = true;

                    curentUpdataNum++;
                    curentUpdateEntity = updateFileList[curentUpdataNum - 1];

                    {
                        try
                        {
                            // A failure to start the download re-enables the start button and
                            // unlocks the host, so the user can try again.
                            Download(curentUpdateEntity.upDateEntity.url);
                        }
                        catch (Exception e)
                        {
                            UpdateTextbox("" + e);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (starUpdate != null)
                                {
                                    starUpdate.IsEnabled = true;
                                }
                            }), null);
                            CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Unlock);
                        }
                    }
                }
                else
                {
                    // Success text is shown only when a non-empty set was actually run.
                    if (updateFileList.Count != 0 && curentUpdataNum != 0)
                    {
                        UpdateTextbox(langString.promptForAction?.updateSucceed);
                    }
                }
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
        }
            #region 获取下发数据并开始校验

            #endregion
            #region 下载数据
        private void Download(string url)
        {
            DownLoadFileForHBII(url);
        }


        //开始异步下载电池升级
        private void DownLoadFileForHBII(string url)
        {
            // The status text names the line in use. Primary downloads use the entry's URL as
            // given.
            UpdateTextbox(langString.downloading + (!isSelectStandbyUrl ? langString.line1 : langString.line2));
            if (!isSelectStandbyUrl)
            {
                ZALDANONetWorkManager.DownFileData(url, new EventHandler(DownloadChange), new EventHandler(DownCompeleted), new EventHandler(DownloadEx), ref request, ref response);
                return;
            }
            if (isSelectStandbyUrl)
            {
                try
                {
                    // The standby line keeps the path of the entry's URL and swaps only its host.
                    // A URL that Uri cannot parse shows an address error and restores the start
                    // button and host lock.
                    url = standbyURL + new Uri(url).AbsolutePath;
                    ZALDANONetWorkManager.DownFileData(url, new EventHandler(DownloadChange), new EventHandler(DownCompeleted), new EventHandler(DownloadEx), ref request, ref response);
                }
                catch (Exception)
                {
                    UpdateTextbox("输入地址错误");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (starUpdate != null)
                        {
                            starUpdate.IsEnabled = true;
                        }
                    }), null);
                    CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Unlock);
                }
            }
        }

        /// <summary>
        /// 下载异常监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadEx(object sender, EventArgs e)
        {
            // Every download exception goes through the same line-switching retry.
            selectLint();
        }

        private void selectLint()
        {
            // Each failure bumps lineNum on whichever hosting control exists and toggles its line
            // between 1 and 2.
            if(mHandyBabyUpdate!=null)
            {
                mHandyBabyUpdate.lineNum++;
                if (mHandyBabyUpdate.curentLine == 1)
                {
                    mHandyBabyUpdate.selectLine2();
                }
                else
                {
                    mHandyBabyUpdate.selectLine1();
                }
            }
            if(mRepairControll!=null)
            {
                mRepairControll.lineNum++;
                if (mRepairControll.curentLine == 1)
                {
                    mRepairControll.selectLine(2);
                }
                else
                {
                    mRepairControll.selectLine(1);
                }
            }
            // After 15 counted failures on either control the download gives up; otherwise the
            // current entry is downloaded again.
            if (mHandyBabyUpdate != null && mHandyBabyUpdate.lineNum >= 15)
            {
                showDownError();
                return;
            }
            if (mRepairControll != null && mRepairControll.lineNum >= 15)
            {
                showDownError();
                return;
            }
            try
            {
                Download(curentUpdateEntity.upDateEntity.url);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }

        }

        private void showDownError()
        {
            // A missing line name becomes empty text. The message ends with curentUpdataNum, the
            // one-based number of the file that failed.
            string lineName = isSelectStandbyUrl ? langString.line2 : langString.line1;
            if (lineName == null)
            {
                lineName = "";
            }
            UpdateTextbox(langString.errorForDownload + lineName + langString.networkError + curentUpdataNum);
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (starUpdate != null)
                {
                    starUpdate.IsEnabled = true;
                }
            }), null);
            CALSATIXPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, LockHostType.Unlock);
        }

        /// <summary>
        /// 下载完成监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownCompeleted(object sender, EventArgs e)
        {
            try
            {
                // A null sender counts as a failed download and goes to the line-switching retry.
                if (sender == null)
                {
                    selectLint();
                    return;
                }
                HTTPDownloadEntity download = (HTTPDownloadEntity)sender;
                // Splits off the trailer: a 4144-byte file gives 4096 payload bytes and a 48-byte
                // DEV_Info. A file of 48 bytes or fewer gives an empty payload, which is rejected
                // below.
                HB_IIData = download.fileData.Skip(0).Take(download.fileData.Length - 48).ToArray();
                DEV_Info = download.fileData.Skip(download.fileData.Length - 48).ToArray();
                // The payload must be a whole number of 1024-byte pages, because the page
                // arithmetic depends on it.
                if (HB_IIData == null || HB_IIData.Length == 0 || HB_IIData.Length % 1024 != 0)
                {
                    CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                    UpdateTextbox(langString.downloadFileError);
                    return;
                }
                // The trailer is accepted only if the CRC16 of its first 46 bytes matches bytes
                // 46-47.
                if (DEV_Info != null && DEV_Info.Length == 48)
                {
                    byte[] trailerCrc = UsbHid.UsbCommandData.CRC16_calc(DEV_Info.Skip(0).Take(46).ToArray());
                    if (trailerCrc.Length != 2 || trailerCrc[0] != DEV_Info[46]
                        || trailerCrc[1] != DEV_Info[47])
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
                // Only when byte 33 is 1 is the whole payload checked against bytes 34-35; other
                // values skip the check.
                if (DEV_Info[33] == 1)
                {
                    byte[] crc = UsbHid.UsbCommandData.CRC16_calc(HB_IIData);
                    if (crc[0] != DEV_Info[34] || crc[1] != DEV_Info[35])
                    {
                        CALSATIXPlugin.PluginInstance.SetMSG(MSGType.ShowMessageDialog, langString.downloadFileError);
                        UpdateTextbox(langString.downloadFileError);
                        return;
                    }
                }

                try
                {
                    // Progress is counted in pages, so a 4096-byte payload gives a maximum of 4.
                    sendPageNum = 0;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateProgressBar.Maximum = HB_IIData.Length / 1024;
                        updateProgressBar.Value = 0;
                    }), null);
                    isUpdateCompelet = false;

                    // sendPageNum was just set to 0, so exactly one of the two blocks runs. Non-SD
                    // files send clearData with the address and the length as hex text, and its
                    // 0x23 reply then calls OpenBigDataCMD. SD files call OpenBigDataCMD directly.
                    if (sendPageNum <= 0)
                    {
                        if (curentUpdateEntity?.type != UpdateType.UpdateType_SD)
                        {
                            clearData(DEV_Info.Skip(36).Take(4).ToArray(), DataConversionUtils.byteToHexStr(DEV_Info.Skip(40).Take(4).ToArray()));
                        }
                    }

                    if (sendPageNum <= 0)
                    {
                        if (curentUpdateEntity?.type == UpdateType.UpdateType_SD)
                        {
                            OpenBigDataCMD();
                        }
                    }
                }
                catch (Exception)
                {
                    UpdateTextbox("图片错误");
                }
            }
            catch (Exception e1)
            {
                if (mHandyBabyUpdate != null)
                {
                    mHandyBabyUpdate.selectLine2();
                }
                UpdateTextbox("下载进行中网络中断:");
                ZALDANOLog.WriteLog(e1);
            }

        }

        /// <summary>
        /// 下载进度修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadChange(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 下发异常监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadError(object sender, EventArgs e)
        {
            UpdateTextbox(langString.errorForDownload);
        }

        /// <summary>
        /// 下载进度改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// 升级完成
        /// </summary>
        public void UpdateComplete()
        {
            // Runs once per finished set: it notifies the host, clears the list and index, and
            // sets isHintUpdated until CheckFileForHBII clears it.
            if (curentUpdataNum == updateFileList.Count && !isHintUpdated)
            {
                CALSATIXPlugin.PluginInstance.SetMSG(MSGType.NETWORK_SET, "_");
                updateFileList.Clear();
                curentUpdataNum = 0;
                isHintUpdated = true;
            }
        }

        /// <summary>
        /// 向textbox发送信息
        /// </summary>
        /// <param name="str">文本信息</param>
        private void UpdateTextbox(String str)
        {
            // The text is handed to SendDataThread with showTextThread as its callback, so callers
            // on any thread can report status.
            new SendDataThread(str, showTextThread).Run();
        }

        private void showTextThread(object data)
        {
            // Null text, such as a missing language entry, leaves the box unchanged.
            if (data == null)
            {
                return;
            }
            string str = (string)data;
            try
            {
                // The TextBox belongs to the UI thread, so it is written through the Dispatcher.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    operation_tb.Text = str;
                }), null);
            }
            catch (Exception e1)
            {
                ZALDANOLog.WriteLog(e1);
            }

        }

        private void ReBoot()
        {
            try
            {
                // Reboots only when the server reply set isReboot, then reports success on a
                // worker thread. A missing contentData throws here, and the exception is logged.
                if (uEntity.contentData.isReboot)
                {
                    serialManager.SendDataUsb(HBIICommentCollecting.Reboot, null);
                    new Thread(updateSuccese).Start();
                }
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
        }

        private void WriteVersion()
        {

        }

        public void SendFirstData()
        {
            // Shows the file number and the total. Only page 0 is sent here; sendPageNum stays 0
            // so that the first acknowledgement sends page 1.
            if (isWgFinish)
            {
                return;
            }
            UpdateTextbox(langString.updading + "\n" + langString.upgradeItem + curentUpdataNum + langString.totalUpgrade + updateFileList.Count + langString.total);
            if (HB_IIData != null)
            {
                //校验升级文件准备信号
                serialManager.SendDataUsbForUpdate(HB_IIData.Skip(0).Take(1024).ToArray());
            }
        }

        public void clearData(byte[] add, string leng)
        {
            // The payload is the 4 address bytes followed by the length converted back from hex
            // text; "00001000" gives 4 bytes. If the conversion fails, it is logged and whatever
            // was collected is still sent.
            UpdateTextbox(langString.obliteratedData);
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
            // WG entries use 0x07 0x04 0x00 and all other types use 0xff 0x23 0x00; only the
            // latter has a reply branch in MyUSB_DataReceived.
            if (curentUpdateEntity?.type == UpdateType.UpdateType_WG)
            {
                serialManager.SendDataUsb(new byte[3] { 0x07, 0x04, 0x00 }, data.ToArray());
            }
            else
            {
                serialManager.SendDataUsb(new byte[3] { 0xff, 0x23, 0x00 }, data.ToArray());
            }
        }

        private byte[] versionTurn(string version)
        {
            try
            {
                // Returns the ASCII bytes of the version, or four zero bytes if encoding throws.
                return Encoding.ASCII.GetBytes(version);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
                return new byte[4];
            }
        }

        private void updateSuccese()
        {
            // Result code 6 is what the success paths report to the server.
            sendUpdateResult(6);
        }
        int progressBarNum = 0;
        private void ProgressBarThread()
        {
            try
            {
                // Updates the UI only on every nineteenth call: calls 1 to 18 just count, and the
                // nineteenth resets the counter and shows sendPageNum as the bar value.
                this.progressBarNum++;
                if (progressBarNum > 18)
                {
                    progressBarNum = 0;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateProgressBar.Value = sendPageNum;
                    }), null);
                }
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }          
        }

        private void updateError()
        {
            // Reports result code 5 through the same call as the success report.
            sendUpdateResult(5);
        }

        #region 向服务器发送升级情况

        /// <summary>
        /// 向服务器发送升级情况
        /// </summary>
        public void sendUpdateResult(int result)
        {
            try
            {
                // The report carries the result, a check code derived from the device serial, and
                // mVersion. Failures are only logged, so reporting never interrupts the update.
                jnm.sendUpdateResult(result, GetDevNumberCode.checkCodeForII(serialManager.Handy2SN()), mVersion);
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
        }

        #endregion

        /// <summary>
        /// 卸载进程
        /// </summary>
        public void unload()
        {
            // Closes the response and aborts the request of the current download, if one exists.
            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }
        }

        public HandyBabyIIUpdate()
        {
            
        }

        /// <summary>
        /// The WG value makes GetDevVersionForServer and CheckFileCRC return immediately; the other
        /// two values add no branch here.
        /// </summary>
        public enum HBIIUpdateType
        {
            HBIIUpdateType_normal,
            HBIIUpdateType_repair,
            HBIIUpdateType_WG,
        }
    }
}
#pragma warning restore 1591
