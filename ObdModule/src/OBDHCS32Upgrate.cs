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
            if (data != null && data.Length>100)
            {
                if (data[11] == 0x10 && data[12] == 0x0b && data[13] == 0x00)
                {
                    if ((evnodor32Index + 1) * 512 < evnodorFileData.Length)
                    {
                        evnodor32Index += 1;
                        sendHCS32Data(evnodor32Index, 512, evnodorFileData.Skip(evnodor32Index*512).Take(512).ToArray());
                        mfWindow.probar(evnodor32Index);
                    }
                    else
                    {
                        mfWindow.showText(mfWindow.langString.sdWriteFinish);
                        List<byte> cxsrArray = new List<byte>();
                        cxsrArray.AddRange(new byte[] { 0x10, 0x0d, 0x00 });
                        cxsrArray.AddRange(new byte[] { 0x00, 0x1e, 0x8c, 0xd2 });
                        cxsrArray.AddRange(DataConversionUtils.strToHexByte(evnodorFileData.Length.ToString("X8")));
                        cxsrArray.AddRange(fCrc);
                        serialManager.SendObdData(cxsrArray.ToArray());
                        mfWindow.showText(mfWindow.langString.checkingData);
                    }
                }
                else if (data[11] == 0x10 && data[12] == 0x0d && data[13] == 0x00)
                {
                    if (!isClear)
                    {
                        isClear = true;
                        curentStepType = stepType.stepType_writeSign;
                        List<byte> cxsrArray1 = new List<byte>();
                        cxsrArray1.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                        cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x00 });
                        cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x04 });
                        mfWindow.showText(mfWindow.langString.checkSuccess);
                        cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x00,0x01});
                        serialManager.SendObdData(cxsrArray1.ToArray());
                    }
                    else
                    {
                        serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00,0x00});
                    }  
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00&& data[16] == 0x05)
                {
                    switch (curentStepType)
                    {
                        case stepType.stepType_writeSign:
                            mfWindow.showText(mfWindow.langString.waiting);
                            serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00,0x00});
                            break;
                        case stepType.stepType_clearSign:
                            mfWindow.showText(mfWindow.langString.waiting);
                            curentStepType = stepType.stepType_writeVersion;
                            List<byte> cxsrArray1 = new List<byte>();
                            cxsrArray1.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                            cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x04 });
                            cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x08 });
                            cxsrArray1.AddRange(getVersionByte(sVersion));
                            //写入版本号
                            serialManager.SendObdData(cxsrArray1.ToArray());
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
                    if (!isRestart)
                    {

                        isRestart = true;
                        List<byte> cxsrArray1 = new List<byte>();
                        cxsrArray1.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x02 });
                        cxsrArray1.AddRange(DataConversionUtils.strToHexByte(evnodorFileData.Length.ToString("X8")));
                        serialManager.SendObdData(cxsrArray1.ToArray());
                    }
                    else
                    {

                        mfWindow.Dispatcher.Invoke(() => {
                            mfWindow.starUpdate.IsEnabled = true;
                        });
                        mfWindow.showText(mfWindow.langString.upgrateFinish);
                        BranoVik.MessageDialogManager.Instance.ShowDialogSingle(mfWindow.langString.upgrateFinish);
                        serialManager.SendObdData(new byte[] { 0x50, 0x03, 0x00, 0x03, 0x00, 0x00, 0x60, 0x04, 0x00, 0x00, 0x00, 0x08 });
                    }
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00 && data[16] == 0x02)
                {
                    curentStepType = stepType.stepType_clearSign;
                    List<byte> cxsrArray1 = new List<byte>();
                    cxsrArray1.AddRange(new byte[] { 0x50, 0x03, 0x00, 0x05 });
                    cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x60, 0x00 });
                    cxsrArray1.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x04 });
                    cxsrArray1.AddRange(new byte[] { 0xff, 0xff, 0xff, 0xff });
                    serialManager.SendObdData(cxsrArray1.ToArray());
                }
                else if (data[11] == 0x50 && data[12] == 0x03 && data[13] == 0x00 && data[16] == 0x03)
                {
                    string cxVersion = System.Text.Encoding.ASCII.GetString(data.Skip(18).Take(6).ToArray());
                    if (!isRestart)
                    {
                        //开始下载
                        new SendDataThread(cxVersion, GetUpdateInfo).Run();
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
                mfWindow.updateProgressBar.Maximum = evnodorFileData.Length / 512;
            });
            fCrc = UsbCommandData.CRC16_calc(evnodorFileData);
            evnodor32Index = 0;
            sendHCS32Data(evnodor32Index, 512, evnodorFileData.Skip(evnodor32Index).Take(512).ToArray());
            mfWindow.showText(mfWindow.langString.writingData);
        }

        public void GetUpdateInfo(object obj)
        {
            if (obj == null) return;
            try
            {
                string content = (string)obj;
                Dictionary<string, string> requestDic = new Dictionary<string, string>();
                requestDic.Add("version", content);
                string result = "";
                ZALDANONetWorkManager.UpdateStatus status = new ZALDANONetWorkManager().httpPostForApi(apiUrl, ZALDANOJsonManager.SwitchToJSON(requestDic), ref result);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    BradeVikUpgradeEntity ju = new BradeVikUpgradeEntity();
                    ju = ZALDANOJsonManager.ParseJSON<BradeVikUpgradeEntity>(result, ju);
                    if (ju != null)
                    {
                        if (mfWindow != null)
                        {
                            if (ju.contentData != null)
                            {
                                sVersion = ju.contentData.version;
                                if (content.Equals("60.01.14"))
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
                    if (ju!=null && (int)ju.error_code == 610)
                    {
                        if (ju.contentData != null && ju.contentData.url != null)
                        {
                            mfWindow.showText(mfWindow.langString.waiting);
                            HttpWebRequest HWR = null;
                            HttpWebResponse HWP = null;
                            mfWindow.Dispatcher.Invoke(() =>
                            {
                                mfWindow.starUpdate.IsEnabled = false;
                            });
                            ZALDANONetWorkManager.DownFileData(ju.contentData.url, new EventHandler(DownloadChange), new EventHandler(DownCompeleted), new EventHandler(DownloadEx), ref HWR, ref HWP);

                        }
                    }
                    else if (ju!=null && (int)ju.error_code == 611)
                    {
                        mfWindow.showText(mfWindow.langString.ungetVersion);
                    }
                    else if (ju!=null && (int)ju.error_code == 612)
                    {
                        mfWindow.showText(mfWindow.langString.lastNew);
                    }
                    else if (ju!=null && (int)ju.error_code == 613)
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
        private void  sendHCS32Data(int addr, int fLengt, byte[] data)
        {
            int cjdzService = (int)DataConversionUtils.GetHexadecimalValue(DataConversionUtils.strToHexByte("40500010"));
            cjdzService += addr * fLengt;
            List<byte> cxsrArray = new List<byte>();
            cxsrArray.AddRange(new byte[] { 0x10, 0x0b, 0x00 });
            cxsrArray.AddRange(DataConversionUtils.strToHexByte(cjdzService.ToString("X")));
            cxsrArray.AddRange(DataConversionUtils.strToHexByte(fLengt.ToString("X8")));
            cxsrArray.AddRange(data);
            serialManager.SendObdData(cxsrArray.ToArray());
        }
        //得到ASCII码的字节结果
        private byte[] getVersionByte(string str)
        {
            str = "V" + str ?? "";
            return System.Text.ASCIIEncoding.ASCII.GetBytes(str);
        }
    }
}
