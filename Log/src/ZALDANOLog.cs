using System;
using System.IO;

namespace Log
{
    /// <summary>
    /// Application log: each call appends one time-stamped line to the day's file beside the
    /// program, written on a SendDataThreadLog thread.
    /// </summary>
    public class ZALDANOLog
    {
        private static readonly object FileLock = new object();

        public static void WriteLog(string msg)
        {
            LogEntity entity = new LogEntity();
            entity.filePath = AppDomain.CurrentDomain.BaseDirectory;
            entity.fileName = "Log" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            entity.msg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg;
            new SendDataThreadLog(entity, Write).Run();
        }

        public static void WriteLog(Exception e)
        {
            WriteLog(e.Message + ":" + e.StackTrace);
        }

        private static void Write(object data)
        {
            LogEntity entity = (LogEntity)data;
            // Failures are dropped here: logging them would start another write that fails alike.
            try
            {
                lock (FileLock)
                {
                    File.AppendAllText(Path.Combine(entity.filePath, entity.fileName), entity.msg + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
