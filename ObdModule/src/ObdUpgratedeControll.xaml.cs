/*
 * A WPF control that runs an OBD firmware upgrade over USB. It asks an HTTP service which files
 * apply to the device's reported version, downloads each one, and streams it to the device in
 * 512-byte blocks. Control is a chain of device replies handled in MyUSB_DataReceived: the start
 * button asks for device info, that reply triggers a version query, the version reply triggers the
 * server lookup in getUpgrateInfo, and each block, CRC-check and finalize reply triggers the next
 * step. Upgrade state lives in fields shared by the USB callback, the download callbacks and
 * worker threads, while UI updates go through the Dispatcher. DevUpdaInfoRefresh reports
 * completion once the finalize reply has set isReBoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DraleRix;
using System.Net;
using BranoVik;
using System.Threading;
using UsbHid;
using DataType;
using PriraVik;
using IxleMex;
using static IxleMex.SerialManage;

namespace ObdModule
{
    /// <summary>
    /// ObdUpgratedeControll.xaml 的交互逻辑
    /// </summary>
    public partial class ObdUpgratedeControll : UserControl
    {
        string upUrl;
        /// <summary>
        /// Number of whole 512-byte blocks in the downloaded file before padding, used as the
        /// progress maximum while writing; a 1300-byte file gives 1300 / 512 = 2.
        /// </summary>
        int probarMaximum;
        /// <summary>
        /// Files to write, in order: data entries, then fpga, then stm32, as filled by
        /// getUpgrateInfo; fileIndex points at the next one to download.
        /// </summary>
        List<ObdFileEntity> upFileList;
        /// <summary>
        /// Current file padded with zeros to a multiple of 512 bytes; block n is bytes n*512
        /// through n*512+511.
        /// </summary>
        byte[] fileData;
        /// <summary>
        /// Entry being written; its startAddress is the base of every block address, and its length
        /// goes into the finalize command after the last file.
        /// </summary>
        ObdFileEntity curentEntity;
        LangString langString;

        public ZALDANONetWorkManager networkManager = new ZALDANONetWorkManager();
        Dictionary<string, string> dic;
        /// <summary>
        /// CRC of the padded fileData, sent with the check command and reused in the finalize
        /// command.
        /// </summary>
        byte[] fCrc;
        SerialManage usbManager;
        /// <summary>
        /// Set on unload; once true, every device reply is ignored.
        /// </summary>
        private bool isUnloaded = false;
        /// <summary>
        /// Set by the start button and cleared by the finalize reply; a version reply leads to the
        /// server lookup only while this is set.
        /// </summary>
        private bool isStartUpgrade = false;
        /// <summary>
        /// Six ASCII characters from the device's version reply, posted to the server as
        /// appVersion.
        /// </summary>
        string version = "";
        /// <summary>
        /// Both are passed by reference to DownFileData on each download.
        /// </summary>
        HttpWebRequest request;
        HttpWebResponse response;
        /// <summary>
        /// Index of the block awaiting acknowledgement; reset to zero for each file in
        /// DownCompeleted.
        /// </summary>
        int dataIndex = 0;
        /// <summary>
        /// Consecutive failed acknowledgements of the current block; cleared on every success.
        /// </summary>
        int resendNum = 0;
        int fileIndex = 0;
        /// <summary>
        /// Set by the finalize reply so the next device status refresh reports the upgrade as
        /// finished; cleared by the start button.
        /// </summary>
        bool isReBoot = false;
        /// <summary>
        /// Six raw bytes from the version reply, echoed back in the post-finalize version command.
        /// </summary>
        byte[] esp32Version;
        /// <summary>
        /// Version code from the server response, sent as ASCII in the post-finalize command.
        /// </summary>
        string stm32Sv = "";
        /// <summary>
        /// Throttle counters: probar and DownloadChange touch the UI only on every 16th call.
        /// </summary>
        int probarCount, proNum = 0;

        public ObdUpgratedeControll()
        {
            upUrl = "https://packages.example/package/getPackageList";
            upFileList = new List<ObdFileEntity>();
            langString = ZALDANOPlugin.langString;
            InitializeComponent();
            // Registers MyUSB_DataReceived for every USB reply, so the upgrade advances from that
            // callback rather than from this thread.
            usbManager = SerialManage.GetSerialManageInstanceUsb(MyUSB_DataReceived);
            usbManager.currentFunctionModule = SerialManage.CurrentFunctionModule.OBDModule;
            //获取OBD列表
            ZALDANOPlugin.PluginInstance.SetMSG(PriraVik.MSGType.ParentInfo, "OPENHSC");
        }

        /// <summary>
        /// Matches each reply on its command bytes at offsets 11 and 12, and ignores replies of 100
        /// bytes or fewer. Where checked, status bytes 14 and 15 both zero mean success. Each
        /// branch sends the next command, so the sequence moves on only as replies arrive; a frame
        /// that matches no branch changes nothing.
        /// </summary>
        private void MyUSB_DataReceived(byte[] data, DataErrorCode.USBDataErrorCode code)
        {
            if (isUnloaded)
            {
                return;
            }
            //OBD设备信息返回
            if (data != null && data.Length > 100 && data[11] == 0x40 && data[12] == 0x04 && data[14] == 0x00 && data[15] == 0x00)
            {
                //设备型号字符串
                GetDevNumberCode.checkCodeForII(data.Skip(16).Take(12).ToArray());
                //获取stm32 版本信息
                usbManager.SendObdData(new byte[] { 0x50, 0x02, 0x00, 0x01 });
                return;
            }
            //返回版本信息
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x02 && data[13] == 0x00 && data[16] == 0x01)
            {
                // Bytes 23-28 are read as the ASCII version, and bytes 17-22 are kept raw. No
                // return follows, but every later branch needs different command bytes or byte 16,
                // so none of them matches this frame.
                version = Encoding.ASCII.GetString(data.Skip(23).Take(6).ToArray());
                esp32Version = data.Skip(17).Take(6).ToArray();
                if (isStartUpgrade)
                {
                    // The non-null argument makes getUpgrateInfo take its versioned branch, unlike
                    // the load-time Thread.Start(), which passes null. Without a start click,
                    // isStartUpgrade is false and this reply only records the versions.
                    new SendDataThread("002-002", getUpgrateInfo).Run();
                }
            }
            //发送数据包返回
            if (data != null && data.Length > 100 && data[11] == 0x10 && data[12] == 0x0B && data[13] == 0x00)
            {
                if (data[14] == 0x00 && data[15] == 0x00)
                {
                    // Block acknowledged: move to the next block and reset the retry count.
                    // Example: a 1536-byte padded file has blocks 0-2; after the ack for block 2,
                    // dataIndex becomes 3, and 3*512 is not below 1536, so writing ends.
                    ++dataIndex;
                    resendNum = 0;
                    //OBD数据包发送成功，发送下一包数据
                    int fLength = 512;
                    if (dataIndex * fLength < fileData.Length)
                    {
                        byte[] dataSend = new byte[fLength];
                        Buffer.BlockCopy(fileData, dataIndex * fLength, dataSend, 0, fLength);
                        sendData(dataIndex, fLength, dataSend);
                        return;
                    }
                    // All blocks are acknowledged; the bar is forced to its maximum because probar
                    // updates it only every 16th block.
                    showText(langString.dataWritefinish);
                    this.Dispatcher.Invoke(() =>
                    {
                        updateProgressBar.Value = probarMaximum;
                    });

                    //计算CRC
                    List<byte> sendCRCList = new List<byte>();
                    // Check command: start address and padded length as eight-digit hex strings
                    // run through strToHexByte, then fCrc. Its reply is handled by the 0x10 0x0D
                    // branch below.
                    sendCRCList.AddRange(new byte[] { 0x10, 0x0D, 0x00 });
                    sendCRCList.AddRange(DataConversionUtils.strToHexByte(curentEntity.startAddress.ToString("X8")));
                    sendCRCList.AddRange(DataConversionUtils.strToHexByte(fileData.Length.ToString("X8")));
                    sendCRCList.AddRange(fCrc);
                    usbManager.SendObdData(sendCRCList.ToArray());
                    showText(langString.checkingData);
                    return;
                }
                else
                {
                    // A non-zero status resends the same block. The 16th consecutive failure
                    // (resendNum 16) shows writeDataError with the block index and stops, so a
                    // block gets at most 15 resends.
                    Log.ZALDANOLog.WriteLog("数据写入失败："+dataIndex);
                    //OBD数据包发送失败，重发该包
                    if (++resendNum > 15)
                    {
                        showText(langString.writeDataError + dataIndex);
                        return;
                    }
                    int fLength = 512;
                    byte[] dataSend = new byte[fLength];
                    Buffer.BlockCopy(fileData, dataIndex * fLength, dataSend, 0, fLength);
                    sendData(dataIndex, fLength, dataSend);
                    return;
                }

            }
            if (data != null && data.Length > 100 && data[11] == 0x10 && data[12] == 0x0D && data[13] == 0x00)
            {
                if (data[14] == 0x00 && data[15] == 0x00)
                {
                    // A passed check either starts the next file, whose completed download resets
                    // dataIndex and restarts writing, or, after the last file, sends the finalize
                    // command.
                    showText(langString.checkSuccess);
                    //OBD数据包发送成功，读取下一文件数据
                    if (fileIndex < upFileList.Count)
                    {
                        startDownloadFile();
                        return;
                    }
                    showText(langString.waiting);
                    //更新FPGA数据
                    List<byte> sendList = new List<byte>();
                    // The finalize command carries the last entry's length field and the CRC of
                    // the last file written, not totals across all files.
                    sendList.AddRange(new byte[] { 0x10, 0x0E, 0x00 });
                    sendList.AddRange(new byte[] { 0x01, 0x00, 0x00, 0x00 });
                    sendList.AddRange(DataConversionUtils.strToHexByte(curentEntity.length.ToString("X8")));
                    sendList.AddRange(fCrc);
                    usbManager.SendObdData(sendList.ToArray());

                    return;
                }
                // A failed check ends the chain; nothing is retried.
                showText(langString.checkError);
                return;
            }
            if (data != null && data.Length > 100 && data[11] == 0x10 && data[12] == 0xE && data[13] == 0x00)
            {
                // Finalize reply, accepted whatever its status bytes: marks the reboot phase and
                // stops later version replies from restarting the lookup.
                isReBoot = true;
                isStartUpgrade = false;
                //重起OBD
                List<byte> rebootList = new List<byte>();
                byte[] stm32VersionData = Encoding.ASCII.GetBytes(stm32Sv);
                // Sends 0x50 0x02 0x00 with sub-byte 0x02, the saved raw version bytes and the
                // server's versionCode as ASCII.
                rebootList.AddRange(new byte[] { 0x50, 0x02, 0x00, 0x02 });
                rebootList.AddRange(esp32Version);
                rebootList.AddRange(stm32VersionData);
                //发送命令
                usbManager.SendObdData(rebootList.ToArray());
            }
            // A reply to that command with zero status and byte 16 equal to 0x02 leads to the
            // final 0x40 0x01 command, which the code's own comment marks as the OBD restart.
            if (data != null && data.Length > 100 && data[11] == 0x50 && data[12] == 0x02 && data[14] == 0x00 && data[15] == 0x00 && data[16] == 0x02)
            {
                showText(langString.obdReboot);
                //重起OBD
                usbManager.SendObdData(new byte[] { 0x40, 0x01, 0x00 });
            }
        }

        /// <summary>
        /// 设备断开连接
        /// </summary>
        internal void DevOffConnet()
        {

        }

        /// <summary>
        /// 设备状态刷新
        /// </summary>
        /// <param name="mDevInfo"></param>
        internal void DevUpdaInfoRefresh(PriraVik.DevInfo mDevInfo)
        {
            // A status refresh counts as completion only after the finalize reply has set
            // isReBoot. The flag stays set until the next start click, so later refreshes repeat
            // the message.
            if (isReBoot)
            {
                showText(langString.upgrateFinish);
                MessageDialogManager.Instance.ShowDialogSingle(langString.upgrateFinish);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs the lookup off the UI thread with a null argument, so only the description text
            // is filled and no files are queued.
            new Thread(getUpgrateInfo).Start();
            setUI();
        }
        public void setUI()
        {
            starUpdate.Content = langString.startAuthor;
            label_Copy.Content = langString.diagramView;
            label.Content = langString.updateHint;
        }

        /// <summary>
        /// Posts appName and appVersion as JSON to upUrl. With a null argument, appVersion is
        /// "init" and only the description is shown. Otherwise the device version is sent:
        /// error_code 9002 fills upFileList and starts the first download, 9001 reports the
        /// firmware as already latest, and any other code is shown as an error. Exceptions are
        /// caught and shown with dataError.
        /// </summary>
        private void getUpgrateInfo(object obj)
        {
            try
            {
                bool isHaveVersion = false;
                Dictionary<string, string> postDic = new Dictionary<string, string>();
                string result = "";
                postDic.Add("appName", ZALDANOConfigurationManager.GetSettingString("appName"));//菜单栏上的软件名
                //是否有软件版本
                if (obj == null)
                {
                    postDic.Add("appVersion", "init");
                    isHaveVersion = false;
                }
                else
                {
                    postDic.Add("appVersion", version);
                    isHaveVersion = true;
                }
                ZALDANONetWorkManager.UpdateStatus resultUp = new ZALDANONetWorkManager().httpPost(upUrl, ZALDANOJsonManager.SwitchToJSON(postDic), ref result);
                if (resultUp == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    ObdUpgrateEntity entity = new ObdUpgrateEntity();
                    entity = ZALDANOJsonManager.ParseJSON<ObdUpgrateEntity>(result, entity);
                    if (entity == null)
                    {
                        return;
                    }
                    //设置界面文字
                    this.Dispatcher.Invoke(() =>
                    {
                        updateMessage_tb.Text = entity.contentData?.des;
                    });
                    //升级文件
                    if (isHaveVersion)
                    {
                        // Cleared before refilling, so a repeated start does not queue files
                        // twice.
                        upFileList.Clear();

                        stm32Sv = entity.contentData?.versionCode;
                        if (entity != null && (int)entity.error_code == 9002 && entity.contentData != null)
                        {
                            if (entity.contentData.data != null && entity.contentData.data.Count > 0) upFileList.AddRange(entity.contentData.data);
                            if (entity.contentData.fpga != null && entity.contentData.fpga.Count > 0) upFileList.AddRange(entity.contentData.fpga);
                            if (entity.contentData.stm32 != null && entity.contentData.stm32.Count > 0) upFileList.AddRange(entity.contentData.stm32);
                            if (upFileList.Count > 0)
                            {
                                fileIndex = 0;
                                //开始下载文件
                                startDownloadFile();
                            }
                        }
                        else if (entity != null && (int)entity.error_code == 9001 && entity.contentData != null)
                        {
                            showText(langString.lastNew);
                            MessageDialogManager.Instance.ShowDialogSingle(langString.lastNew);
                        }
                        else
                        {
                            showText(langString.ungetVersion + entity.error_code);
                            MessageDialogManager.Instance.ShowDialogSingle(langString.ungetVersion + entity.error_code);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                showText(langString.dataError + ex);
            }
        }


        //发送数据
        private void sendData(int blockIndex, int blockLength, byte[] data)
        {
            // Builds the write command from the command bytes, block address, block length and
            // block data. The address is startAddress + blockIndex*blockLength; with startAddress
            // 0x08004000 and block 2 it is 0x08004400, passed as the string "08004400" through
            // strToHexByte.
            int address = curentEntity.startAddress;
            address += blockIndex * blockLength;
            List<byte> sendList = new List<byte>();
            sendList.AddRange(new byte[] { 0x10, 0x0B, 0x00 });
            sendList.AddRange(DataConversionUtils.strToHexByte(address.ToString("X8")));
            sendList.AddRange(DataConversionUtils.strToHexByte(blockLength.ToString("X8")));
            sendList.AddRange(data);
            //发送命令
            usbManager.SendObdData(sendList.ToArray());

            // Hands the block index and probar to SendDataThread for progress display.
            new SendDataThread(blockIndex, probar).Run();
        }
        /// <summary>
        /// Takes a block index and updates the bar and percentage text only on every 16th call,
        /// without blocking the caller. The percentage is the bar value divided by probarMaximum:
        /// value 1 of 2 shows 50.00%. A null argument is ignored.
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
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    updateProgressBar.Value = value;
                    operation_tb.Text = langString.writingData + ",进度:" + (updateProgressBar.Value / probarMaximum * 100).ToString("#0.00") + "%";
                }));
            }
        }

        /// <summary>
        /// //开始下载文件
        /// </summary>
        private void startDownloadFile()
        {
            showText(langString.fileDown);
            try
            {
                // fileIndex moves past this entry before the download starts, so the check-success
                // branch sees it equal to the list count once the last file is under way.
                curentEntity = upFileList[fileIndex];
                fileIndex++;
                ZALDANONetWorkManager.DownFileData(curentEntity.url, DownloadChange, DownCompeleted, DownloadEx, ref request, ref response);
            }
            catch (Exception ex)
            {
                //中断
                showText(langString.dataError + ex);
            }
        }

        /// <summary>
        /// Download error callback: shows fieldError and sends nothing to the device, so the chain
        /// halts here.
        /// </summary>
        private void DownloadEx(object sender, EventArgs e)
        {
            //中断
            showText(langString.fieldError);
        }

        /// <summary>
        /// Download completion: sender carries the HTTPDownloadEntity. A null sender stops with
        /// fieldError, and a null fileData does nothing.
        /// </summary>
        private void DownCompeleted(object sender, EventArgs e)
        {
            if (sender == null)
            {
                //中断
                showText(langString.fieldError);
                return;
            }
            HTTPDownloadEntity entity = (HTTPDownloadEntity)sender;
            if (entity.fileData != null)
            {
                var fData = entity.fileData;
                int fileLength = fData.Length;
                // Taken from the unpadded length, so a trailing partial block is not counted.
                probarMaximum = fileLength / 512;
                this.Dispatcher.Invoke(() =>
                {
                    updateProgressBar.Maximum = probarMaximum;
                });
                //下载完成
                if (fileLength % 512 != 0)
                {
                    List<byte> dataList = new List<byte>();
                    dataList.AddRange(fData);
                    // Pads with zeros up to the next multiple of 512: 1300 bytes gives 1300 % 512
                    // = 276, so 236 zeros are added, making 1536 bytes, three blocks.
                    dataList.AddRange(new byte[512 - dataList.Count % 512]);
                    fileData = dataList.ToArray();
                }
                else
                {
                    fileData = fData;
                }
                //开始传输
                fCrc = UsbCommandData.CRC16_calc(fileData);
                dataIndex = 0;
                resendNum = 0;
                sendData(dataIndex, 512, fileData.Skip(dataIndex).Take(512).ToArray());
            }
        }

        /// <summary>
        /// Download progress callback: every 16th call shows bytes received against the total on
        /// the same bar used for writing, which DownCompeleted later resets to a block count.
        /// Errors while setting the bar are swallowed.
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
                    this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            updateProgressBar.Minimum = 0;
                            updateProgressBar.Maximum = dEntity.totalBytes;
                            updateProgressBar.Value = dEntity.curentBytes;
                        }
                        catch
                        {
                        }
                    });
                }

            }
            else
            {
                showText(langString.fieldError);
            }
        }
        /// <summary>
        /// Sets the status line synchronously on the UI thread, so callers on worker or USB threads
        /// wait for it.
        /// </summary>
        public void showText(string str)
        {
            this.Dispatcher.Invoke(() =>
            {
                operation_tb.Text = str;
            });
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Makes MyUSB_DataReceived ignore all later replies.
            isUnloaded = true;
        }

        private void starUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Resets the flags and indexes, then asks for device info. The reply starts the chain
            // in MyUSB_DataReceived: device info, then version, then the server lookup.
            isReBoot = false;
            isStartUpgrade = true;
            fileIndex = 0;
            dataIndex = 0;
            usbManager.SendObdData(new byte[] { 0x40, 0x04, 0x00, 0xfc, 0x1e });
        }
    }
}
