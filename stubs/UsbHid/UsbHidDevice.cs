// Stand-in for the outside USB HID library that IxleMex.SerialManage uses (not this product's code).
// It holds only the members SerialManage calls and hands the work on to the NuGet package HidSharp:
// it finds the device by vendor and product id, raises OnConnected when it opens it and OnDisConnected
// when reading from it fails, raises DataReceived with each input report (report id byte dropped),
// and SendMessage writes the bytes as output reports of the device's report size.
using System;
using System.Linq;
using System.Threading;
using HidSharp;

namespace UsbHid
{
    public class UsbHidDevice
    {
        public delegate void ConnectedDelegate();
        public delegate void DisConnectedDelegate();
        public delegate void DataReceivedDelegate(byte[] data);

        public event ConnectedDelegate OnConnected;
        public event DisConnectedDelegate OnDisConnected;
        public event DataReceivedDelegate DataReceived;

        private readonly int vendorId;
        private readonly int productId;
        private HidStream stream;

        public bool IsDeviceConnected { get { return stream != null; } }

        public UsbHidDevice(int vendorId, int productId)
        {
            this.vendorId = vendorId;
            this.productId = productId;
            DeviceList.Local.Changed += (sender, e) => Connect();
        }

        /// <summary>Opens the device if it is attached; true while it is open.</summary>
        public bool Connect()
        {
            HidDevice device;
            HidStream opened;
            lock (this)
            {
                if (stream != null) return true;
                device = DeviceList.Local.GetHidDeviceOrNull(vendorId, productId);
                if (device == null || !device.TryOpen(out opened)) return false;
                opened.ReadTimeout = Timeout.Infinite;
                stream = opened;
            }
            new Thread(() => ReadReports(opened, device.GetMaxInputReportLength())) { IsBackground = true }.Start();
            OnConnected?.Invoke();
            return true;
        }

        private void ReadReports(HidStream s, int reportLength)
        {
            byte[] report = new byte[reportLength];
            try
            {
                while (true)
                {
                    int n = s.Read(report, 0, report.Length);
                    if (n > 1) DataReceived?.Invoke(report.Skip(1).Take(n - 1).ToArray());
                }
            }
            catch (Exception)
            {
            }
            lock (this)
            {
                s.Dispose();
                stream = null;
            }
            OnDisConnected?.Invoke();
        }

        /// <summary>Writes data in as many output reports (report id 0, zero padded) as it needs.</summary>
        public void SendMessage(byte[] data)
        {
            HidStream s = stream;
            if (s == null || data == null) return;
            int size = s.Device.GetMaxOutputReportLength();
            for (int i = 0; i < data.Length; i += size - 1)
            {
                byte[] report = new byte[size];
                Array.Copy(data, i, report, 1, Math.Min(size - 1, data.Length - i));
                s.Write(report);
            }
        }
    }
}
