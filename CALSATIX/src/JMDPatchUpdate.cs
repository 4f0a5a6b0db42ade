/*
 * Downloads an update package, converts it from hex text to bytes, and streams it over a serial
 * link in 256-byte blocks once the device acknowledges. updatePatch starts getUpdateInfo on a
 * worker thread. getUpdateInfo queries the server and calls dataFromFile, which fills patchData,
 * the block counts and blockStartCmd, then sets open_firmware_flag to 0x6c.
 * MySerialPort_DataReceived sets acknowledge and completion fields from each reply, and starts
 * startUpdate on a new thread for 0x91 or 0x92. startUpdate reads those fields as it sends blocks
 * and reports the result through mHandyBabyUpdate. These fields are plain members shared between
 * the serial callback and the worker threads.
 */
using System;
using System.Windows;
using System.Threading;
using IxleMex;
using System.Text;
using DataType;
using DraleRix;

namespace CALSATIX
{
    class JMDPatchUpdate
    {
        /// <summary>
        /// Only element 0 is written, from byte 256 of the converted package, and startUpdate
        /// copies it into byte 0 of blockStartCmd.
        /// </summary>
        byte[] blockType = new byte[2];// type byte of the 4-byte start command
        private string tempname;//文件名 
        /// <summary>
        /// Count of 256-byte blocks, rounded up, taken from patchData.Length - 1; for 999 data
        /// bytes it is 4.
        /// </summary>
        uint block_num;//块的数量
        /// <summary>
        /// Bytes left for the final partial block, or 0 when the data divides evenly; for 999 data
        /// bytes it is 231.
        /// </summary>
        int last_num;//最后剩余的数量
        /// <summary>
        /// Bytes 1 to 3 hold block_num big-endian, set by dataFromFile, and byte 0 is filled just
        /// before sending.
        /// </summary>
        byte[] blockStartCmd = new byte[4];
        /// <summary>
        /// Set to 0x6c by dataFromFile only after a package was converted and sized; startUpdate
        /// returns at once unless it holds that value.
        /// </summary>
        byte open_firmware_flag = 0;//应答是否
        public SerialManage serialManager;
        /// <summary>
        /// Set by MySerialPort_DataReceived and polled by startUpdate; the first set flag in the
        /// order b1 to b5 picks the branch, and that branch clears only its own flag.
        /// </summary>
        bool b1_ok = false, b2_ok = false, b3_ok = false, b4_ok = false, b5_ok = false;//每一块的接收情况
        /// <summary>
        /// Reused send buffer; every transmission sends its first 256 bytes.
        /// </summary>
        byte[] tx_data = new byte[1034];
        /// <summary>
        /// data_finish and flag_t are set together when a 0xBB reply arrives, and startUpdate reads
        /// both after its final 2200 ms wait.
        /// </summary>
        bool data_finish = false;//这一块是否读取完成
        byte flag_t = 0;//接收到的数据包FF置零
        /// <summary>
        /// dataFromFile assigns a new array here from the converted download.
        /// </summary>
        byte[] patchData = new byte[1500000];//读取出来的数据字符串数组
        /// <summary>
        /// Set from outside to stop startUpdate; it is checked in the acknowledge wait and inside
        /// every copy loop.
        /// </summary>
        public bool isUnload = false;

