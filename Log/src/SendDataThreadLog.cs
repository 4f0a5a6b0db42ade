/*
 * Runs a caller-supplied callback with a stored data object on a separate thread. The constructor
 * keeps the data and callback, and each Run call starts a new thread that runs SendData. SendData
 * holds a per-instance lock while it calls the callback, and passes any exception's message and
 * stack trace to ZALDANOLog.WriteLog.
 */
using System;
using System.Threading;


namespace Log
{
    public class SendDataThreadLog
    {
        private object datas;

        //声明一个委托变量  
        private DelegateFuncWithBytes DelegateFunc = null;

        /// <summary>
        /// 接收委托函数
        /// </summary>
        /// <param name="datas"></param>
        public delegate void DelegateFuncWithBytes(object datas);

        /// <summary>
        /// Created per instance, so the lock only serializes SendData runs started by repeated Run
        /// calls on the same object.
        /// </summary>
        private object SendLock;

        /// <summary>
        /// 发送数据线程初始化
        /// </summary>
        /// <param name="data">数据包</param>
        /// <param name="func">委托函数</param>
        public SendDataThreadLog(object data, DelegateFuncWithBytes func)
        {
            SendLock = new object();

            datas = data;
            DelegateFunc = func;
        }

        public void Run()
        {
            new Thread(new ThreadStart(SendData)).Start();
        }

        /// <summary>
        /// 执行线程  调用委托函数、发送数据
        /// </summary>
        private void SendData()
        {
            lock (SendLock)
            {
                try
                {
                    // With a null callback the thread exits without doing anything.
                    if (DelegateFunc != null)
                    {
                        DelegateFunc(datas);
                    }
                }
                catch (Exception e)
                {
                    ZALDANOLog.WriteLog(e.Message + ":" + e.StackTrace);
                }
            }
        }
    }
}
