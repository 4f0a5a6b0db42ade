/*
 * Opens a serial port through SerialManage and sends file contents over it, either whole or in
 * timed chunks. The constructor hands DataHandle and SerilaConnectStatus to
 * GetSerialManageInstance as callbacks, so incoming bytes are printed to the console as hex and a
 * connect status of true prints a notice. Both send methods read the whole file into memory first,
 * and they log errors rather than throw them.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace IxleMex
{
    public class SerialControl
    {
        private SerialManage mySerial;

        public SerialControl(string Name, int BaudRate, int DataBits, bool IsOpenSerialConnectMonitor)
        {
            mySerial = SerialManage.GetSerialManageInstance(DataHandle,SerilaConnectStatus);

            mySerial.OpenSerial(Name,BaudRate,DataBits, IsOpenSerialConnectMonitor);
        }
        
        /// <summary>
        /// 发送文件
        /// </summary>
        /// <param name="path">文件路径</param>
        public  void SendFile(string path)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Open throws for a missing file, and the catch logs it, so nothing is
                // sent.
                fs = new FileStream(path, FileMode.Open);
                Byte[] datas = new byte[fs.Length];
                fs.Read(datas, 0, datas.Length);

                mySerial.SendData(datas);//发送数据
            }
            catch (Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }
            finally
            {
                // Errors while closing are swallowed so the finally block cannot throw.
                try
                {
                    if (fs != null)
                        fs.Close();
                }
                catch (Exception)
                {
                }
            }     
        }
        /// <summary>
        /// 分包发送文件，在发送大文件的时候或者实时传输的时候需要用到这个功能
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="SendSize">每次发送大小</param>
        /// <param name="WaitTime">两次发送之间的延迟时间</param>
        public  void SendFile(string path, int SendSize, int WaitTime)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Open);
                Byte[] datas = new byte[fs.Length];
                fs.Read(datas, 0, datas.Length);
                int i = 0;
                while (i < datas.Length)
                {
                    // The last chunk is cut to what remains: a 10-byte file with SendSize 4 goes
                    // out as 4, 4 and 2 bytes.
                    int chunkSize = i + SendSize > datas.Length ? (datas.Length - i) : SendSize;
                    mySerial.SendData(datas, i, chunkSize);//发送数据
                    i += chunkSize;
                    // A WaitTime of zero or less sends chunks back to back.
                    if(WaitTime > 0)
                        Thread.Sleep(WaitTime);
                }
            }
            catch (Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }
            finally
            {
                try
                {
                    if (fs != null)
                        fs.Close();
                }
                catch (Exception)
                {
                }
            } 
        }



        private void DataHandle(byte[] datas)
        {
            try
            {
                string value = "";
                foreach (byte data in datas)
                {
                    // The X format is not zero-padded, so bytes 0x0A and 0xFF give "A:FF:", with a
                    // colon after every byte including the last.
                    value += data.ToString("X") + ":";
                }
                Console.WriteLine(value);
            }
            catch (Exception ex)
            {
                Log.ZALDANOLog.WriteLog(ex);
            }


        }

        private void SerilaConnectStatus(bool status)
        {
            // A false status is ignored.
            if (status == true)
                Console.WriteLine("Seiral Connect");
        }
    }
}