        /// <summary>
        /// Loads the prompt dictionary that dicKeyString reads, then runs getUpdateInfo on a new
        /// thread so the network work stays off the caller's thread. A failed dictionary load is
        /// swallowed, leaving dic as it was, and hints then come out as empty strings.
        /// </summary>
        public void updatePatch(byte[] data)
        {
            try
            {
                dic = this.mHandyBabyUpdate.langString.getProperties<PromptForAction>(this.mHandyBabyUpdate.langString.promptForAction);
            }catch (Exception e)
            {

            }
            try
            {
                new Thread(new ThreadStart(getUpdateInfo)).Start();
            }
            catch (Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }
        }
        /// <summary>
        /// 从服务器下载升级包并保存在patchData数组中
        /// </summary>
        public void dataFromFile()
        {
            // Must run after getUpdateInfo has filled helperEntity, because its fields are
            // overwritten here and the whole object is serialized to JSON as the download request.
            ZALDANONetWork.DownloadEntity dlEntity = new ZALDANONetWork.DownloadEntity();
            helperEntity.fileType = StrConfing.StrConfing.currentUpDateDeviceType; ;//文件升级包类型0: 固件; 1: 芯片; 2:CPLD; 3: FPGA; 4: micro; 5: dsp
            // The part of ScanQCode before the first '-' is used for both language fields.
            helperEntity.devLangType = StrConfing.StrConfing.ScanQCode.Split('-')[0]; ;//设备语言类型
            helperEntity.binLang = StrConfing.StrConfing.ScanQCode.Split('-')[0]; ;//升级包语言类型
            helperEntity.zsDescribe = "";//升级包特性中文 
            helperEntity.zzbDescribe = "";//升级包特性中文 
            if (ZALDANONetWorkManager.httpDownload(StrConfing.StrConfing.HBUpdatePackageDownload, ZALDANOJsonManager.SwitchToJSON(helperEntity), ref dlEntity) == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
            {
                try {
                    // The payload is used only when its byte count matches the reported length;
                    // otherwise nothing here is set, open_firmware_flag stays unchanged and the
                    // hint below decides from it.
                    if (dlEntity.fileData != null && dlEntity.fileLeng == dlEntity.fileData.Length)
                    {
                        // The download is ASCII text of hex digits and is converted here to raw
                        // bytes.
                        patchData = DataConversionUtils.strToHexByte(Encoding.ASCII.GetString(dlEntity.fileData));
                        this.mHandyBabyUpdate.updateTextbox(this.mHandyBabyUpdate.operation_tb, this.mHandyBabyUpdate.getDicString("系统升级准备..."));

                        // Read before the shift below, so this is byte 256 of the converted data.
                        blockType[0] = patchData[256];
                        // Shifts everything left by one, dropping byte 0; the array length does
                        // not change and the last slot keeps its old value, which is why the
                        // counts below use Length - 1.
                        for (int i = 0; i < patchData.Length - 1; i++)
                        {
                            patchData[i] = patchData[i + 1];
                        }

                        // Ceiling division: with Length 1000, 999 bytes give 3 full blocks plus 1,
                        // so block_num is 4.
                        block_num = (uint)(patchData.Length - 1) / 256;
                        if (!(((patchData.Length - 1) % 256) == 0))
                            block_num++;

                        last_num = (patchData.Length - 1) % 256;//最后一块剩余的字节数

                        // Block count as three big-endian bytes; block_num 4 gives 00 00 04, and
                        // any bits above 24 are dropped.
                        blockStartCmd[1] = (byte)((block_num & 0x00ff0000) >> 16);//块数占三个字节
                        blockStartCmd[2] = (byte)((block_num & 0x0000ff00) >> 8);
                        blockStartCmd[3] = (byte)( block_num & 0x000000ff);

                        // Set last, so an exception in any earlier step leaves the package
                        // unmarked for startUpdate.
                        open_firmware_flag = 0x6c;

                    }
                } catch (Exception ex)
                { Log.ZALDANOLog.WriteLog(ex); }
                // Runs after both success and a caught exception, choosing the hint from
                // open_firmware_flag.
                updateHintStr(open_firmware_flag == 0x6c ? "系统升级准备..." : "updateError");
            }
        }

        public HandyBabyUpdate mHandyBabyUpdate;
        /// <summary>
        /// 获取升级包信息的
        /// </summary>
        DevUpdateInfo helperEntity = new DevUpdateInfo();
        /// <summary>
        /// Asks the server about the package for the current UI language. If the request succeeds
        /// and the parsed status is 1, it calls dataFromFile on this same thread; any other status
        /// shows the up-to-date hint, and a failed request shows the connection hint. The reply is
        /// parsed into helperEntity before the status check, so the later download request carries
        /// its fields. Exceptions are only logged, so no hint appears in that case.
        /// </summary>
        public void getUpdateInfo()
        {
            string jsonStr = "";

            try {
                var status = this.mHandyBabyUpdate.jnm.httpPost(StrConfing.StrConfing.HBUpdatePackageIP + $"ThirdUpgradePackageService/getFileUpgradePackageInfo?languageType={this.mHandyBabyUpdate.langString.getLangType()}", "", ref jsonStr);
                helperEntity = ZALDANOJsonManager.ParseJSON<DevUpdateInfo>(jsonStr, helperEntity);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    if (helperEntity.status == 1)
                    {
                        dataFromFile();
                    }
                    else
                    {
                        updateHintStr("当前已为最新版本!");
                    }
                }
                else
                {
                    updateHintStr("连接服务器失败!");
                }
            }catch(Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }
        }
        
