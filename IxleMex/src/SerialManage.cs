/*
 * Manages one serial port and one USB HID device through a single shared instance that every
 * caller gets from the GetSerialManageInstance overloads. Each overload also stores the caller's
 * data or status callback. The constructor subscribes to the USB device's events and starts a
 * background thread that polls the serial port. Incoming serial bytes go to the main and module
 * byte handlers. Incoming USB packets are either passed through raw (OBD model) or decoded,
 * checked for a device serial number, and then sent to the USB handlers. Outgoing USB commands are
 * framed with the captured serial number, or a fixed default until one is captured. Every state
 * change is reported through SendCurrentStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using Log;
using System.Threading;
using PriraVik;
using DraleRix;
using UsbHid;

namespace IxleMex
{
    public class SerialManage
    {
        /// <summary>
        /// Shared across the process and set on each transport event. It becomes 0xe7 when serial
        /// data arrives, the first byte of each USB packet when one arrives, and 0x00 when the USB
        /// device disconnects. Readers therefore see whichever transport delivered last.
        /// </summary>
        public static byte protocolHead = 0x00;

        public delegate void DevStatusFunc(DevType devType, DevStatusType status, string message);
        /// <summary>
        /// Raised by SendCurrentStatus for every serial and USB state change, after
        /// curentConnectInfo has been updated.
        /// </summary>
        public event DevStatusFunc DevStatusEven;

        public delegate void SerialStatusFunc();
        /// <summary>
        /// Raised on every monitor tick, about every 800 ms, for as long as the serial port is not
        /// open, not only once per loss.
        /// </summary>
        public event SerialStatusFunc SerialStatusEven;

        public delegate void MsgHandleFuncWithBOOL(bool b);

        public enum CurrentFunctionModule { UnModule = -1, HomeModule, AutorModule, CheckCodeModule,
        DataqProcessingModule,HandyBabyModule,JMModule,ZALDANOAssistantModule,OterModule,DALDEZAModule,GJMModule,ALCModule,RedemptionModule,RepairRedemptionModule,DNARepairRedemptionModule,OBDModule};

        /// <summary>
        /// 0x20 and 0x60 are the marker bytes that SendDataUsb and SendDataUsbResponse place after
        /// the serial number. SetHBSN accepts either value at offset 23 of a reply.
        /// </summary>
        public enum ResponseStatus
        {
            ResponseStatus_None = 0,
            ResponseStatus_Active = 0x60,
            ResponseStatus_action = 0x20,
            ResponseStatus_Passive = 0x7F
        }

        public CurrentFunctionModule currentFunctionModule;

        public delegate void MainDataHandleFunc(byte[] data);
        /// <summary>
        /// Each handler slot holds one delegate. Each GetSerialManageInstance overload overwrites
        /// its slot, so the last caller to register wins, and passing null clears the slot.
        /// </summary>
        private MainDataHandleFunc mainDataHandle = null;//主界面使用的回调
        public delegate void DataHandleFunc(byte[] data);
        private DataHandleFunc ModuleDataHandle = null;//功能界面的回调
        public delegate void MainDataHandleFuncUsb(byte[] data, DataErrorCode.USBDataErrorCode code);
        /// <summary>
        /// Unlike the single-slot module handler, this is an event, so several listeners can
        /// receive every USB packet together with its decode result.
        /// </summary>
        public event MainDataHandleFuncUsb MainDataHandleUsb;
        public delegate void DataHandleFuncUsb(byte[] data, DataErrorCode.USBDataErrorCode code);
        private DataHandleFuncUsb ModuleDataHandleUsb = null;//Usb数据处理

        private MsgHandleFuncWithBOOL mDevStatusMsgHandle = null;//硬件状态显示的回调

        public SerialPort MySerialPort = null;//操作串口的句柄
        //管理串口的操作
        public int bytesToRead = 0;
        public byte[] myData; //保存串口应答的数据
        private bool SerialConnectMonitorRun = false;
        private String mSerialName = null;
        private int mBaudRate = 115200;
        private int mDataBits = 8;

        //管理Usb的操作
        public UsbHidDevice Device;
        /// <summary>
        /// InitHidUSB matches the USB device by this vendor and product ID pair.
        /// </summary>
        static int vendorId = 0x0587;//1415
        static int productId = 0x5854;//22612
        /// <summary>
        /// Created eagerly, so the constructor runs as soon as the class is first used. The USB
        /// hooks and the serial monitor thread are therefore live before any caller has registered
        /// callbacks.
        /// </summary>
        private static SerialManage mSerialManageInstance = new SerialManage();
        /// <summary>
        /// Holds 16 bytes copied from offsets 7 to 22 of a USB reply. It is null until a matching
        /// reply arrives and is cleared on USB disconnect. While it is null, Handy2SN returns a
        /// fixed default.
        /// </summary>
        private byte[] HBII_SN_DATA = null;//7 个字节到第二十三。
        /// <summary>
        /// Set from the second byte of each outgoing USB command, even when the send itself does
        /// not happen. A raw byte of 1 casts to CurrentCommentTypeGetSN, which makes
        /// DeviceDataReceived pass the following replies to SetHBSN.
        /// </summary>
        private CurrentCommentType currentCommentType = CurrentCommentType.CurrentCommentTypeNone;

        public enum CurrentCommentType
        {
            /// <summary>
            /// The ordinal values matter because they are compared with a raw command byte: None is
            /// 0, GetSN is 1 and Update is 2.
            /// </summary>
            CurrentCommentTypeNone=0,
            CurrentCommentTypeGetSN,
        CurrentCommentTypeUpdate
        }
        private SerialManage() 
        {
            mainDataHandle = null;
            ModuleDataHandle = null;
            MainDataHandleUsb = null;
            ModuleDataHandleUsb = null;

            mDevStatusMsgHandle = null;

            MySerialPort = null;
            bytesToRead = 0;

            SerialConnectMonitorRun = false;
            mSerialName = null;
            mBaudRate = 115200;
            mDataBits = 8;

            HBII_SN_DATA = null;
            // USB setup runs before the serial monitor starts. InitHidUSB swallows its own
            // failures, so if the UsbHidDevice constructor throws, Device stays null and the
            // instance is still created.
            try
            {
                InitHidUSB();
                InitSerial();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        void InitHidUSB()
        {
            try
            {
                Device = new UsbHidDevice(vendorId, productId);

                // Handlers are attached before UsbCommandData.InitAES runs. If InitAES throws, the
                // handlers stay attached and the error is ignored.
                Device.OnConnected += new UsbHidDevice.ConnectedDelegate(DeviceOnConnected);
                Device.OnDisConnected += new UsbHidDevice.DisConnectedDelegate(DeviceOnDisConnected);
                Device.DataReceived += new UsbHidDevice.DataReceivedDelegate(DeviceDataReceived);

                UsbCommandData.InitAES();
            }
            catch (Exception)
            {
            }
        }
        void InitSerial()
        {
            // Marked as a background thread so the endless polling loop does not keep the process
            // alive on exit.
            new Thread(DetectorIsSerialConnect) { IsBackground = true }.Start();//开启串口检测的thread
        }
        public static SerialManage GetSerialManageInstance()
        {
            return mSerialManageInstance;
        }
        public static SerialManage GetSerialManageInstance(DataHandleFunc dataHandle)
        {
            // Only the serial module handler is replaced here. The main handler and the status
            // callback keep their earlier values.
            mSerialManageInstance.ModuleDataHandle = dataHandle;
            return mSerialManageInstance;
        }

        public static SerialManage GetSerialManageInstanceUsb(DataHandleFuncUsb dataHandle)
        {
            mSerialManageInstance.ModuleDataHandleUsb = dataHandle;
            return mSerialManageInstance;
        }
        public static SerialManage GetSerialManageInstance(MainDataHandleFunc dataHandle, MsgHandleFuncWithBOOL devStatusMsgHandle)
        {
            mSerialManageInstance.mainDataHandle = dataHandle;
            //显示连接状态的回调函数
            mSerialManageInstance.mDevStatusMsgHandle = devStatusMsgHandle;

            return mSerialManageInstance;
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="BaudRate"></param>
        /// <param name="DataBits"></param>
        /// <param name="IsOpenSerialConnectMonitor">开启串口插拔监听,默认true开启</param>
        /// <returns></returns>
        public bool OpenSerial(String Name, int BaudRate, int DataBits, bool IsOpenSerialConnectMonitor)
        {
            try
            {
                // A null or empty name returns false at once, without closing the current port or
                // raising any status.
                if (Name == null || Name == "") return false;
                // A previous port, open or not, is closed and released first so the same port name
                // can be opened again.
                if (MySerialPort != null)
                {
                    // Close failures on the old port are ignored, and the old reference may
                    // survive if Dispose throws. The new port object is created in either case.
                    try
                    {
                        MySerialPort.Close();
                        MySerialPort.Dispose();
                        MySerialPort = null;
                    }
                    catch (Exception ex)
                    {
                    }
                }

                mSerialName = Name;
                mBaudRate = BaudRate;
                mDataBits = DataBits;

                // Configured as the given baud rate and data bits, one stop bit and no parity,
                // with 4096-byte read and write buffers.
                MySerialPort = new SerialPort();

                MySerialPort.PortName = mSerialName;
                MySerialPort.BaudRate = mBaudRate;
                MySerialPort.DataBits = mDataBits;
                MySerialPort.StopBits = StopBits.One;
                MySerialPort.Parity = Parity.None;
                MySerialPort.ReadBufferSize = 4096;
                MySerialPort.WriteBufferSize = 4096;

                MySerialPort.Open();
                // The receive handler is attached only after Open succeeds. If Open throws,
                // MySerialPort stays as an unopened object, so IsOpen returns false.
                MySerialPort.DataReceived += new SerialDataReceivedEventHandler(MySerialPort_DataReceived);

                // Reports ConnectNormal on success; failures to open are reported as OpenFail
                // with the exception message.
                SendCurrentStatus(DevType.Serial, DevStatusType.ConnectNormal, "");
                mDevStatusMsgHandle?.Invoke(true);

                return true;
            }
            catch (Exception ex)
            {
                // The failure is reported with the exception text. The status callback is not
                // called on this path.
                SendCurrentStatus(DevType.Serial, DevStatusType.OpenFail,ex.Message);
                return false;
            }
        }

        /// <summary>
        /// True means either that a loss has already been reported or that the port was never open.
        /// This is why ConnectLost fires only on an open-to-closed transition and not at startup
        /// when no port has been opened.
        /// </summary>
        bool isReminder = true;//用来控制是不是多次回调了的提醒
        /// <summary>
        /// Overwritten by every SendCurrentStatus call, so it always holds the last device and
        /// status that were reported.
        /// </summary>
        public DevInfo curentConnectInfo = new DevInfo();
        /// <summary>
        /// Chooses between the raw and decoded USB receive paths, and decides whether the
        /// one-argument SendDataUsb sends anything.
        /// </summary>
        public DevType curentDevModel=DevType.HBII;
        public enum CurentSendDataFunction { SendDataFunction_NONO, SendDataFunction_XB, SendDataFunction_AS }
        
        /// <summary>
        /// SendDataForXB and SendDataForAS write only while this field holds their own value.
        /// </summary>
        public CurentSendDataFunction mCurentSendDataFunction= CurentSendDataFunction.SendDataFunction_NONO;
        //线程，串口插拔检查
        public void DetectorIsSerialConnect()
        {
            // Trace of the loop: a first tick with the port open sets isReminder to false. A later
            // tick with it closed reports ConnectLost, passes false to the status callback,
            // re-announces USB if it is connected, raises SerialStatusEven and sets isReminder to
            // true. Further closed ticks only raise SerialStatusEven.
            Thread.Sleep(1300);
            while (true)
            {
                Thread.Sleep(800);
                if (!IsOpen())
                {
                    if (!isReminder)
                    {//提醒只能有一次
                        SendCurrentStatus(DevType.Serial, DevStatusType.ConnectLost, "");
                        mDevStatusMsgHandle?.Invoke(false);
                        if (isConnectUSB)
                        {
                            // The USB link is reported again because the serial loss has just
                            // become the current entry in curentConnectInfo.
                            SendCurrentStatus(DevType.USB, DevStatusType.ConnectNormal, "");
                        }
                    }
                    SerialStatusEven?.Invoke();
                    isReminder = true;
                }
                else
                {
                    isReminder = false;
                }
            }

        }


        /// <summary>
        /// Limits GetHBSNCode to 8 requests. It is reset only when that method returns from inside
        /// its loop.
        /// </summary>
        private int getSNAttempts = 0;//避免死循环


        private void DeviceDataReceived(byte[] buf)
        {//Thread
            // Runs on the USB device's receive callback. Null or empty packets are dropped before
            // protocolHead is touched.
            if (buf == null || buf.Length<1) return;
            protocolHead = buf[0];//usb的传输协议
    
            // A leading 0xaa switches UsbCommandData.headData to 0xaa for later frames.
            // DeviceOnDisConnected sets it back to 0x55.
            if (buf!=null && buf[0] == 0xaa)
            {//对应USBAA的协议，单片机的返回为0xaa
                UsbCommandData.headData = 0xaa;
            }
            
            // The OBD path skips decoding and serial number capture. A first byte of 0xa5 is
            // passed to the module handler as success, and any other first byte as
            // USB_SetCAN_Incorrect_Format. Main listeners always receive success on this path.
            if (curentDevModel == DevType.OBD)
            {//OBD的数据
                if (buf != null && buf[0] == 0xa5)//这个的解析参考AS，和OBD数据处理
                    ModuleDataHandleUsb(buf, DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS);
                else
                    ModuleDataHandleUsb(buf, DataErrorCode.USBDataErrorCode.USB_SetCAN_Incorrect_Format);
                MainDataHandleUsb?.Invoke(buf, DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS);
            }
            else
            {
                // ProtocolDecode returns an error code and replaces buf through ref. The code
                // after this line, the serial number checks and both handlers, works on the
                // replaced buffer, and the handlers receive it even when the code reports an
                // error.
                DataErrorCode.USBDataErrorCode protocalError = UsbCommandData.ProtocolDecode(buf, ref buf);
                if (currentCommentType == CurrentCommentType.CurrentCommentTypeGetSN)
                {
                    SetHBSN(buf);
                }
                // A second capture rule that applies whatever the last command was. For example, a
                // decoded buffer of 26 or more bytes with 0xFF at offset 24 and 0x7E at offset 25
                // has bytes 7 to 22 stored as the serial number.
                if (buf.Length >= 26 && buf[24] == 0xFF && buf[25] == 0x7E)
                {
                    HBII_SN_DATA = buf.Skip(7).Take(16).ToArray();
                }
                ModuleDataHandleUsb?.Invoke(buf, protocalError);
                MainDataHandleUsb?.Invoke(buf, protocalError);
            }
    
        }
        public bool UsbConnect()
        {
            return Device.Connect();
        }

        public bool IsConnectUSB()
        {
            return isConnectUSB;
        }

        bool isConnectUSB = false;

        /// <summary>
        /// Status reporting runs on a new thread. The header resets below happen at once on the
        /// callback thread, so the status thread may run before or after them.
        /// </summary>
        private void DeviceOnDisConnected()
        {
            new Thread(DeviceOnDisConnectedThread).Start();

            protocolHead = 0x00;//usb的传输协议
            UsbCommandData.headData = 0x55;
        }
        private void DeviceOnDisConnectedThread()
        {
            // With the serial number cleared, Handy2SN returns the fixed default until a new reply
            // is captured.
            HBII_SN_DATA = null;
            isConnectUSB = false;
            SendCurrentStatus(DevType.USB, DevStatusType.ConnectLost, "");
            // If the serial port is still open, it is announced again so that it becomes the
            // current link in curentConnectInfo.
            if (IsOpen())
            {
                SendCurrentStatus(DevType.Serial, DevStatusType.ConnectNormal, "");
            }
        }
        void DeviceOnConnected()
        {

            new Thread(DeviceOnConnectedThread).Start();
        }
        private void DeviceOnConnectedThread()
        {
            isConnectUSB = true;
            SendCurrentStatus(DevType.USB, DevStatusType.ConnectNormal, "");
        }

        public void GetHBSNCode()
        {
            // Blocks the caller for up to 8 rounds of 500 ms, about 4 s. Each round sends the
            // GetSN command through the two-argument SendDataUsb, which sends in OBD mode as well.
            // If a serial number is already known, the method returns at once without sending.
            while (HBII_SN_DATA == null)
            {
                getSNAttempts++;
                SendDataUsb(HBIICommentCollecting.GetSN,null);
                Thread.Sleep(500);
                if (HBII_SN_DATA != null || getSNAttempts >= 8)
                {
                    getSNAttempts = 0;
                    return;
                }

            }
        }
        private void MySerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Set before the null check, so even a spurious event marks serial as the last
            // transport.
            protocolHead = 0xe7;//串口的传输协议
            if (MySerialPort == null) return;
            int bytesToRead = MySerialPort.BytesToRead;
            // The loop waits in 10 ms steps while the buffered count keeps growing and stays below
            // 2048. For example, 100 bytes, then 300 after 10 ms, then 300 again ends the wait,
            // and all 300 bytes are read. At 2048 or more bytes it stops waiting.
            Thread.Sleep(10);

            while (bytesToRead < MySerialPort.BytesToRead && MySerialPort.BytesToRead < 2048)
            {
                bytesToRead = MySerialPort.BytesToRead;
                Thread.Sleep(10);
            }

            int n = MySerialPort.BytesToRead;
            byte[] buf = new byte[n];
            MySerialPort.Read(buf, 0, n);
            // The count can be 0 if the data was already drained, and an empty read is not passed
            // on.
            if (buf == null || buf.Length == 0) return;
            try
            {
                // The main handler is given to SendDataThread with MainSerialData as its target,
                // and any exception from that is swallowed. The module handler then runs on this
                // event thread, and its exceptions are logged.
                if (mainDataHandle != null)
                {
                    new SendDataThread(buf, MainSerialData).Run();
                }
            }
            catch (Exception ex)
            {
            }
            try
            {
                ModuleDataHandle?.Invoke(buf);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        private void MainSerialData(Object datas)
        {
            if (datas == null) return;
            mainDataHandle((byte[])datas);
        }
        //向串口发送数据
        public void SendData(byte[] data)
        {
            // Does nothing if the port is missing or closed. Before writing, it drops any unread
            // received bytes, so what arrives next follows this write. A write failure is logged
            // and reported as SendDataFail.
            if (data == null) return;
            try
            {
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail,ex.Message);
            }
        }

        public void SendDataUsb(byte[] commentData)
        {//新的对应的APP函数
            // Sends only while the model is HBII; in OBD mode this call does nothing.
            if (curentDevModel == DevType.HBII)
                SendDataUsb(commentData, null);
        }
        public void SendObdData(byte[] commentData)
        {//CAN转发，app
            // No connection check and no try block here, so any exception from
            // UsbCommandData.obdData or SendMessage reaches the caller.
            if (commentData == null) return;
            byte[] buf = UsbCommandData.obdData(commentData);
            Device.SendMessage(buf);
        }
        //OBD的命令加上缓冲区的字节数
        public void SendObdData(byte[] commentData, byte[] cType)
        {//CAN转发，app
            if (commentData == null) return;
            byte[] buf = UsbCommandData.obdData(commentData, cType);
            Device.SendMessage(buf);
        }
        public void SendDataUsb(byte[] commentData, byte[] data)
        {//对应的上味USB函数，需要通过编码流程的
            // The frame is built by UsbCommandData.endData from the serial number, the 0x20
            // marker, the command and the optional payload. Handy2SN also refreshes
            // MyStrings.devSNToken as a side effect. When the device is not connected, or endData
            // returns null, nothing is sent and nothing is reported.
            if (commentData == null) return;
            // Runs before the connection check, so a GetSN command changes the receive state even
            // when it is not sent.
            if (commentData.Length >= 2)
                currentCommentType = (CurrentCommentType)commentData[1];
            try
            {
                if (Device.IsDeviceConnected)
                {
                    //这里只获取了相同的设备号，没有获取主板的编号，要获取就传入主板的编号
                    byte[] buf = UsbCommandData.endData(Handy2SN(),0X20, commentData, data);
                    List<byte> list = new List<byte>();
                    list.AddRange(Handy2SN());
                    list.Add(0x20);
                    list.AddRange(commentData);
                    if (data != null)
                    {
                        list.AddRange(data);
                    }
                    if (buf == null) return;
                    Device.SendMessage(buf);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
            }
        }

        public void SendDataEbabyUsb(byte[] commentData, byte[] data)
        {//对应的上味USB函数，需要通过编码流程的,EBABY专用
            // The same flow as the two-argument SendDataUsb, except that the frame is built by
            // UsbCommandData.endEbabyData.
            if (commentData == null) return;
            if (commentData.Length >= 2)
                currentCommentType = (CurrentCommentType)commentData[1];
            try
            {
                if (Device.IsDeviceConnected)
                {
                    //这里只获取了相同的设备号，没有获取主板的编号，要获取就传入主板的编号
                    byte[] buf = UsbCommandData.endEbabyData(Handy2SN(),0X20, commentData, data);
                    List<byte> list = new List<byte>();
                    list.AddRange(Handy2SN());
                    list.Add(0x20);
                    list.AddRange(commentData);
                    if (data != null)
                    {
                        list.AddRange(data);
                    }
                    if (buf == null) return;
                    Device.SendMessage(buf);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Sends an already framed buffer as is, with no connection check. A null buffer is
        /// ignored.
        /// </summary>
        private void SendDataThread(object data)
        {
            if (data == null) return;
            Device.SendMessage((byte[])data);
        }


        public void SendDataUsbResponse(byte[] commentData, byte[] data)
        {//对应的上味USB函数，需要通过编码流程的,用于推送消息
            // The same flow as SendDataUsb, but with marker 0x60 instead of 0x20.
            if (commentData == null) return;
            if (commentData.Length >= 2)
                currentCommentType = (CurrentCommentType)commentData[1];
            try
            {
                if (Device.IsDeviceConnected)
                {
                    //这里只获取了相同的设备号，没有获取主板的编号，要获取就传入主板的编号
                    byte[] buf = UsbCommandData.endData(Handy2SN(),0x60, commentData, data);
                    List<byte> list = new List<byte>();
                    list.AddRange(Handy2SN());
                    list.Add(0x60);
                    list.AddRange(commentData);
                    if (data != null)
                    {
                        list.AddRange(data);
                    }
                    if (buf == null) return;
                    Device.SendMessage(buf);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
            }
        }

        public void SendDataUsbForUpdate(byte[] data)
        {//对应的上味USB函数，需要通过编码流程的,用于主板升级
            // Sends the buffer unframed, and currentCommentType is left as it was.
            try
            {
                if (data == null) return;
                if (Device.IsDeviceConnected)
                {
                    Device.SendMessage(data);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
            }
        }

        public byte[] Handy2SN()
        {
            // When a serial number is known, its bytes 4 to 15 (12 bytes) go to checkCodeForII on
            // every call, and the result is stored in MyStrings.devSNToken. A failure there is
            // logged and the serial number is still returned. The stored array itself is returned,
            // so changing it changes the kept serial number.
            if (HBII_SN_DATA != null)
            {
                try
                {
                    MyStrings.devSNToken = DataType.GetDevNumberCode.checkCodeForII(HBII_SN_DATA.Skip(4).Take(12).ToArray());
                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog("SNERROR："+ex);
                }
                return HBII_SN_DATA;
            }
            else
            {
                //213, 198, 214, 208, 177, 166, 181, 196, 196, 218, 178, 191, 214, 184, 193, 238
                return new byte[] { 0xD5, 0xC6, 0xD6, 0xD0, 0xB1, 0xA6, 0xB5, 0xC4, 0xC4, 0xDA, 0xB2, 0xBF, 0xD6, 0xB8, 0xC1, 0xEE };
            }
        }
        private void SetHBSN(byte[] data)
        {
            // For example, a reply of 26 or more bytes with 0x20 or 0x60 at offset 23, 0xff at
            // offset 24 and 0x01 at offset 25 has bytes 7 to 22 stored. The 16 serial bytes
            // therefore end right before the marker.
            if (data == null || data.Length < 26) return;
            if ((data[23] == 0x60 || data[23] == 0x20) && data[24] == 0xff && data[25] == 0x01)
            {
                HBII_SN_DATA = data.Skip(7).Take(16).ToArray();
            }
        }
        public void SendData(byte[] data, bool noResponse)
        {
            // Behaves exactly like the one-argument SendData overload, with the same discard,
            // write and failure report.
            if (data == null) return;
            try
            {
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        //向串口发送数据
        public void SendData(byte[] data, int offset, int count)
        {
            // SerialPort.Write throws when offset and count fall outside the array. That exception
            // is caught here and reported as SendDataFail.
            try
            {
                if (data == null) return;
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, offset, count);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        public void SendDataForXB(byte[] data, int offset, int count)
        {
            try
            {
                // The mode check is inside the try. Callers outside the XB mode get a silent
                // return with no status.
                if (mCurentSendDataFunction != CurentSendDataFunction.SendDataFunction_XB)return ;
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, offset, count);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        //向串口发送数据给携保
        public void SendDataForXB(byte[] data)
        {
            if (mCurentSendDataFunction != CurentSendDataFunction.SendDataFunction_XB) return;
            try
            {
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        public void SendDataForAS(byte[] data, int offset, int count)
        {
            try
            {
                // The same gating as SendDataForXB, but against the AS mode.
                if (mCurentSendDataFunction != CurentSendDataFunction.SendDataFunction_AS) return;
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, offset, count);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        //向串口发送数据给AS
        public void SendDataForAS(byte[] data)
        {
            if (mCurentSendDataFunction != CurentSendDataFunction.SendDataFunction_AS) return;
            try
            {
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    DiscardInBuffer();
                    MySerialPort.Write(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog("发送数据异常：" + ex.Message + "\n异常栈：\n" + ex.StackTrace);
                SendCurrentStatus(DevType.Serial, DevStatusType.SendDataFail, ex.Message);
            }
        }
        //关闭串口
        public void Close()
        {
            // Waits 1 s before closing an existing port. CloseSuccess and a false status are
            // reported even when no port was open.
            try
            {
                if (MySerialPort != null)
                {
                    SerialConnectMonitorRun = false;
                    Thread.Sleep(1000);
                    MySerialPort.Close();
                    MySerialPort.Dispose();
                    MySerialPort = null;

                }
                SendCurrentStatus(DevType.Serial, DevStatusType.CloseSuccess, "");
                mDevStatusMsgHandle?.Invoke(false);
            }
            catch (Exception ex)
            {

            }
        }

        public void DiscardInBuffer()
        {
            try
            {
                // Errors from discarding are swallowed, so the send methods that call this always
                // go on to write.
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    MySerialPort.DiscardInBuffer();
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void DiscardOutBuffer()
        {
            try
            {
                if ((MySerialPort != null) && (MySerialPort.IsOpen == true))
                {
                    MySerialPort.DiscardOutBuffer();
                }
            }
            catch (Exception ex)
            {

            }
        }
        //串口是否已打开
        public bool IsOpen()
        {
            if (MySerialPort == null)
                return false;
            return MySerialPort.IsOpen;
        }

        //发送串口的状态，用于更新主界面的串口状态
        private void SendCurrentStatus(DevType devType, DevStatusType status, String message)
        {
            try
            {
                // curentConnectInfo is updated before subscribers run, so a handler that reads it
                // sees this status. Subscriber exceptions are logged and not passed to the caller.
                curentConnectInfo.connetType = status;
                curentConnectInfo.currentDev = devType;
                DevStatusEven?.Invoke(devType, status, message);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        public void setObdModel()
        {
            // Switches receive handling to the raw path and stops the one-argument SendDataUsb
            // from sending.
            curentDevModel =DevType.OBD;
        }
        public void reHbModel()
        {
            curentDevModel=DevType.HBII;
        }
        public void SendGetSNCMDForHBII()
        {
            // Sends the GetSN command with a one-byte payload of 0x01. Unlike GetHBSNCode, it
            // neither waits nor retries.
            SendDataUsb(HBIICommentCollecting.GetSN, new byte[] { 0x01 });
        }

        public bool isDevConnect()
        {
            // Asks the device directly, whereas IsConnectUSB returns a flag set on the connect and
            // disconnect threads, which may lag behind.
            return Device.IsDeviceConnected;
        }
        public bool USBDevConnect()
        {
            return Device.Connect();
        }
    }
}
