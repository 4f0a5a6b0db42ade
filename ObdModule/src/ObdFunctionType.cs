namespace ObdModule
{
    class ObdFunctionType
    {
        //功能
        public enum FunctionType : byte
        {
            /// <summary>
            /// Fem, Bdc初始化Fpga
            /// </summary>
            BmwFemBdcInitFpga = 0,
            /// <summary>
            /// Fem, Bdc读取钥匙启动信息
            /// </summary>
            BmwFemBdcReadKeyInformation,
            /// <summary>
            /// Fem, Bdc备份编码数据
            /// </summary>
            BmwFemBdcBackupCodingData,
            /// <summary>
            /// Fem, Bdc侦测EEP芯片类型
            /// </summary>
            BmwFemBdcDetectEepIc,
            /// <summary>
            /// Fem, Bdc读取EEPROM内容到Buffer
            /// </summary>
            BmwFemBdcReadEepromToSram,
            /// <summary>
            /// Fem, Bdc上传EEPROM内容到电脑
            /// </summary>
            BmwFemBdcUploadEeprom,
            /// <summary>
            /// Fem, Bdc校正服务模式数据
            /// </summary>
            BmwFemBdcCalServiceModeData,
            /// <summary>
            /// Fem, Bdc写入EEPROM数据
            /// </summary>
            BmwFemBdcWriteEeprom,
            /// <summary>
            /// Fem, Bdc检查EEPROM的CRC
            /// </summary>
            BmwFemBdcCheckCrcEeprom,
            /// <summary>
            /// Fem, Bdc擦除程序版本
            /// </summary>
            BmwFemBdcErasePrgVersion,
            /// <summary>
            /// Fem, Bdc程式固件
            /// </summary>
            BmwFemBdcProgramFirmware,
            /// <summary>
            /// Fem, Bdc写入匹配号
            /// </summary>
            BmwFemBdcWriteCodingData,
            /// <summary>
            /// Fem, Bdc读取钥匙套内容
            /// </summary>
            BmwFemBdcReadWorkKeyIsn,
            /// <summary>
            /// Fem, Bdc寻钥匙(增加)
            /// </summary>
            BmwFemBdcAddKey,
            /// <summary>
            /// Fem, Bdc清除钥匙内码(删除)
            /// </summary>
            BmwFemBdcDelectKey,
            /// <summary>
            /// Fem, Bdc使能禁止钥匙
            /// </summary>
            BmwFemBdcEnDisableKey,
            /// <summary>    /// 读取ECU软件版本    0x10    /// </summary>
            BmwReadEcuSorftVersion,
            /// <summary>    /// ECU数据读取    0x11    /// </summary>
            BmwEcuReadISNData,
            /// <summary>    /// ECU数据写入    0x12    /// </summary>
            BmwEcuWriteISNData,
            /// <summary>   /// 删除汽车发射器基本模式设置  0x13     /// </summary>
            BmwDeleteCarTransmitMode,
            /// <summary>    /// 读取丢失钥匙ISN   0x14    /// </summary>
            BmwReadLostKeyIsn,
            /// <summary>    /// 重置里程表高度  0x15    /// </summary>
            BmwMileageReset,
            /// <summary>    /// 车身控制模块升级 </summary>
            BmwFemBdcUpgrade,
            /// <summary>    /// 匹配修复
            /// </summary>
            BmwFemBdcStartRepair
        }
    }
}
