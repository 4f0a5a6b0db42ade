/*
 * Turns a file held by a ListViewEntity into one byte stream for writing to a device.
 * StartSerializeFile cuts the data into chunks whose size depends on the flash type in
 * curentFlashType[1]. Where the type needs them, it prefixes each chunk with a start address and a
 * length, wraps each chunk with UsbCommandData.endData and concatenates the results. CheckInfoData
 * then appends a trailer built from the raw data, the start address and the packed stream.
 */
using BranoVik;
using DataType;
using System;
using System.Collections.Generic;
using System.Linq;
using UsbHid;

namespace CALSATIX
{
    /// <summary>
    /// 串行数据处理：源数据分包，每包加上地址和长度后打包，最后追加校验信息
    /// </summary>
    class JMDSerializeFileManager
    {
        /// <summary>
        /// 生成文件校验信息：随机数 + 长度 + 占位字节 + 打包数据的CRC + 起始地址 + 数据长度 + 数据CRC + 校验部分CRC
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startAdd"></param>
        /// <param name="xData"></param>
        /// <returns></returns>
        private static byte[] CheckInfoData(byte[] data, byte[] startAdd, byte[] xData)
        {
            // Field order: 10 random bytes, 1024 as two bytes, 21 zero bytes, a byte 1, the CRC of
            // the packed stream, the start address, the data length as four bytes, the CRC of the
            // raw data, and a CRC over all of these.
            var newData = new System.Collections.Generic.List<byte>();
            {
                newData.AddRange(randomByte());
                newData.AddRange(DataConversionUtils.strToHexByte(1024.ToString("X4")));//0x0400 ==> 1024
                newData.AddRange(new byte[4]);//地址开始位
                newData.AddRange(new byte[4]);//地址结束位
                newData.AddRange(new byte[13]);//13个字节占位
                newData.Add(1);
                newData.AddRange(UsbCommandData.CRC16_calc(xData));
                newData.AddRange(startAdd);//起始地址
                newData.AddRange(DataConversionUtils.strToHexByte(data.Length.ToString("X8")));//数据长度
                newData.AddRange(UsbCommandData.CRC16_calc(data));//数据CRC
                // Computed from the list before this CRC is added, so it covers every earlier
                // trailer byte.
                newData.AddRange(UsbCommandData.CRC16_calc(newData.ToArray()));//包头数据CRC
            }
            return newData.ToArray();
        }

        private static byte[] randomByte()
        {
            Random rd = new Random();
            byte[] bt = new byte[10];
            for (int i = 0; i < bt.Length; i++)
            {
                // Next excludes its upper bound, so each byte lies in 0x0a to 0xfe.
                bt[i] = (byte)rd.Next(0x0a, 0xff);//随机数不能超过0xff                               
            }
            return bt;
        }

        public static byte[] StartSerializeFile(object fEntity)
        {
            ListViewEntity entity = (ListViewEntity)fEntity;
            byte[] currentType = entity.curentFlashType;
            // Returns null when there is no file data.
            if (entity.fData == null)
                return null;
            byte[] startAddress = DataConversionUtils.strToHexByte(entity.address);


            // Chunk size is 980 for flash writes and 512 for CPLD and FPGA, and other types keep
            // 980. oldLen keeps the full size for offsets after maxLen shrinks.
            int maxLen = 980;
            int oldLen = 980;
            if (currentType[1] == (byte)CommandType.StartWriteData)
            {
                maxLen = 980;//FLASH的最大写入数
            }
            else if (currentType[1] == (byte)CommandType.StartWriteCPLD || currentType[1] == (byte)CommandType.StartWriteFPGA)
            {
                maxLen = 512;//CPLD和FPGA的最大写入数
            }
            oldLen = maxLen;
            
            List<byte> deviceUpdateIndexArray = new List<byte>();
            int dLen = entity.fData.Length;
            // Ceiling division: 2000 bytes at 980 give 3 chunks.
            int bCount = dLen % maxLen == 0 ? dLen / maxLen : (dLen / maxLen) + 1;
            int address = (int)DataConversionUtils.GetHexadecimalValue(startAddress);
            System.Collections.Generic.List<byte> addbyte = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < bCount; i++)
            {
                addbyte.Clear();
                byte[] addressBytes = DataConversionUtils.strToHexByte(address.ToString("X8"));
                // For non-CPLD/FPGA types the last chunk's length becomes the remainder, 40 for
                // 2000 bytes. CPLD keeps 512 in its length field, and for CPLD and FPGA Take
                // returns only the bytes left.
                if (i == bCount - 1 && currentType[1] != (byte)CommandType.StartWriteCPLD && currentType[1] != (byte)CommandType.StartWriteFPGA)
                    maxLen = dLen % maxLen == 0 ? oldLen : dLen % maxLen;
                // FPGA chunks carry data only, with no address or length prefix.
                if (currentType[1] != (byte)CommandType.StartWriteFPGA)
                {
                    addbyte.AddRange(addressBytes);
                    addbyte.AddRange(DataConversionUtils.strToHexByte(maxLen.ToString("X4")));
                }
               
                addbyte.AddRange(entity.fData.Skip(i * oldLen).Take(maxLen).ToArray());

                deviceUpdateIndexArray.AddRange(UsbCommandData.endData(entity.devSN, (byte)CommandSend.USBCommand, currentType, addbyte.ToArray()));

                // Flash addresses advance by the bytes written; CPLD and FPGA advance by one per
                // chunk; other types keep the start address.
                if (currentType[1] == (byte)CommandType.StartWriteData)
                {//增长地址
                    address += maxLen;
                }
                else if (currentType[1] == (byte)CommandType.StartWriteCPLD || currentType[1] == (byte)CommandType.StartWriteFPGA)
                {
                    address += 1;//write 512 bytes
                }
            }
            deviceUpdateIndexArray.AddRange(CheckInfoData(entity.fData, startAddress, deviceUpdateIndexArray.ToArray()));

            return deviceUpdateIndexArray.ToArray();
        }
    }
}
