namespace ObdModule
{
    /// <summary>
    /// 类型
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Values are fixed numeric codes, not declaration order; keep each number unchanged when
        /// adding or reordering members.
        /// </summary>
        UpdateType_stm32app = 1,//stm32app 
        UpdateType_fpga = 4,//fpga 
        UpdateType_stm8 = 8,//stm8
        UpdateType_ui = 2,//ui
        UpdateType_stm32boot = 9,//stm32boot
        UpdateType_SD=3 ,//升级SD卡 
        UpdateType_fpga48 = 5,
        UpdateType_fpga4d = 7,
        UpdateType_fpga46 = 6,
        UpdateType_WG = 10,
    }
}
