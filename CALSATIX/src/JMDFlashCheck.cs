/*
 * Picks the update items that need a file check and sends a check request for the first of them
 * through the serial manager. StartCheck rebuilds the working list and resets the index on every
 * call. serialManager must be assigned before StartCheck is called.
 */
using System.Collections.Generic;
using System.Linq;
using IxleMex;
using PriraVik;

namespace CALSATIX
{
    class JMDFlashCheck
    {
        private List<UpdateContent> willCheckList;
        private int curentIndex = 0;
        private UpdateContent curentContent = new UpdateContent();
        public void MyUSB_DataReceived(byte[] data, DataErrorCode.USBDataErrorCode code)
        {
        }

        public void StartCheck(List<UpdateContent> listEntity)
        {
             willCheckList = new List<UpdateContent>();
             curentIndex = 0;

            for (int i = 0; i < listEntity.Count; i++)
            {
                // Items of the SD, stm32app, WG and stm32boot types are dropped; every other item
                // is kept in input order.
                if (listEntity[i].type != UpdateType.UpdateType_SD&&listEntity[i].type != UpdateType.UpdateType_stm32app&&listEntity[i].type != UpdateType.UpdateType_WG&&listEntity[i].type != UpdateType.UpdateType_stm32boot)
                {
                    willCheckList.Add(listEntity[i]);
                }
            }
            // Nothing to check when every item was excluded or the input list is empty.
            if (willCheckList.Count == 0)
                return;
            curentContent = willCheckList[curentIndex];
            // The request is a fixed three-byte header plus the bytes cut from the first kept
            // item's fInfo.
            serialManager.SendDataUsb(new byte[]{ 0xff,0x15,0x00},fileCheckInfo(curentContent.upDateEntity.fInfo));
        }

        public IxleMex.SerialManage serialManager;

        /// <summary>
        /// 文件校验信息：依次取36、40、44字节处的4+4+2字节
        /// </summary>
        public byte[] fileCheckInfo(byte[] DEV_Info)
        {
            List<byte> DEV_Info_Send = new List<byte>();
            //添加地址
            DEV_Info_Send.AddRange(DEV_Info.Skip(36).Take(4).ToArray());
            DEV_Info_Send.AddRange(DEV_Info.Skip(40).Take(4).ToArray());
            DEV_Info_Send.AddRange(DEV_Info.Skip(44).Take(2).ToArray());
            return DEV_Info_Send.ToArray();
        }
    }
}
