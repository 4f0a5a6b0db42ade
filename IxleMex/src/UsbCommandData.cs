using System;
using System.Collections.Generic;
using System.Linq;
using PriraVik;

namespace UsbHid
{
    /// <summary>
    /// First byte after 0xFF of the flash-write commands that JMDSerializeFileManager packs.
    /// </summary>
    public enum CommandType { StartWriteData = 0x24, StartWriteCPLD, StartWriteFPGA }

    /// <summary>
    /// Status byte of a frame sent by the host.
    /// </summary>
    public enum CommandSend { USBCommand = 0x20 }

    /// <summary>
    /// The device's USB HID framing, as its callers read it.
    /// Frame: [0] head (headData: 0x55, or 0xAA once the device answered 0xAA), [1..2] frame length n
    /// (big-endian, CRC included), [3..6] random bytes, [7..22] 16-byte serial number, [23] status
    /// (0x20 request, 0x60 response, 0x7E error with its code at [24]), [24..] command then data,
    /// [n-2..n-1] CRC16 of bytes 0..n-3; the frame is zero padded to whole 1024-byte pages, the
    /// page the flash image is sent in (a 980-byte chunk with its header fills one).
    /// OBD frame: [0] 0xA5, [1..2] length n, [3..10] the byte count the caller gives (else zero),
    /// [11..] command then data, then the CRC16; the dongle answers with the command at [11..13]
    /// and its status at [14..15].
    /// The AES layer named by InitAES has no key in this source: frames travel in clear.
    /// </summary>
    public static class UsbCommandData
    {
        public static byte headData = 0x55;
        private static Random random = new Random();
        private const int HeadLength = 23;
        private const int PageSize = 1024;

        public static void InitAES()
        {
            headData = 0x55;
        }

        public static byte[] endData(byte[] sn16, byte status, byte[] cmd, byte[] data)
        {
            return Frame(headData, sn16, status, cmd, data);
        }

        /// <summary>
        /// Same frame with the 0xAA head the Ebaby answers to.
        /// </summary>
        public static byte[] endEbabyData(byte[] sn16, byte status, byte[] cmd, byte[] data)
        {
            return Frame(0xAA, sn16, status, cmd, data);
        }

        private static byte[] Frame(byte head, byte[] sn16, byte status, byte[] cmd, byte[] data)
        {
            byte[] rnd = new byte[4];
            random.NextBytes(rnd);
            List<byte> frame = new List<byte> { head, 0, 0 };
            frame.AddRange(rnd);
            frame.AddRange(sn16.Concat(new byte[16]).Take(16));
            frame.Add(status);
            frame.AddRange(cmd);
            if (data != null) frame.AddRange(data);
            return Seal(frame, PageSize);
        }

        public static byte[] obdData(byte[] cmd)
        {
            return obdData(cmd, null);
        }

        public static byte[] obdData(byte[] cmd, byte[] cType)
        {
            List<byte> frame = new List<byte> { 0xA5, 0, 0 };
            frame.AddRange((cType ?? new byte[0]).Concat(new byte[8]).Take(8));
            frame.AddRange(cmd);
            return Seal(frame, 1);
        }

        /// <summary>
        /// Writes the length, appends the CRC and pads to whole blocks.
        /// </summary>
        private static byte[] Seal(List<byte> frame, int block)
        {
            int n = frame.Count + 2;
            frame[1] = (byte)(n >> 8);
            frame[2] = (byte)n;
            frame.AddRange(CRC16_calc(frame.ToArray()));
            frame.AddRange(new byte[(block - n % block) % block]);
            return frame.ToArray();
        }

        /// <summary>
        /// Checks a received frame. A good one comes back in outData without its CRC and padding;
        /// an OBD frame (0xA5) and a bad one come back whole.
        /// </summary>
        public static DataErrorCode.USBDataErrorCode ProtocolDecode(byte[] inData, ref byte[] outData)
        {
            outData = inData;
            if (inData == null || inData.Length == 0) return DataErrorCode.USBDataErrorCode.USB_DATA_NULL;
            if (inData[0] == 0xA5) return DataErrorCode.USBDataErrorCode.USB_DATA_DEV_OBD;
            int n = inData.Length < 3 ? 0 : inData[1] << 8 | inData[2];
            if (n < HeadLength + 3 || n > inData.Length) return DataErrorCode.USBDataErrorCode.USB_DATA_LENGTH_ERROR;
            byte[] crc = CRC16_calc(inData.Take(n - 2).ToArray());
            if (crc[0] != inData[n - 2] || crc[1] != inData[n - 1]) return DataErrorCode.USBDataErrorCode.USB_DATA_CRC_ERROR;
            outData = inData.Take(n - 2).ToArray();
            if (outData[HeadLength] != 0x7E) return DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS;
            byte code = outData.Length > HeadLength + 1 ? outData[HeadLength + 1] : (byte)0;
            return code >= 1 && code <= 8 ? DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_01 + code - 1 : DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE;
        }

        /// <summary>
        /// CRC-16/CCITT (polynomial 0x1021, start 0xFFFF), high byte first.
        /// </summary>
        public static byte[] CRC16_calc(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)(crc << 1 ^ 0x1021) : (ushort)(crc << 1);
            }
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }
    }
}