        /// <summary>
        /// 串口接收函数：作系统升级应答
        /// </summary>
        public void MySerialPort_DataReceived(byte[] buffer)
        {
            // Only the first byte of each received buffer is examined, so the buffer must hold at
            // least one byte; unlisted codes are ignored.
            switch (buffer[0])
            {
                // B1 to B5 acknowledge the start command, and startUpdate waits for one of them
                // before it sends any block.
                case 0xB1:
                    b1_ok = true;
                    break;
                case 0xB2:
                    b2_ok = true;
                    break;
                case 0xB3:
                    b3_ok = true;
                    break;
                case 0xB4:
                    b4_ok = true;
                    break;
                case 0xB5:
                    b5_ok = true;
                    break;
                // Each 0x92 or 0x91 reply starts another startUpdate thread, which returns at once
                // unless open_firmware_flag holds 0x6c.
                case 0x92:  //作系统升级应答
                    try
                    {
                        new Thread(new ThreadStart(startUpdate)).Start();
                    }
                    catch (Exception ex)
                    {
                        Log.ZALDANOLog.WriteLog(ex);
                    }
                    break;
                case 0x91://第一次申请升级程序的响应
                    try
                    {
                        new Thread(new ThreadStart(startUpdate)).Start();
                    }
                    catch (Exception ex)
                    {
                        Log.ZALDANOLog.WriteLog(ex);
                    }
                    break;
                // Completion reply; both fields are read after the 2200 ms wait that follows the
                // last block in startUpdate.
                case 0xBB:  //升级进度
                    data_finish = true;
                    flag_t = 1;
                    break;
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs on the UI thread and blocks until the bar's maximum is set to the
        /// block count and its value reset to 0.
        /// </summary>
        private void proBar(uint page)
        {
            this.mHandyBabyUpdate.Dispatcher.Invoke(new Action(() =>
           {
               mHandyBabyUpdate.updateProgressBar.Maximum = page;
               mHandyBabyUpdate.updateProgressBar.Value = 0;
           }));
        }
        /// <summary>
        /// 开始升级，发送数据
        /// </summary>
        private void startUpdate()
        {
            // Runs on a thread started by MySerialPort_DataReceived. It sends the start command,
            // waits for a B1 to B5 acknowledge, streams patchData in 256-byte blocks, then waits
            // 2200 ms and reports the outcome. buf_temp only mirrors each copied block; tx_data is
            // what gets sent.
            byte[] buf_temp = new byte[256];
            if (open_firmware_flag != 0x6c)
            {
                return;
            }
            // Pauses 80 ms after the reply that started this thread before sending the start
            // command.
            Thread.Sleep(80);
            
            
            // Fills the command's first byte here; bytes 1 to 3 were set by dataFromFile.
            blockStartCmd[0] = blockType[0];
            serialManager.SendDataForXB(blockStartCmd,0, 4);
            // Polls every 100 ms with no timeout; only an acknowledge flag or isUnload ends the
            // wait.
            do
            {
                Thread.Sleep(100);
                if (isUnload)
                {
                    return;
                }
            } while (!(b1_ok || b2_ok || b3_ok || b4_ok || b5_ok));
            // Discards pending serial input and output before the first block goes out.
            serialManager.DiscardInBuffer();
            serialManager.DiscardOutBuffer();

            this.mHandyBabyUpdate.updateTextbox(this.mHandyBabyUpdate.operation_tb,this.mHandyBabyUpdate.getDicString("系统升级准备..."));
            // All five branches send the same data the same way; the flag only decides which
            // branch runs and which flag is cleared at its end.
            if (b1_ok == true)
            {
                // Exact multiple of 256: every block is full, so 1024 bytes go out as 4 blocks.
                if ((patchData.Length - 1) % 256 == 0)
                {

                    proBar(block_num);
                    // Each block is copied into tx_data and sent, then followed by a 40 ms pause
                    // and a progress update carrying the block index.
                    for (int m = 0; m < block_num; m++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            // m * 256 + i stays inside the data because block_num * 256 equals the
                            // data length on this path.
                            buf_temp[i] = patchData[m * 256 + i];//将升级包中256字节一块的数据送到buf_temp数组中
                            tx_data[i] = buf_temp[i];     
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);

                        Thread.Sleep(40);
                        // Hands the block index to mHandyBabyUpdate.ProgressBarThread through
                        // SendDataThread.
                        new SendDataThread(m,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();//这个函数用来更新进度条

                    }
                    // Gives the device 2200 ms after the last block to send 0xBB; the outcome
                    // depends only on whether that reply has arrived by then.
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();//升级完成弹出动画
                    }

                    // data_finish and flag_t are set together, so without a 0xBB reply this shows
                    // the error, and with one the success path above has already run.
                    if (flag_t == 0)//如果没有接收返回0，则升级失败，弹出升级失败的动画
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                else//如果数据不为256的整数倍
                {
                    proBar(block_num);
                    // Sends block_num - 1 full blocks before the partial one; with 999 bytes, 3
                    // full blocks cover indexes 0 to 767.
                    for (int j = 0; j < block_num - 1; j++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[j * 256 + i];//将256字节一块的数据送到buf_temp数组中
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);//由串口发送数据
                        Thread.Sleep(40);
                        new SendDataThread(j,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();//这个函数用来更新进度条
                    }
                    // Copies the last_num remaining bytes starting at (block_num - 1) * 256; for
                    // 999 bytes that is 231 bytes from index 768.
                    for (int i = 0; i < (last_num); i++)//将剩余的不足256字节的数据发出去
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        buf_temp[i] = patchData[((block_num - 1) * 256) + i];//剩下的数据发送到buf_temp的数组
                        tx_data[i] = buf_temp[i];
                    }
                    // Zero-fills the rest of the frame, 25 bytes in that example, so the final
                    // block is 256 bytes like the others.
                    for (int i = 0; i < (256 - last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        tx_data[last_num + i] = 0;//剩下的位数补0
                    }
                    serialManager.SendDataForXB(tx_data, 0, 256);
                    Thread.Sleep(40);
                    // After the padded block the wait totals 2240 ms before the outcome is
                    // checked.
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();//弹出升级成功的动画
                    }
                    if (flag_t == 0)//升级失败，弹出升级失败的动画
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }

                }
                // Clears only the flag that chose this branch plus the completion fields, so a
                // later start command must wait for a fresh acknowledge; a return on isUnload
                // skips these resets.
                b1_ok = false;
                data_finish = false;
                flag_t = 0;
            }
            else if (b2_ok == true)
            {
                // Same transfer as the b1 branch, chosen when B2 was the first acknowledge set.
                if ((patchData.Length - 1) % 256 == 0)
                {
                    proBar(block_num);
                    for (int m = 0; m < block_num; m++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[m * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data, 0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(m,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                else
                {
                    proBar(block_num);
                    for (int j = 0; j < block_num - 1; j++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[j * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data, 0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(j,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    for (int i = 0; i < (last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        buf_temp[i] = patchData[((block_num - 1) * 256) + i];
                        tx_data[i] = buf_temp[i];
                    }
                    for (int i = 0; i < (256 - last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        tx_data[last_num + i] = 0;
                    }
                    serialManager.SendDataForXB(tx_data,0, 256);
                    Thread.Sleep(40);
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                // Resets for the b2 branch, mirroring the b1 branch.
                b2_ok = false;
                data_finish = false;
                flag_t = 0;
            }
            else if (b3_ok == true)
            {
                // Same transfer as the b1 branch, chosen by a B3 acknowledge.
                if ((patchData.Length - 1) % 256 == 0)
                {
                    proBar(block_num);
                    for (int m = 0; m < block_num; m++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[m * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(m,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                else
                {
                    proBar(block_num);
                    for (int j = 0; j < block_num - 1; j++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[j * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(j, new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    for (int i = 0; i < last_num; i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        buf_temp[i] = patchData[((block_num - 1) * 256) + i];
                        tx_data[i] = buf_temp[i];
                    }
                    for (int i = 0; i < (256 - last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        tx_data[last_num + i] = 0;
                    }
                    serialManager.SendDataForXB(tx_data,0, 256);
                    Thread.Sleep(40);
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                // Resets for the b3 branch.
                b3_ok = false;
                data_finish = false;
                flag_t = 0;
            }
            else if (b4_ok == true)
            {
                // Same transfer as the b1 branch, chosen by a B4 acknowledge.
                if ((patchData.Length - 1) % 256 == 0)
                {
                    proBar(block_num);
                    for (int m = 0; m < block_num; m++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[m * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(m, new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                else
                {
                    proBar(block_num);
                    for (int j = 0; j < block_num - 1; j++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[j * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(j,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    for (int i = 0; i < (last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        buf_temp[i] = patchData[((block_num - 1) * 256) + i];
                        tx_data[i] = buf_temp[i];
                    }
                    for (int i = 0; i < (256 - last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        tx_data[last_num + i] = 0;
                    }
                    serialManager.SendDataForXB(tx_data, 0, 256);
                    Thread.Sleep(40);
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                // Resets for the b4 branch.
                b4_ok = false;
                data_finish = false;
                flag_t = 0;
            }
            else if (b5_ok == true)
            {
                // Same transfer as the b1 branch, chosen by a B5 acknowledge.
                if ((patchData.Length - 1) % 256 == 0)
                {
                    proBar(block_num);
                    for (int m = 0; m < block_num; m++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[m * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data,0, 256);
                        // This loop pauses 50 ms per block, while every other block loop pauses 40
                        // ms.
                        Thread.Sleep(50);
                        new SendDataThread(m,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                else
                {
                    proBar(block_num);
                    for (int j = 0; j < block_num - 1; j++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        for (uint i = 0; i < 256; i++)
                        {
                            if (isUnload)
                            {
                                return;
                            }
                            buf_temp[i] = patchData[j * 256 + i];
                            tx_data[i] = buf_temp[i];
                        }
                        serialManager.SendDataForXB(tx_data, 0, 256);
                        Thread.Sleep(40);
                        new SendDataThread(j,new SendDataThread.DelegateFuncWithBytes(this.mHandyBabyUpdate.ProgressBarThread)).Run();
                    }
                    for (int i = 0; i < (last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        buf_temp[i] = patchData[((block_num - 1) * 256) + i];
                        tx_data[i] = buf_temp[i];
                    }
                    for (int i = 0; i < (256 - last_num); i++)
                    {
                        if (isUnload)
                        {
                            return;
                        }
                        tx_data[last_num + i] = 0;
                    }
                    serialManager.SendDataForXB(tx_data, 0, 256);
                    Thread.Sleep(40);
                    Thread.Sleep(2200);
                    if (data_finish == true)
                    {
                        this.mHandyBabyUpdate.isPatch = false;
                        this.mHandyBabyUpdate.sendDataCompelet = true;
                        this.mHandyBabyUpdate.showUpdataSucceed();
                    }
                    if (flag_t == 0)
                    {
                        this.mHandyBabyUpdate.showUpdateError();
                    }
                }
                // Resets for the b5 branch.
                b5_ok = false;
                data_finish = false;
                flag_t = 0;
            }
            else
            {
                // Reached only if every acknowledge flag reads false here after the wait loop has
                // ended; all flags and completion fields are reset and the error is shown.
                b1_ok = false;
                b2_ok = false;
                b3_ok = false;
                b4_ok = false;
                b5_ok = false;
                data_finish = false;
                flag_t = 0;
                this.mHandyBabyUpdate.showUpdateError();
            }
        }
        /// <summary>
        /// 更新状态提示语
        /// </summary>
        /// <param name="str"></param>
        public void updateHintStr(string str)
        {
            // Records the key and sets the status text on the UI thread through Dispatcher.Invoke,
            // so worker threads can call it. The text comes from dicKeyString, so a key with no
            // entry shows as an empty string.
            try
            {
                this.mHandyBabyUpdate.Dispatcher.Invoke(new Action(() =>
                {
                    currentDicKey = str;
                    mHandyBabyUpdate.operation_tb.Text = dicKeyString(currentDicKey) ;
                }));
            }
            catch (Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }
        }
        
        /// <summary>
        /// Prompt texts keyed by their source string, loaded in updatePatch.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> dic;
        private string dicKeyString(string key)
        {
            // An unloaded or empty dictionary yields an empty string.
            if (dic == null ||dic.Count <= 0)
                return "";
            try
            {
                // A missing key throws KeyNotFoundException, which the catch below turns into an
                // empty string.
                return dic[key];
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Key of the hint most recently shown by updateHintStr.
        /// </summary>
        string currentDicKey = "";
    }
}
