/*
 * Defines the update targets as an enum whose members carry explicit integer codes from 1 through
 * 10, one per component that can be updated.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using System.Runtime;
using ZALDANONetWork;
using Log;
using ModuleControler;
using BranoVik;
using Microsoft.Win32;
using CalveLia;
using IxleMex;
using System.Net.NetworkInformation;
using UsbHid;

namespace CALSATIX
{
    //升级项
    public enum UpdateType
    {
        /// <summary>
        /// Numbering starts at 1, so default(UpdateType), which is 0, matches no named member and
        /// stands apart from every real target.
        /// </summary>
        UpdateType_stm32app = 1,
        UpdateType_ui = 2,
        UpdateType_SD = 3, 
        UpdateType_fpga = 4,
        UpdateType_fpga48 = 5,
        UpdateType_fpga46 = 6,
        UpdateType_fpga4d = 7,
        UpdateType_stm8 = 8,
        UpdateType_stm32boot = 9,
        UpdateType_WG = 10,
    }
}
