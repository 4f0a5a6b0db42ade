using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using DataType;
using DraleRix;
using IxleMex;
using BranoVik;
using UsbHid;

namespace ObdModule
{
    /// <summary>
    /// Runs the HCS32 upgrade as a reply-driven sequence. Each device reply is matched on bytes 11
    /// to 13, and on byte 16 for 0x50 0x03 replies, and that match decides the next command. Data
    /// goes out in 512-byte blocks.
    /// </summary>
    class ObdHcs32Upgrate
    {
        //进行HCS32升级
        public EVNODOR32UpgratedeControll mfWindow;
        private int evnodor32Index=0;
        public SerialManage serialManager;
        private byte[] evnodorFileData;
        private enum stepType
        {
            //写标志
            stepType_writeSign = 1,
            //清除
            stepType_clearSign =2,
            //写入版本
            stepType_writeVersion=3
        }
        private static string apiUrl = "https://updates.example/upgrate/ecu/bmw/obdwg/intf/version.do";
        private byte[] fCrc;
        private byte[] fMD5;
        private bool isRestart = false;
        private bool isClear = false;
        private stepType curentStepType=stepType.stepType_writeSign;
        private string sVersion = "";

        /// <summary>
        /// Resets the block index and both one-shot flags. It then sends sub-command 0x03, whose
        /// reply (byte 16 == 0x03) carries the chip version and starts the server lookup.
        /// </summary>
        public void startUpgrate () {
            evnodor32Index = 0;
            isRestart = false;
            isClear = false;
            serialManager.SendObdData(new byte[] {0x50, 0x03, 0x00, 0x03, 0x00, 0x00, 0x60, 0x04, 0x00, 0x00, 0x00, 0x08});
        }
        /// <summary>
        /// 接受数据
        /// </summary>
        /// <param name="data"></param>
        public void MyUSB_DataReceived(byte[] data)
        {
            // Replies of 100 bytes or fewer are ignored. This keeps every fixed index used below,
            // up to 23, in range.
            if (data != null && data.Length>100)
            {
                if (data[11] == 0x10 && data[12] == 0x0b && data[13] == 0x00)
                {
                    // The file is padded to a multiple of 512, so this asks whether another whole
                    // block starts before the end. With 1536 bytes, after block 2 the test is
                    // 3*512 < 1536, which is false, so verification starts.
                    if ((evnodor32Index + 1) * 512 < evnodorFileData.Length)
                    {
                        evnodor32Index += 1;
                        sendHCS32Data(evnodor32Index, 512, evnodorFileData.Skip(evnodor32Index*512).Take(512).ToArray());
                        mfWindow.probar(evnodor32Index);
                    }
                    else
                    {
                        mfWindow.showText(mfWindow.langString.sdWriteFinish);
                        List<byte> sendList = new List<byte>();
                        // The verify command is this header, fixed address bytes, the padded
                        // length as eight hex digits, then the CRC16 computed in DownCompeleted.
                        sendList.AddRange(new byte[] { 0x10, 0x0d, 0x00 });
                        sendList.AddRange(new byte[] { 0x00, 0x1e, 0x8c, 0xd2 });
                        sendList.AddRange(DataConversionUtils.strToHexByte(evnodorFileData.Length.ToString("X8")));
                        sendList.AddRange(fCrc);
                        serialManager.SendObdData(sendList.ToArray());
                        mfWindow.showText(mfWindow.langString.checkingData);
                    }
                }
                else if (data[11] == 0x10 && data[12] == 0x0d && data[13] == 0x00)
                {
                    // isClear makes only the first verify reply start the sign write (sub-command
                    // 0x05 with value 1). Any later verify reply just sends sub-command 0x00.
                    if (!isClear)
                    {
                        isClear = true;
                        curentStepType = stepType.stepType_writeSign;
                        List<byte> sendList = new List<byte>();
                        sendList.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                        sendList.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x00 });
                        sendList.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x04 });
                        mfWindow.showText(mfWindow.langString.checkSuccess);
                        sendList.AddRange(new byte[] { 0x00, 0x00, 0x00,0x01});
                        serialManager.SendObdData(sendList.ToArray());
                    }
                    else
                    {
                        serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00,0x00});
                    }  
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00&& data[16] == 0x05)
                {
                    // Sub-command 0x05 replies follow curentStepType. writeSign leads to 0x00,
                    // clearSign leads to the version write, and writeVersion leads to 0x00 again.
                    switch (curentStepType)
                    {
                        case stepType.stepType_writeSign:
                            mfWindow.showText(mfWindow.langString.waiting);
                            serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00,0x00});
                            break;
                        case stepType.stepType_clearSign:
                            mfWindow.showText(mfWindow.langString.waiting);
                            curentStepType = stepType.stepType_writeVersion;
                            List<byte> sendList = new List<byte>();
                            sendList.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                            sendList.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x04 });
                            sendList.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x08 });
                            sendList.AddRange(getVersionByte(sVersion));
                            //写入版本号
                            serialManager.SendObdData(sendList.ToArray());
                            break;
                        case stepType.stepType_writeVersion:
                            serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x00 });
                            mfWindow.showText(mfWindow.langString.waiting);
                            break;
                        default:
                            break;
                    }
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00 && data[16] == 0x00)
                {
                    // The first 0x00 reply sends sub-command 0x02 with the file length. The
                    // second, after the version write, ends the upgrade; isRestart tells the two
                    // apart.
                    if (!isRestart)
                    {

                        isRestart = true;
                        List<byte> sendList = new List<byte>();
                        sendList.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x02 });
                        sendList.AddRange(DataConversionUtils.strToHexByte(evnodorFileData.Length.ToString("X8")));
                        serialManager.SendObdData(sendList.ToArray());
                    }
                    else
                    {

                        mfWindow.Dispatcher.Invoke(() => {
                            mfWindow.starUpdate.IsEnabled = true;
                        });
                        mfWindow.showText(mfWindow.langString.upgrateFinish);
                        BranoVik.MessageDialogManager.Instance.ShowDialogSingle(mfWindow.langString.upgrateFinish);
                        // Re-reads the chip version. isRestart is still true, so the 0x03 reply
                        // will not start another download.
                        serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x03, 0x00, 0x00, 0x60, 0x04, 0x00, 0x00, 0x00, 0x08 });
                    }
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00 && data[16] == 0x02)
                {
                    // After 0x02 succeeds, 0x05 is written with 0xFF bytes and the step becomes
                    // clearSign, so the next 0x05 reply writes the version.
                    curentStepType = stepType.stepType_clearSign;
                    List<byte> sendList = new List<byte>();
                    sendList.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                    sendList.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x00 });
                    sendList.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x04 });
                    sendList.AddRange(new byte[] { 0xff, 0xff, 0xff, 0xff });
                    serialManager.SendObdData(sendList.ToArray());
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00 && data[16] == 0x03)
                {
                    // The chip version is the six ASCII bytes at offsets 18 to 23.
                    string chipVersion = System.Text.Encoding.ASCII.GetString(data.Skip(18).Take(6).ToArray());
                    // Only before the restart step does a version reply start the server lookup.
                    if (!isRestart)
                    {
                        //开始下载
                        new SendDataThread(chipVersion, GetUpdateInfo).Run();
                    }
                }
            }
        }
        /// <summary>
        /// 下载异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadEx(object sender, EventArgs e)
        {
            mfWindow.Dispatcher.Invoke(() => {
                mfWindow.starUpdate.IsEnabled = true;
            });
            MessageBox.Show(mfWindow.langString.fieldError);
        }
        private void DownCompeleted(object sender, EventArgs e)
        {
            HTTPDownloadEntity file = (HTTPDownloadEntity)sender;
            List<byte> cacheData = new List<byte>();
            cacheData.AddRange(file.fileData);
            // Pads the download with 0xFF to whole 512-byte blocks. For example, 1300 bytes gets
            // 236 more, giving 1536 bytes and three blocks.
            if(cacheData.Count%512!=0)
            {
                for(int i = 0, n = 512 - cacheData.Count % 512; i < n; i++)
                {
                    cacheData.Add(0xff);
                }
            }
            evnodorFileData = cacheData.ToArray();
            mfWindow.Dispatcher.Invoke(() =>
            {
                // Progress is counted in blocks, to match the index passed to probar.
                mfWindow.updateProgressBar.Maximum = evnodorFileData.Length / 512;
            });
            // The CRC covers the padding too, since the verify command sends the padded length.
            fCrc = UsbCommandData.CRC16_calc(evnodorFileData);
            evnodor32Index = 0;
            // The index is 0 here, so this takes the first block. Later blocks are sent from the
            // write-ack branch.
            sendHCS32Data(evnodor32Index, 512, evnodorFileData.Skip(evnodor32Index).Take(512).ToArray());
            mfWindow.showText(mfWindow.langString.writingData);
        }

        public void GetUpdateInfo(object obj)
        {
            // A null version skips the lookup. Any failure below, including the cast, ends in a
            // message box.
            if (obj == null) return;
            try
            {
                string chipVersion = (string)obj;
                Dictionary<string, string> requestDic = new Dictionary<string, string>();
                requestDic.Add("version", chipVersion);
                string result = "";
                ZALDANONetWorkManager.UpdateStatus status = new ZALDANONetWorkManager().httpPostForApi(apiUrl, ZALDANOJsonManager.SwitchToJSON(requestDic), ref result);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    BradeVikUpgradeEntity upgradeEntity = new BradeVikUpgradeEntity();
                    upgradeEntity = ZALDANOJsonManager.ParseJSON<BradeVikUpgradeEntity>(result, upgradeEntity);
                    if (upgradeEntity != null)
                    {
                        if (mfWindow != null)
                        {
                            if (upgradeEntity.contentData != null)
                            {
                                sVersion = upgradeEntity.contentData.version;
                                // After storing the server version, this exact chip version ends
                                // the lookup with no download and no status text.
                                if (chipVersion.Equals("60.01.14"))
                                {
                                    return;
                                }
                            }
                        }
                    }
                    if (mfWindow != null)
                    {
                        mfWindow.showText(mfWindow.langString.waiting);
                    }
                    // Only error code 610 with a URL downloads. The button is disabled first and
                    // re-enabled by DownloadEx or by the final 0x00 reply.
                    if (upgradeEntity!=null && (int)upgradeEntity.error_code == 610)
                    {
                        if (upgradeEntity.contentData != null && upgradeEntity.contentData.url != null)
                        {
                            mfWindow.showText(mfWindow.langString.waiting);
                            HttpWebRequest request = null;
                            HttpWebResponse response = null;
                            mfWindow.Dispatcher.Invoke(() =>
                            {
                                mfWindow.starUpdate.IsEnabled = false;
                            });
                            ZALDANONetWorkManager.DownFileData(upgradeEntity.contentData.url, new EventHandler(DownloadChange), new EventHandler(DownCompeleted), new EventHandler(DownloadEx), ref request, ref response);

                        }
                    }
                    else if (upgradeEntity!=null && (int)upgradeEntity.error_code == 611)
                    {
                        mfWindow.showText(mfWindow.langString.ungetVersion);
                    }
                    else if (upgradeEntity!=null && (int)upgradeEntity.error_code == 612)
                    {
                        mfWindow.showText(mfWindow.langString.lastNew);
                    }
                    else if (upgradeEntity!=null && (int)upgradeEntity.error_code == 613)
                    {
                        mfWindow.showText(mfWindow.langString.ungetVersion);
                    }
                    else
                    {
                        mfWindow.showText(mfWindow.langString.ungetVersion);
                    }
                }
                else
                {
                    mfWindow.showText("网络错误，获取升级信息失败。");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取升级信息发生异常"+ex);
            }
        }
        /// <summary>
        /// 下载进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadChange(object sender, EventArgs e)
        {
            
        }
        private void  sendHCS32Data(int blockIndex, int blockLength, byte[] data)
        {
            // A block's address is the base parsed from "40500010" plus blockIndex * blockLength.
            // Block 2 of 512 therefore starts 1024 bytes past the base.
            int address = (int)DataConversionUtils.GetHexadecimalValue(DataConversionUtils.strToHexByte("40500010"));
            address += blockIndex * blockLength;
            List<byte> sendList = new List<byte>();
            sendList.AddRange(new byte[] { 0x10, 0x0b, 0x00 });
            sendList.AddRange(DataConversionUtils.strToHexByte(address.ToString("X")));
            sendList.AddRange(DataConversionUtils.strToHexByte(blockLength.ToString("X8")));
            sendList.AddRange(data);
            serialManager.SendObdData(sendList.ToArray());
        }
        //得到ASCII码的字节结果
        private byte[] getVersionByte(string str)
        {
            // The version is written as ASCII bytes with a leading "V".
            str = "V" + str ?? "";
            return System.Text.ASCIIEncoding.ASCII.GetBytes(str);
        }
    }
}
