using System;
using System.IO;

namespace ObdModule
{
    /// <summary>
    /// Saves downloaded files (ECUAuthorControll, FemBdcRepairView).
    /// </summary>
    internal static class FileWriteManager
    {
        /// <summary>
        /// Creates or overwrites the file at path with data, creating its folder; false when there
        /// is no data or the write fails.
        /// </summary>
        internal static bool GreatNewFile(byte[] data, string path)
        {
            if (data == null) return false;
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(path, data);
                return true;
            }
            catch (Exception e)
            {
                Log.ZALDANOLog.WriteLog(e);
                return false;
            }
        }
    }
}
