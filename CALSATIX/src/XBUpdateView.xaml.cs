/*
 * Downloads a firmware image from a server, checks its length and MD5, and sends it to a
 * serial-attached device in 256-byte frames, driven by a handshake with the device's replies. The
 * start click sends an ID-read command and then starts dataFromFile on a background thread.
 * dataFromFile downloads and pads the image, then sends a ready command. When the receive callback
 * sees the device's acknowledgement, it starts SendFirmware on another thread. SendFirmware sends
 * each packet and then polls the shared Continue flag, which MySerialPort_DataReceived sets, while
 * sendStep tells the handler which stage it is answering. The outcome is reported to the server
 * from the decoded ID reply held in Rserialdata.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Threading;
using IxleMex;
using System.Security.Cryptography;
using DataType;
using PriraVik;
using DraleRix;
using ZALDANONetWork;
using Log;

namespace CALSATIX {
    /// <summary>
    /// XBUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class XBUpdateView : UserControl {
        /// <summary>
        /// Named command stages; only the actionType field is set from this enum, while the receive
        /// handler and sender track the protocol through the integer sendStep.
        /// </summary>
        private enum ActionType {
            SNED_GET_CMD = 0,
            SEND_WIPE_CMD = 1,
            SEND_FILE_DATA = 2,
            SEND_WRITE_CMD = 3,
            SEND_CHECK_CMD = 4,
            SNED_VERSION_CMD = 5
        }
        /// <summary>
        /// Set by UserControl_Unloaded and cleared by the start click; the receive handler and
        /// every wait loop in SendFirmware return as soon as it is true.
        /// </summary>
        private bool isUnloaded = false;
        /// <summary>
        /// Relative paths; the network manager receives these as given, and notifyUrl gets the
        /// language type appended.
        /// </summary>
        private static string updateResultUrl = @"/api/firmware/update/result";
        private static string notifyUrl = @"/api/notify/getDetail";

        ZALDANONetWorkManager nm = new ZALDANONetWorkManager();

        /// <summary>
        /// Filled by getUpdateInfo from the server reply; a non-empty filePath makes the start
        /// click download, and the whole entity is serialized as the download request body.
        /// </summary>
        private DevUpdateInfo helperEntity = new DevUpdateInfo();
        /// <summary>
        /// Reset to 0 by sendUpdateResult once the result has been posted.
        /// </summary>
        private int updateResult = 0; //升级结果: 3.升级出错  4.升级成功 
        private Thread t;
        private SerialManage serialManager;

        private ActionType actionType = ActionType.SNED_GET_CMD;
        /// <summary>
        /// True when the image length is not a multiple of 8192; SendFirmware then fills bytes past
        /// Bytenum with 0xFF instead of reading hex_byte.
        /// </summary>
        bool dataflagfor8k = false;
        /// <summary>
        /// Number of 0xFF padding bytes that bring the image up to the next multiple of 8192.
        /// </summary>
        int repairdatanum = 0;
        byte[] hex_byte = null;   //升级文件内容
        int Bytenum = 0;   //升级文件大小
        /// <summary>
        /// Padded length divided by 256, so one packet carries 256 image bytes.
        /// </summary>
        uint package_num = 0;  //升级文件内容拆分次数
        /// <summary>
        /// Outgoing frame shared by every sender and by the retransmit path: [0] is 0xAA, [1] a
        /// random key, [2] the command, [3..258] the payload and [259] a checksum. Bytes 2..259 are
        /// encoded by xorcalc. A retransmit resends whatever frame was last built here.
        /// </summary>
        byte[] SentData = new byte[260];
        /// <summary>
        /// Handshake flag: SendFirmware clears it before each command and polls it, and the receive
        /// handler sets it when the device acknowledges.
        /// </summary>
        bool Continue = false;

        /// <summary>
        /// Bytes collected so far of a reply split across several reads; 0 means no partial reply
        /// is pending.
        /// </summary>
        int recivenum = 0;
        /// <summary>
        /// Protocol stage read by the receive handler: 1 after the ready command, 2 while data
        /// packets are sent, 3 after each 32-packet block, 4 after the finish command, 6 after the
        /// final version frame, 7 after the ID read, 0 idle.
        /// </summary>
        int sendStep = 0;
        Random rad = new Random();
        /// <summary>
        /// Taken from the server's devUpdaNum in getUpdateInfo and sent at byte 3 of the final 0xAB
        /// frame.
        /// </summary>
        byte serverversion = 0;
        byte robotversion = 0;

        /// <summary>
        /// Assembly buffer for the 4-byte status reply that begins CC DD.
        /// </summary>
        byte[] tempserialdata = new byte[4];
        /// <summary>
        /// Assembly buffer for the 15-byte ID reply that begins CD DE. After receipt, bytes 3..13
        /// are XORed with 0xBB in place, and sendUpdateResult reads the decoded bytes.
        /// </summary>
        byte[] Rserialdata = new byte[15];
        /// <summary>
        /// Set when the device reports failure during sendStep 4, or after 15 retransmissions push
        /// the stage to 4; SendFirmware then skips the success frame.
        /// </summary>
        bool updatafailflag = false;
        string firmware = "", serialnumber = "";
        bool isStart = false;
        /// <summary>
        /// Counts retransmissions of the current frame; it is reset on every acknowledgement, and
        /// reaching 15 forces the failure path.
        /// </summary>
        int RedataNum = 0;

        private LangString langString = new LangString();
        private Dictionary<string, string> dic;
        private string currentDicKey;
        public LangString LangString {
            get { return langString; }
            set { langString = value; }
        }
        /// <summary>
        /// Language strings are loaded before the XAML is built. Registering
        /// MySerialPort_DataReceived with the serial manager routes all device replies into this
        /// control.
        /// </summary>
        public XBUpdateView() {
            langString = langString.Init();
            dic = langString.getProperties<PromptForAction>(langString.promptForAction);
            InitializeComponent();
            currentDicKey = "";
            serialManager = SerialManage.GetSerialManageInstance(MySerialPort_DataReceived);
            serialManager.currentFunctionModule = SerialManage.CurrentFunctionModule.ZALDANOAssistantModule;
            AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.XBUpdateViewSendMsg, "exit");
        }
        //Refresh UI
        public void refreshUI() {
            // Reloads the language strings and relabels the controls, then refreshes the server
            // info on a background thread. The stored hint key is reapplied so the hint text
            // switches to the new language.
            try {
                langString = langString.Init();
                dic = langString.getProperties<PromptForAction>(langString.promptForAction);
                label_h_lb.Content = langString.updateContent;
                labe2_h_lb.Content = langString.updateStepTitle;
                starUpdate_h.Content = langString.startBtnTitle;
                operation_method_h_tb.Text = langString.updateStep;
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
            t = new Thread(getUpdateInfo);
            t.Start();
            updateHintStr(currentDicKey);
        }
        //Get notify
        private void getNotify() {
            // Posts a notifyType request to notifyUrl plus the language type. On success the
            // notice texts are written on the UI thread, and a null contentData blanks both
            // fields.
            try {
                string content = "";
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("notifyType", "newUpdaDetail");
                ZALDANONetWorkManager.UpdateStatus status = nm.httpPostForApi(notifyUrl + @"/" + langString.getLangType(), DataType.ZALDANOJsonManager.SwitchToJSON(dict), ref content);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS) {
                    NotityInfoEntity entity = new NotityInfoEntity();
                    entity = ZALDANOJsonManager.ParseJSON<NotityInfoEntity>(content, entity);
                    this.Dispatcher.Invoke(new Action(() => {
                        try {
                            updateMessage_h_tb_.Text = entity.contentData != null ? entity.contentData.PCNotice : "";
                            operation_method_h_tb.Text = entity.contentData != null ? entity.contentData.PCNoticex : "";
                        } catch {
                        }
                    }));
                }
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }
        private void SerilaConnectStatus(bool status) {
        }
        /// <summary>
        /// Reassembles device replies that may arrive whole, byte by byte, in pieces or two at
        /// once. With nothing pending it accepts a complete 4-byte CC or 15-byte CD frame, a lone
        /// header byte, or a partial frame. With bytes pending it appends to the buffer. Anything
        /// else is checked against two known concatenated replies. It sleeps on the calling serial
        /// thread before acting on acknowledgements.
        /// </summary>
        private void MySerialPort_DataReceived(byte[] buffer) {
            if (isUnloaded || buffer == null) return;
            if (buffer.Length >= 1) {
                // A complete frame arrived in a single read: 4 bytes for a status reply or 15 for
                // an ID reply.
                if ((buffer[0] == 0xCC && buffer.Length == 4 && recivenum == 0) || (buffer[0] == 0xCD && buffer.Length == 15 && recivenum == 0)) {
                    recivenum = 0;
                    if (buffer[1] == 0xDD) {
                        tempserialdata[0] = buffer[0];
                        tempserialdata[1] = buffer[1];
                        tempserialdata[2] = buffer[2];
                        tempserialdata[3] = buffer[3];
                        // An acknowledgement (bytes 2 and 3 are 0x02). In step 1 it starts the
                        // sender thread, and in steps 2, 3 and 4 it releases SendFirmware's wait
                        // loop after a stage-specific delay.
                        if (tempserialdata[0] == 0xcc && tempserialdata[1] == 0xdd && tempserialdata[2] == 0x02 && tempserialdata[3] == 0x02) {
                            RedataNum = 0;
                            if (sendStep == 1) {
                                Thread.Sleep(500);
                                t = new Thread(SendFirmware);
                                t.Start();
                                return;
                            } else if (sendStep == 2) {
                                Thread.Sleep(200);
                                Continue = true;
                                return;
                            } else if (sendStep == 3) {
                                Thread.Sleep(1000);
                                Continue = true;
                                return;
                            } else if (sendStep == 4) {
                                Continue = true;
                                return;
                            } else if (sendStep == 6) {
                                return;
                            } else if (sendStep == 0) {
                                return;
                            }
                        } else if (tempserialdata[0] == 0xcc && tempserialdata[1] == 0xdd && tempserialdata[2] == 0xf2 && tempserialdata[3] == 0xf2) {
                            if (sendStep == 1 || sendStep == 2 || sendStep == 3) {
                                RedataNum++;
                                serialManager.SendDataForAS(SentData, 0, 260);
                                Thread.Sleep(120);
                                if (RedataNum == 15) {
                                    sendStep = 4;
                                }
                            }
                            // Failure in the finish stage: the wait is released, the flag makes
                            // SendFirmware skip the success frame, and result 3 is reported on a
                            // new thread.
                            if (sendStep == 4) {
                                Continue = true;
                                updatafailflag = true;
                                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.ShowMessageDialog, langString.promptForAction?.updateError); //更新固件失败,请重试
                                updateHintStr("updateError");
                                updateResult = 3;
                                new Thread(sendUpdateResult).Start();
                            } else if (sendStep == 6) {
                                return;
                            } else if (sendStep == 0) {
                                return;
                            }
                        }
                    } else if (buffer[1] == 0xDE && buffer.Length == Rserialdata.Length) {
                        for (int i = 0; i < 15; i++) {
                            Rserialdata[i] = buffer[i];
                        }
                        for (int i = 3; i < 14; i++) {
                            Rserialdata[i] = (byte)(Rserialdata[i] ^ 0xBB);
                        }
                        firmware = Rserialdata[4].ToString() + Rserialdata[5].ToString();
                        for (int i = 6; i < 14; i++) {
                            serialnumber = serialnumber + Rserialdata[i].ToString();
                        }
                        // Only an ID read stores byte 3 as the device version.
                        if (sendStep == 7) {
                            robotversion = Rserialdata[3];
                            Thread.Sleep(200);
                            return;
                        }
                    }
                } else if ((buffer[0] == 0xCC && buffer.Length == 1 && recivenum == 0) || (buffer[0] == 0xCD && buffer.Length == 1 && recivenum == 0)) {
                    if (buffer[0] == 0xCC) {
                        recivenum++;
                        tempserialdata[0] = buffer[0];
                        return;
                    } else if (buffer[0] == 0xCD) {
                        recivenum++;
                        Rserialdata[0] = buffer[0];
                        return;
                    }
                } else if ((buffer[0] == 0xCC && (buffer.Length > 1 && buffer.Length <= 3) && recivenum == 0) || (buffer[0] == 0xCD && (buffer.Length > 1 && buffer.Length <= 14) && recivenum == 0)) {
                    recivenum = buffer.Length;
                    if (buffer[1] == 0xDD) {
                        if (buffer.Length > tempserialdata.Length) {
                            recivenum = 0;
                            return;
                        }
                        for (int i = 0; i < buffer.Length; i++) {
                            tempserialdata[i] = buffer[i];
                        }
                        return;
                    } else if (buffer[1] == 0xDE) {
                        for (int i = 0; i < buffer.Length; i++) {
                            Rserialdata[i] = buffer[i];
                        }
                        return;
                    }
                } else if (recivenum >= 1) {
                    if (sendStep == 7) {
                        // Overflow drops the partial reply; for example, 10 bytes held plus 6 new
                        // bytes exceeds 15, so recivenum resets and these bytes are discarded.
                        if (recivenum + buffer.Length > Rserialdata.Length) {
                            recivenum = 0;
                            return;
                        }
                        for (int i = 0; i < buffer.Length; i++) {
                            Rserialdata[recivenum] = buffer[i];
                            recivenum++;
                        }
                    } else {
                        if (recivenum + buffer.Length > tempserialdata.Length) {
                            recivenum = 0;
                            return;
                        }
                        for (int i = 0; i < buffer.Length; i++) {
                            tempserialdata[recivenum] = buffer[i];
                            recivenum++;
                        }
                    }
                    // A status reply completed across reads is handled like a whole one, except
                    // that Continue is set before the stage is checked.
                    if (recivenum == 4 && tempserialdata[1] == 0xdd) {
                        recivenum = 0;
                        if (tempserialdata[0] == 0xcc && tempserialdata[1] == 0xdd && tempserialdata[2] == 0x02 && tempserialdata[3] == 0x02) {
                            Continue = true;
                            RedataNum = 0;
                            if (sendStep == 1) {
                                Thread.Sleep(500);
                                t = new Thread(SendFirmware);
                                t.Start();
                                return;
                            } else if (sendStep == 2) {
                                Thread.Sleep(200);
                                Continue = true;
                                return;
                            } else if (sendStep == 3) {
                                Thread.Sleep(1000);
                                Continue = true;
                                return;
                            } else if (sendStep == 4) {
                                Continue = true;
                                return;
                            } else if (sendStep == 6) {
                                return;
                            } else if (sendStep == 0) {
                                return;
                            }
                        } else if (tempserialdata[0] == 0xcc && tempserialdata[1] == 0xdd && tempserialdata[2] == 0xf2 && tempserialdata[3] == 0xf2) {
                            // The reassembled reject path waits 500 ms before resending, longer
                            // than the single-read path.
                            Thread.Sleep(500);
                            if (sendStep == 1 || sendStep == 2 || sendStep == 3) {
                                RedataNum++;
                                serialManager.SendDataForAS(SentData, 0, 260);
                                Thread.Sleep(200);
                                if (RedataNum == 15) {
                                    sendStep = 4;
                                }
                            }
                            if (sendStep == 4) {
                                Continue = true;
                                updatafailflag = true;
                                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.ShowMessageDialog, langString.promptForAction?.updateError); //更新固件失败,请重试
                                updateHintStr("updateError");
                                updateResult = 3;
                                new Thread(sendUpdateResult).Start();
                            } else if (sendStep == 6) {
                                return;
                            } else if (sendStep == 0) {
                                return;
                            }
                        }
                    } else if (recivenum == 15 && Rserialdata[1] == 0xDE) {
                        recivenum = 0;
                        for (int i = 3; i < 14; i++) {
                            Rserialdata[i] = (byte)(Rserialdata[i] ^ 0xBB);
                        }
                        firmware = Rserialdata[4].ToString() + Rserialdata[5].ToString();
                        for (int i = 6; i < 14; i++) {
                            serialnumber = serialnumber + Rserialdata[i].ToString();
                        }
                        if (sendStep == 7) {
                            robotversion = Rserialdata[3];
                            Thread.Sleep(200);
                            return;
                        }
                    } else if (recivenum > 15) {
                        recivenum = 0;
                        return;
                    }
                } else {
                    // A CC DD 01 01 reply followed by an acknowledgement in one read: after 800 ms
                    // the sender's wait is released.
                    if (buffer.Length == 8 && buffer[0] == 0xCC && buffer[1] == 0xDD && buffer[2] == 0x01 && buffer[3] == 0x01 && buffer[4] == 0xCC && buffer[5] == 0xDD && buffer[6] == 0x02 && buffer[7] == 0x02) {
                        Thread.Sleep(800);
                        Continue = true;
                        RedataNum = 0;
                        return;
                    } else if (buffer.Length == 19 && buffer[0] == 0xCC && buffer[1] == 0xDD && buffer[2] == 0x01 && buffer[3] == 0x01 && buffer[4] == 0xCD && buffer[5] == 0xDE) {
                        for (int i = 4; i < 19; i++) {
                            Rserialdata[i - 4] = buffer[i];
                        }
                        for (int i = 3; i < 14; i++) {
                            Rserialdata[i] = (byte)(Rserialdata[i] ^ 0xBB);
                        }
                        firmware = Rserialdata[4].ToString() + Rserialdata[5].ToString();
                        for (int i = 6; i < 14; i++) {
                            serialnumber = serialnumber + Rserialdata[i].ToString();
                        }
                        if (sendStep == 7) {
                            robotversion = Rserialdata[3];
                            Thread.Sleep(200);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread, so its sleeps block the UI. It does nothing if the port is
        /// closed. The ID read goes first, so Rserialdata holds the device ID before any result is
        /// reported. A server file path starts the download; otherwise the server info is
        /// refreshed.
        /// </summary>
        private void starUpdate_h_Click(object sender, RoutedEventArgs e) {
            Thread.Sleep(200);
            isUnloaded = false;
            if (!serialManager.IsOpen()) return;
            Thread.Sleep(400);
            readrobotnum();
            if (helperEntity != null && helperEntity.filePath != "") {
                t = new Thread(dataFromFile);
                t.Start();
            } else {
                updateHintStr("currentlyLatest");
                t = new Thread(getUpdateInfo);
                t.Start();
            }
        }
        /// <summary>
        /// Sends command 0x11 with a random payload and sets sendStep to 7, so the reply lands in
        /// Rserialdata.
        /// </summary>
        private void readrobotnum() {
            try {
                int i = 2;
                sendStep = 7;
                SentData[0] = 0xaa;
                SentData[1] = (byte)rad.Next(50, 255);
                SentData[2] = 0x11;
                for (i = 3; i < 259; i++) {
                    SentData[i] = (byte)rad.Next(0, 255);
                }
                xorcalc();
                serialManager.SendDataForAS(SentData, 0, 260);
                Thread.Sleep(120);
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }

        /// <summary>
        /// Runs on a thread started by the receive handler once the ready command is acknowledged.
        /// The button is disabled and the host locked first. The finally block unlocks the host on
        /// every exit, including early returns.
        /// </summary>
        private void SendFirmware() {
            int i = 3;
            int j = 1;
            try {
                updateHintStr("startUpdate");

                this.Dispatcher.Invoke(new Action(() => {
                    starUpdate_h.IsEnabled = false;
                }));
                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, PriraVik.LockHostType.Lock);

                // Packet j covers image offsets (j-1)*256 to (j-1)*256+255. For example, a
                // 10000-byte image pads to 16384, which gives 64 packets; packet 40 covers
                // 9984..10239, and offsets from 10000 upward are sent as 0xFF.
                for (j = 1; j <= package_num; j++) {
                    Continue = false;
                    if (!isStart || isUnloaded) {
                        return;
                    }
                    SentData[0] = 0xaa;
                    SentData[1] = (byte)rad.Next(50, 255);
                    SentData[2] = 0x02;
                    sendStep = 2;
                    for (i = 3; i < 259; i++) {
                        // With no padding the length is a multiple of 8192, so every index up to
                        // package_num*256-1 lies inside hex_byte.
                        if (!dataflagfor8k) {
                            SentData[i] = hex_byte[(i - 3) + ((j - 1) * 256)];
                        } else if (dataflagfor8k) {
                            if ((i - 3) + ((j - 1) * 256) < Bytenum) {
                                SentData[i] = hex_byte[(i - 3) + ((j - 1) * 256)];
                            } else {
                                SentData[i] = 0xff;
                            }
                        }
                    }
                    xorcalc();
                    if (serialManager.IsOpen()) {
                        serialManager.SendDataForAS(SentData, 0, 260);
                    } else {
                        return;
                    }
                    // Blocks until the device acknowledges this packet; unloading, stopping or a
                    // closed port ends the whole transfer.
                    while (Continue == false) {
                        if (isUnloaded || isStart == false || !serialManager.IsOpen()) return;
                        Thread.Sleep(60);
                    }

                    // After every 32 packets (32 × 256 = 8192 bytes), command 0x03 is sent with a
                    // random payload, and the sender waits for its acknowledgement before
                    // continuing.
                    if ((j % 32 == 0) && (j != 0)) {
                        i = 3;
                        Continue = false;
                        SentData[0] = 0xaa;
                        SentData[1] = (byte)rad.Next(50, 255);
                        SentData[2] = 0x03;
                        sendStep = 3;
                        for (i = 3; i < 259; i++) {
                            SentData[i] = (byte)rad.Next(0, 255);
                        }
                        xorcalc();
                        if (serialManager.IsOpen()) {
                            serialManager.SendDataForAS(SentData, 0, 260);
                        } else {
                            return;
                        }
                        while (Continue == false) {
                            if (isUnloaded || isStart == false || !serialManager.IsOpen()) return;
                            Thread.Sleep(60);
                        }
                    }
                    // Reports progress after each packet; for example, j = 16 of 64 gives 25
                    // percent.
                    updateProcessBar(j, package_num);
                }
                // Finish command 0x04; this wait loop does not check isStart, so only unloading or
                // a closed port ends it early.
                Thread.Sleep(500);
                i = 3;
                Continue = false;
                SentData[0] = 0xaa;
                SentData[1] = (byte)rad.Next(20, 255);
                SentData[2] = 0x04;
                sendStep = 4;
                for (i = 3; i < 259; i++) {
                    SentData[i] = (byte)rad.Next(0, 255);
                }
                xorcalc();
                serialManager.SendDataForAS(SentData, 0, 260);
                while (Continue == false) {
                    if (isUnloaded || !serialManager.IsOpen()) return;
                    Thread.Sleep(60);
                }
                // The two-second pause gives a failure reply to the finish command time to set
                // updatafailflag.
                Thread.Sleep(1000);
                Thread.Sleep(1000);
                // Success path: command 0xAB carries the server version at byte 3, with random
                // bytes from byte 4 on. Result 4 is reported, and isStart is cleared so a new
                // start is needed.
                if (updatafailflag == false) {
                    i = 4;
                    Continue = false;
                    SentData[0] = 0xaa;
                    SentData[1] = (byte)rad.Next(20, 255);
                    SentData[2] = 0xab;
                    SentData[3] = serverversion;
                    sendStep = 6;
                    for (i = 4; i < 259; i++) {
                        SentData[i] = (byte)rad.Next(0, 255);
                    }
                    xorcalc();
                    serialManager.SendDataForAS(SentData, 0, 260);
                    AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, PriraVik.LockHostType.Unlock);
                    AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.ShowMessageDialog, langString.promptForAction?.updateSucceed); //更新固件成功
                    updateHintStr("robotupdatamsg");
                    updateResult = 4;
                    isStart = false;
                    AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.XBUpdateViewSendMsg, "exit");
                    new Thread(sendUpdateResult).Start();
                    Thread.Sleep(500);
                } else {
                    this.Dispatcher.Invoke(new Action(() => {
                        starUpdate_h.IsEnabled = true;
                    }));
                }
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            } finally {
                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, PriraVik.LockHostType.Unlock);
            }
        }

        /// <summary>
        /// Sets byte 259 to the low byte of the sum of bytes 2..258, then XORs bytes 2..259 with
        /// the key in byte 1; bytes 0 and 1 stay plain. For example, with key 0x50 and a sum of
        /// 0x1234, the checksum 0x34 is sent as 0x64. It must run once, after every field is set
        /// and before sending.
        /// </summary>
        private void xorcalc() {
            int i = 4;
            try {
                SentData[259] = (byte)((SentData[2] + SentData[3]) % 256);
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
            for (; i < 259; i++) {
                try {
                    SentData[259] = (byte)((SentData[259] + SentData[i]) % 256);
                } catch (Exception e) {
                    ZALDANOLog.WriteLog(e);
                }
            }
            i = 2;
            for (; i <= 259; i++) {
                try {
                    SentData[i] = (byte)(SentData[1] ^ SentData[i]);
                } catch (Exception e) {
                    ZALDANOLog.WriteLog(e);
                }
            }
        }
        /// <summary>
        /// Sends ready command 0x01 with a random payload. sendStep becomes 1 only after sending,
        /// and the acknowledgement in step 1 starts SendFirmware.
        /// </summary>
        private void waitrobotreturndata() {
            updateHintStr("ready");
            int i = 2;
            SentData[0] = 0xaa;
            SentData[1] = (byte)rad.Next(20, 255);
            SentData[2] = 0x01;
            for (i = 3; i < 259; i++) {
                try {
                    SentData[i] = (byte)rad.Next(0, 255);
                } catch (Exception e) {
                    ZALDANOLog.WriteLog(e);
                }
            }
            xorcalc();
            serialManager.SendDataForAS(SentData, 0, 260);
            sendStep = 1;
            Thread.Sleep(120);
        }
        /// <summary>
        /// Runs on a background thread. The request body is helperEntity with fileType and language
        /// added. The MD5 of the received data is computed as uppercase hex; if hashing throws, the
        /// MD5 value the server sent is used instead.
        /// </summary>
        public void dataFromFile() {
            this.Dispatcher.Invoke(new Action(() => {
                starUpdate_h.IsEnabled = false;
            }));
            DownloadEntity dlEntity = new DownloadEntity();
            helperEntity.fileType = "8200xx";
            helperEntity.devLangType = langString.getLangType();
            if (ZALDANONetWorkManager.httpDownload(@"/api/firmware/download", ZALDANOJsonManager.SwitchToJSON(helperEntity), ref dlEntity) == ZALDANONetWorkManager.UpdateStatus.SUCCESS) {
                string fileMD5Str = "";
                try {
                    if (dlEntity?.fileData != null) {
                        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                        fileMD5Str = DataConversionUtils.byteToHexStr(md5.ComputeHash(dlEntity?.fileData)).ToUpper();
                    }
                } catch (Exception) {
                    fileMD5Str = dlEntity.fileMD5.ToUpper();
                }
                updateHintStr("downloadSuccess");
                hex_byte = dlEntity.fileData;
                Bytenum = dlEntity.fileData.Length;
                // A length or MD5 mismatch stops here with the checkFail hint, before any frame is
                // sent.
                if ((dlEntity.fileLeng != Bytenum) || (fileMD5Str != dlEntity.fileMD5.ToUpper())) {
                    updateHintStr("checkFail");
                    return;
                }
                // For example, 20000 bytes: 20000 % 8192 = 3616, so 4576 padding bytes give 24576
                // bytes, or 96 packets. An exact 16384 bytes needs no padding and gives 64
                // packets.
                if ((dlEntity.fileData.Length % 8192) != 0) {
                    dataflagfor8k = true;
                    repairdatanum = 8192 - dlEntity.fileData.Length % 8192;
                    package_num = (uint)((dlEntity.fileData.Length + repairdatanum) / 256);
                } else {
                    dataflagfor8k = false;
                    package_num = (uint)(dlEntity.fileData.Length / 256);
                }
                // isStart must be true before the ready command, because SendFirmware returns at
                // once when it is false.
                isStart = true;
                updatafailflag = false;
                waitrobotreturndata();
            }
        }

        //progressBar
        private void updateProcessBar(double value, double maxValue) {
            // The percentage is value / maxValue * 100 and is handed to ProgressThread through
            // SendDataThread.
            try {
                new SendDataThread(value / maxValue * 100, ProgressThread).Run();
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }
        /// <summary>
        /// The argument is parsed through its string form; the progress bar takes 0..100 and the
        /// task bar a fraction from 0 to 1.
        /// </summary>
        private void ProgressThread(object datas) {
            if (datas == null) return;
            double progress = double.Parse(datas + "");
            this.Dispatcher.Invoke(new Action(() => {
                updateProgressBar_h_lb.Value = progress;
                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.TaskBarValue, progress / 100);
            }));
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {

        }

        //Get update info
        public void getUpdateInfo() {
            string content = "";
            try {
                getNotify();
                // The reply is parsed into helperEntity whatever the status. Only status 1 sets
                // serverversion, and a failed byte conversion is caught and logged below.
                ZALDANONetWorkManager.UpdateStatus status = nm.httpPost(@"/api/obdFirmware/" + langString.getLangType() + @"/latest", "", ref content);
                helperEntity = ZALDANOJsonManager.ParseJSON<DevUpdateInfo>(content, helperEntity);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS) {
                    if (helperEntity.status == 1) {
                        serverversion = Convert.ToByte(helperEntity.devUpdaNum);
                    } else {
                        updateHintStr("deviceNotExist");
                    }
                } else {
                    updateHintStr("currentlyLatest");
                }
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }
        //SET Hint Content
        public void updateHintStr(string str) {
            // Dispatcher.Invoke blocks the calling thread until the UI applies the text. The key
            // is kept so refreshUI can reapply it in another language.
            this.Dispatcher.Invoke(new Action(() => {
                try {
                    currentDicKey = str;
                    operation_h_tb.Text = dicKeyString(currentDicKey);
                } catch {
                }
            }));
        }
        /// <summary>
        /// A missing key or an empty dictionary yields an empty string instead of an exception.
        /// </summary>
        private string dicKeyString(string key) {
            if (dic == null || dic.Count <= 0) return "";
            try {
                return dic[key];
            } catch {
                return "";
            }
        }
        //Send update result
        private void sendUpdateResult() {
            // The device ID and version come from the decoded ID reply in Rserialdata, so it needs
            // the read made by the start click. updateResult is reset after the post whatever the
            // response.
            try {
                if (Rserialdata.Length != 15) {
                    return;
                }
                UpdateResultEntity entity = new UpdateResultEntity();
                entity.devid = GetDevNumberCode.GetOBDCode(Rserialdata);
                entity.devVersion = Rserialdata[3] + "";
                entity.result = updateResult;
                string content = "";
                nm.httpPostForApi(updateResultUrl, ZALDANOJsonManager.SwitchToJSON(entity), ref content);
                updateResult = 0;
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }

        /// <summary>
        /// Re-enables the start button; the detail text is read from PublicDevInfo.mDevInfo, not
        /// from the argument.
        /// </summary>
        public void DevUpdaInfoRefresh(PriraVik.DevInfo devInfo) {
            try {
                this.Dispatcher.Invoke(new Action(() => {
                    starUpdate_h.IsEnabled = true;
                    dev_detail.Text = PriraVik.PublicDevInfo.mDevInfo.msgStr + " " + PriraVik.PublicDevInfo.mDevInfo.devCode + " " + PriraVik.PublicDevInfo.mDevInfo.devVsersion;
                }));
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }

        /// <summary>
        /// Disables the start button and unlocks the host when the device disconnects.
        /// </summary>
        public void DevOffConnet() {
            try {
                this.Dispatcher.Invoke(new Action(() => {
                    operation_h_tb.Text = langString.promptForAction?.checkDevIsConnect;
                    starUpdate_h.IsEnabled = false;
                    dev_detail.Text = PriraVik.PublicDevInfo.mDevInfo.msgStr;
                }));
                AssistantPlugin.PluginInstance.SetMSG(PriraVik.MSGType.LockHost, PriraVik.LockHostType.Unlock);
            } catch (Exception e) {
                ZALDANOLog.WriteLog(e);
            }
        }

        /// <summary>
        /// Resets every protocol field and allocates fresh frame buffers, so no partial reply or
        /// old image survives a reload. It switches the serial manager to this view's send mode and
        /// refreshes server info in the background, and the initial hint depends on whether the
        /// port is open.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            serialManager.mCurentSendDataFunction = SerialManage.CurentSendDataFunction.SendDataFunction_AS;
            actionType = ActionType.SNED_GET_CMD;
            dataflagfor8k = false;
            repairdatanum = 0;
            hex_byte = null;   //升级文件内容
            Bytenum = 0;   //升级文件大小
            package_num = 0;  //升级文件内容拆分次数
            SentData = new byte[260];
            Continue = false;
            recivenum = 0;
            sendStep = 0;
            serverversion = 0;
            robotversion = 0;
            tempserialdata = new byte[4];
            Rserialdata = new byte[15];
            updatafailflag = false;
            firmware = "";
            serialnumber = "";

            updateProgressBar_h_lb.Value = 0;
            updateProgressBar_h_lb.Minimum = 0;
            updateProgressBar_h_lb.Maximum = 100;
            t = new Thread(getUpdateInfo);
            t.Start();
            try {
                if (serialManager.IsOpen()) {
                    currentDicKey = "acqUpdaInfo";
                    operation_h_tb.Text = langString.promptForAction?.devConnectSuccses;
                } else {
                    currentDicKey = "devConnectFail";
                    operation_h_tb.Text = langString.promptForAction?.checkDevIsConnect;
                }
                label_h_lb.Content = langString.updateContent;
                labe2_h_lb.Content = langString.updateStepTitle;
                starUpdate_h.Content = langString.startBtnTitle;
                operation_method_h_tb.Text = langString.updateStep;
                dev_detail.Text = PriraVik.PublicDevInfo.mDevInfo.msgStr + " " + PriraVik.PublicDevInfo.mDevInfo.devCode + " " + PriraVik.PublicDevInfo.mDevInfo.devVsersion;
            } catch (Exception f) {
                ZALDANOLog.WriteLog(f);
            }
        }

        /// <summary>
        /// Switching the send mode off and setting both flags makes the receive handler ignore
        /// input and every SendFirmware wait loop return.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            serialManager.mCurentSendDataFunction = SerialManage.CurentSendDataFunction.SendDataFunction_NONO;
            isUnloaded = true;
            isStart = false;

        }
    }
}
