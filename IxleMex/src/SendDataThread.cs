/*
 * Runs a stored callback with a stored object on a new thread, and logs any exception the callback
 * throws instead of letting it end that thread.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace IxleMex
{
    public class SendDataThread
    {
        public delegate void DelegateFuncWithBytes(object datas);

        private object datas;
        private DelegateFuncWithBytes DelegateFunc;
        private object SendLock;

        /// <summary>
        /// A null data leaves DelegateFunc null, so Run then starts a thread that does nothing.
        /// </summary>
        public SendDataThread(object data, DelegateFuncWithBytes func)
        {
            DelegateFunc = null;
            SendLock = new object();
            if(data == null)
                return;
            datas = data;
            DelegateFunc = func;
        }

        public void Run()
        {
            new Thread(SendData).Start();
        }

        private void SendData()
        {
            // The per-instance lock makes repeated Run calls on one instance take turns.
            lock (SendLock)
            {
                try
                {
                    if (DelegateFunc != null)
                        DelegateFunc(datas);
                }
                catch (Exception ex)
                {
                    Log.ZALDANOLog.WriteLog(ex.Message + "\n" + ex.StackTrace);
                }
            }
        }
    }
}
