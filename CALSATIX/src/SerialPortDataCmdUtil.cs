/*
 * Builds the byte frames of a serial transfer: a 133-byte first frame carrying a file name and its
 * size, 1029-byte frames each carrying 1024 bytes of payload, a 4-byte version query, and per-type
 * prefixes for SendVersion. In the first and data frames every byte after the leading type byte is
 * XORed with one key byte, which getXorData assembles bit by bit from a 12-byte source. These
 * frames share one layout: type byte, block number, its complement to 255, body, then two trailer
 * bytes.
 */
using DataType;
using IxleMex;
using Log;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CALSATIX
{
    class SerialPortDataCmdUtil
    {
        public static byte[] LimitCode(byte[] data)
        {
            return null;
        }
        /// <summary>
        /// 获取异或值
        /// </summary>
        /// <param name="sCode">数据</param>
        /// <returns></returns>
        public static byte getXorData(byte[] sCode)
        {
            
            // The high bit of byte 11 picks one of two bit maps; each output bit is copied from
            // one input byte at the same bit position, drawing on bytes 1 to 10, so input shorter
            // than 12 bytes throws. For example, with sCode[11] = 0x20 and sCode[7] = 0xFF, the
            // first map sets bit 0x80 from byte 7.
            if (sCode[11] < 128)
            {
                return (byte)(((sCode[7] & 128) | (sCode[9] & 64) | (sCode[8] & 32) | (sCode[10] & 16) | (sCode[1] & 8) | (sCode[2] & 4) | (sCode[3] & 2) | (sCode[4] & 1)));
            }
            else
            {
                return (byte)((((sCode[6] & 128) | (sCode[4] & 64) | (sCode[5] & 32) | (sCode[2] & 16) | (sCode[10] & 8) | (sCode[9] & 4) | (sCode[8] & 2) | (sCode[1] & 1))));
            }
        }

        public static byte[] getRadData(int n)
        {
            Random random = new Random();
            byte[] bytes = new byte[n];
            // Byte 0 is always 0x7E; the rest are random in 10..254, since Random.Next's upper
            // bound is exclusive, and n = 0 yields an empty array.
            for (int i = 0; i < n; i++)
            {
                if (i == 0)
                {
                    bytes[i] = 0x7E;
                    continue;
                }
                bytes[i] = (byte)random.Next(10, 255);
            }
            return bytes;
        }
        /// <summary>
        /// 获得首包数据
        /// </summary>
        /// <param name="xor_byte">异或值</param>
        /// <param name="Filename">文件名</param>
        /// <param name="Bytenum">字节长度</param>
        /// <returns>二进制数据</returns>
        public static byte[] firstPageData(byte xor_byte, byte[] Filename, int Bytenum)
        {
            // With an 8-byte name and Bytenum 2048: name at 3..10, NUL at 11, digits "2048" at
            // 12..15, zeros at 16..130. For this layout to hold, 4 + name length + digit count
            // must not exceed 131.
            byte[] packet = new byte[133];
            // The size travels as decimal ASCII text, not as a binary number.
            string sizeText = Convert.ToString(Bytenum);
            packet[0] = 0x01;
            // Block number 0 and its complement 0xFF, both masked by the key like every byte but
            // the leading 0x01.
            packet[1] = (byte)((0x00) ^ xor_byte);
            packet[2] = (byte)((0xFF) ^ xor_byte);

            for (int i = 0; i < Filename.Length; i++)
            {
                packet[i + 3] = (byte)((Filename[i]) ^ xor_byte);
            }
            packet[3 + Filename.Length] = (byte)((0x00) ^ xor_byte);
            byte[] sizeDigits = Encoding.ASCII.GetBytes(sizeText);
            for (int i = 0; i < sizeDigits.Length; i++)
            {
                packet[i + 3 + Filename.Length + 1] = (byte)((sizeDigits[i]) ^ xor_byte);
            }
            // Zeros from the end of the size digits up to index 130, then the trailer in the
            // frame's last two bytes, 131 and 132.
            for (int i = 4 + Filename.Length + sizeDigits.Length; i < 131; i++)
            {
                packet[i] = (byte)((0x00) ^ xor_byte);
            }
            packet[131] = (byte)((117) ^ xor_byte);
            packet[132] = (byte)((45) ^ xor_byte);
            return packet;
        }



        /// <summary>
        /// Builds one 1029-byte data packet from the 1024-byte slice at pageIndex * 1024; data must
        /// reach that slice's end. The block number sent is pageIndex + 1, truncated to a byte, so
        /// block 256 wraps to 0.
        /// </summary>
        public static byte[] getFileDataForPage(uint pageIndex, uint package_num, byte xor_byte, byte[] data)
        {
            byte[] packet = new byte[1029];
            byte[] block = new byte[1024];
            // Copies the slice into block and writes its masked bytes straight into the body at
            // indices 3..1026.
            for (uint i = 0; i < 1024; i++)
            {
                block[i] = data[pageIndex * 1024 + i];
                packet[i + 3] = (byte)(block[i] ^ xor_byte);
            }
            packet[0] = 0x02;
            // For pageIndex 0 the block number is 1 and its complement 254, so the two unmasked
            // bytes always sum to 255.
            packet[1] = (byte)(((byte)(pageIndex + 1)) ^ xor_byte);
            packet[2] = (byte)((Convert.ToByte(255 - (byte)(pageIndex + 1))) ^ xor_byte);
            // These trailer bytes differ from the first frame's and from getLastDataPage's.
            packet[1027] = (byte)((102) ^ xor_byte);
            packet[1028] = (byte)((94) ^ xor_byte);             
            return packet;
        }

        public static byte[] getLastDataPage(uint package_num, byte xor_byte, byte[] stm_byte)
        {
            byte[] packet = new byte[1029];             
            packet[0] = 0x02;
            // Here the block number is passed directly, not as a zero-based index: package_num 3
            // sends block 3 and takes stm_byte bytes 2048..3071, so stm_byte must reach
            // package_num * 1024.
            packet[1] = (byte)((byte)(package_num) ^ xor_byte);
            packet[2] = (byte)((Convert.ToByte(255 - (byte)package_num)) ^ xor_byte);
            for (uint i = 3; i < 1027; i++)
            {
                packet[i] = (byte)((stm_byte[((int)package_num - 1) * 1024 + (i - 3)]) ^ xor_byte);
            }
            // This trailer differs from the one getFileDataForPage writes.
            packet[1027] = (byte)((1) ^ xor_byte);
            packet[1028] = (byte)((91) ^ xor_byte);
            return packet;
        }

        /// <summary>
        /// 读取固件版本命令包
        /// </summary>
        /// <returns></returns>
        public static byte[] getDevCodeCmdData()
        {
            // Fixed four bytes, not masked with any key; a new array is built per call.
            byte[] command = new byte[4];
            command[0] = 0xE7;
            command[1] = 0x02;
            command[2] = 0xEE;
            command[3] = 0xEC;
            return command;
        }

        public static void SendVersion(SerialManage serial, UpdateType type, byte[] version)
        {
            byte[] prefix = null;
            // UI and SD use two-byte prefixes; the FPGA types share 0xFF 0x17 plus a third byte
            // that differs per variant.
            switch (type)
            {
                case UpdateType.UpdateType_ui:
                    prefix = new byte[2] { 0xff, 0x16 };
                    break;
                case UpdateType.UpdateType_fpga:
                    prefix = new byte[3] { 0xff, 0x17, 0x00 };
                    break;
                case UpdateType.UpdateType_fpga46:
                    prefix = new byte[3] { 0xff, 0x17, 0x01 };
                    break;
                case UpdateType.UpdateType_fpga4d:
                    prefix = new byte[3] { 0xff, 0x17, 0x03 };
                    break;
                case UpdateType.UpdateType_fpga48:
                    prefix = new byte[3] { 0xff, 0x17, 0x02 };
                    break;
                case UpdateType.UpdateType_SD:
                    prefix = new byte[2] { 0xff, 0x20};
                    break;
                case UpdateType.UpdateType_stm32app:
                    // This type sends nothing, and neither does any type without a case, since
                    // prefix stays null.
                    return;
                default:
                    break;
            }
            if (prefix != null)
            {
                serial.SendDataUsb(prefix, version);
            }

        }

    }
}
