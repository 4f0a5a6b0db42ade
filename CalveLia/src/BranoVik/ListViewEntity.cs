/*
 * Describes one file row in the device list. It holds the display number, the name, the start and
 * end addresses and the length as text, two Int64 lengths, the type and path, the raw file bytes,
 * and the device's protocol and serial bytes.
 */
using System;

namespace BranoVik
{
    public class ListViewEntity
    {
        //设备列表中的文件信息
        public int id { get; set; }//显示序号
        public string name { get; set; }//文件名字
        public string address { get; set; }//文件起始地址
        public Int64 addrLength { get; set; }//起始地址长度
        public string endAdrress { get; set; }//文件结束地址
        public string fLength { get; set; }//文件长度
        public Int64 lLength { get; set; }//长度长度
        public string fType { get; set; }//文件类型
        public string fPath { get; set; }//文件路径
        public byte[] fData { get; set; }//文件数据

        // mcu当前协议参数
        public byte[] curentFlashType { get; set; }
        // 设备SN
        public byte[] devSN { get; set; }

    }
}
