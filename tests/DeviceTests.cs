using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using IxleMex;
using PriraVik;
using UsbHid;
using Xunit;
using Code = PriraVik.DataErrorCode.USBDataErrorCode;

namespace Tests
{
    public class DeviceTests
    {
        static readonly byte[] SN = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

        [Fact]
        public void Serial_IdentityRequestAndReplyReachTheHandlers_AndAPortThatCannotOpenRaisesTheError()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pty" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // socat links two pseudo-terminals, so SerialManage opens "app" and the test plays the
            // device on "dev".
            Process socat = Process.Start("socat", $"pty,rawer,link={dir}/app pty,rawer,link={dir}/dev");
            try
            {
                // This waits up to 5 s (50 × 100 ms) for socat to create the links.
                for (int i = 0; i < 50 && !File.Exists(dir + "/dev"); i++) Thread.Sleep(100);
                var events = new List<string>();
                var connected = new List<bool>();
                byte[] moduleGot = null, mainGot = null;
                var mainDone = new ManualResetEventSlim();
                SerialManage sm = SerialManage.GetSerialManageInstance(b => { mainGot = b; mainDone.Set(); }, connected.Add);
                // A second call registers the module handler on the same manager. The test expects
                // both handlers to receive the same frame, the module one synchronously and the
                // main one later.
                SerialManage.GetSerialManageInstance(b => moduleGot = b);
                sm.DevStatusEven += (type, status, msg) => { lock (events) events.Add(type + " " + status + " " + msg); };

                Assert.True(sm.OpenSerial(dir + "/app", 115200, 8, false));
                Assert.Contains("Serial ConnectNormal ", events);
                Assert.Equal(new[] { true }, connected);

                // Separate read and write streams on the same pty let the test check the request
                // and then answer it.
                using (var fromApp = new FileStream(dir + "/dev", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var toApp = new FileStream(dir + "/dev", FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                {
                    sm.SendData(new byte[] { 0xE7, 0x02, 0xEE, 0xEC });
                    byte[] request = new byte[4];
                    Assert.Equal(4, fromApp.Read(request, 0, 4));
                    Assert.Equal(new byte[] { 0xE7, 0x02, 0xEE, 0xEC }, request);

                    // The reply is 20 bytes: the three header bytes, then 17 bytes from 0x30 to
                    // 0x40.
                    byte[] ident = new byte[] { 0xE7, 0x12, 0xEE }.Concat(Enumerable.Range(0x30, 17).Select(i => (byte)i)).ToArray();
                    toApp.Write(ident, 0, ident.Length);
                    toApp.Flush();
                    // This waits up to 5 s until all 20 bytes are buffered, so the handler reads
                    // the whole frame in one event.
                    for (int i = 0; i < 100 && sm.MySerialPort.BytesToRead < 20; i++) Thread.Sleep(50);
                    // Mono's SerialPort never raises DataReceived itself; the test raises it as .NET does.
                    typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null)
                        .Invoke(sm.MySerialPort, new object[] { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null) });
                    Assert.Equal(ident, moduleGot);
                    Assert.True(mainDone.Wait(5000));
                    Assert.Equal(ident, mainGot);
                }

                Assert.False(sm.OpenSerial(dir + "/none", 115200, 8, false));
                // A port that cannot open must raise OpenFail with a non-empty message and make
                // OpenSerial return false.
                lock (events) Assert.Contains(events, e => e.StartsWith("Serial OpenFail ") && e.Length > "Serial OpenFail ".Length);
            }
            finally
            {
                // socat is killed even when an assertion fails, so no pty pair is left running.
                socat.Kill();
            }
        }

        [Fact]
        public void Serial_PortMonitorOfTheManagerLetsAProcessEnd()
        {
            // Running in a separate csharp process shows whether the manager's port monitor keeps
            // a process from exiting. It waits 20 s and kills the process so the test run is not
            // left hanging.
            var start = new ProcessStartInfo("csharp", "-r:IxleMex.dll -e \"System.Console.WriteLine(IxleMex.SerialManage.GetSerialManageInstance().IsOpen());\"") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            using (Process csharp = Process.Start(start))
            {
                Assert.Equal("False", csharp.StandardOutput.ReadLine());
                bool ended = csharp.WaitForExit(20000);
                if (!ended) csharp.Kill();
                Assert.True(ended);
            }
        }

        [Fact]
        public void Usb_FrameDecodesToStatusCommandAndData_BadCrcAndErrorReplyGiveTheirCodes()
        {
            byte[] frame = UsbCommandData.endData(SN, (byte)CommandSend.USBCommand, new byte[] { 0xFF, 0x01 }, new byte[] { 0x01, 0x02 });
            // Frames from endData are padded to a whole number of 1024-byte blocks.
            Assert.Equal(0, frame.Length % 1024);

            byte[] decoded = null;
            Assert.Equal(Code.USB_DATA_SUCCESS, UsbCommandData.ProtocolDecode(frame, ref decoded));
            // The decoded frame carries the 16-byte serial number at offset 7.
            Assert.Equal(SN, decoded.Skip(7).Take(16));
            byte[] payload = null;
            Assert.Equal(Code.USB_DATA_SUCCESS, HBIICommentCollecting.DataWipeOut(decoded, ref payload));
            Assert.Equal(new byte[] { 0x20, 0xFF, 0x01, 0x01, 0x02 }, payload);

            // Flipping one bit inside the frame must be caught by the CRC check.
            frame[27] ^= 0x01;
            Assert.Equal(Code.USB_DATA_CRC_ERROR, UsbCommandData.ProtocolDecode(frame, ref decoded));

            byte[] error = UsbCommandData.endData(SN, 0x7E, new byte[] { 0x02 }, null);
            // Command 0x7E with data byte 0x02 is an error reply, reported as PASSIVE_02 by both
            // decode and DataWipeOut.
            Assert.Equal(Code.USB_DATA_PASSIVE_02, UsbCommandData.ProtocolDecode(error, ref decoded));
            Assert.Equal(Code.USB_DATA_PASSIVE_02, HBIICommentCollecting.DataWipeOut(decoded, ref payload));

            // The decode result is ignored here; an error reply with no code byte gives
            // USB_DATA_NULL from both unpacking methods.
            UsbCommandData.ProtocolDecode(UsbCommandData.endData(SN, 0x7E, new byte[0], null), ref decoded);
            Assert.Equal(Code.USB_DATA_NULL, HBIICommentCollecting.DataWipeOut(decoded, ref payload));
            Assert.Equal(Code.USB_DATA_NULL, HBIICommentCollecting.DataWipeOutResponse(decoded, ref payload));
        }

        [Fact]
        public void Usb_GetSNReplyThroughSerialManage_KeepsTheSerialNumberForTheNextFrames()
        {
            var got = new List<Code>();
            SerialManage sm = SerialManage.GetSerialManageInstanceUsb((b, code) => got.Add(code));
            sm.SendGetSNCMDForHBII();
            byte[] reply = UsbCommandData.endData(SN, 0x60, new byte[] { 0xFF, 0x01 }, new byte[40]);
            // DataReceived is a private delegate field read by reflection. Invoking it stands in
            // for a HID report arriving without hardware.
            var raise = (Delegate)typeof(UsbHidDevice).GetField("DataReceived", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sm.Device);
            raise.DynamicInvoke(new object[] { reply });

            Assert.Equal(Code.USB_DATA_SUCCESS, Assert.Single(got));
            // The serial number from the 0x60 reply is kept and returned by Handy2SN for the
            // following frames.
            Assert.Equal(SN, sm.Handy2SN());
        }
    }
}
