using System;
using System.Text;

namespace DataType
{
    /// <summary>
    /// Conversions between bytes, hex text, numbers and times used by the device and service code.
    /// </summary>
    public class DataConversionUtils
    {
        /// <summary>
        /// Hex text to bytes, two digits a byte; an odd count gets a leading 0, so "ABC" gives
        /// 0A BC.
        /// </summary>
        public static byte[] strToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if (hexString.Length % 2 != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        public static string byteToHexStr(byte[] bytes)
        {
            return GetDevNumberCode.byteToHexStr(bytes);
        }

        public static string byteToHexStrWithBlank(byte[] bytes)
        {
            return bytes == null ? "" : BitConverter.ToString(bytes).Replace("-", " ");
        }

        /// <summary>
        /// The bytes read as one big-endian number.
        /// </summary>
        public static double GetHexadecimalValue(byte[] bytes)
        {
            return GetDevNumberCode.GetHexadecimalValue(byteToHexStr(bytes));
        }

        /// <summary>
        /// The version text the device keeps in len ASCII bytes from offset (e.g. "2.12"), or null
        /// when the bytes are not there.
        /// </summary>
        public static string TurnToDouble(byte[] data, int offset, int len)
        {
            try
            {
                return Encoding.ASCII.GetString(data, offset, len);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A Unix time in milliseconds, as the service sends it, to local time.
        /// </summary>
        public static DateTime ConvertStringToDateTime(string timeStamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(timeStamp)).LocalDateTime;
        }

        /// <summary>
        /// XOR of the bytes from offset on, starting from init.
        /// </summary>
        public static byte xorCheck(byte[] data, int offset = 0, int init = 0)
        {
            int result = init;
            for (int i = offset; i < data.Length; i++)
                result ^= data[i];
            return (byte)result;
        }
    }
}
