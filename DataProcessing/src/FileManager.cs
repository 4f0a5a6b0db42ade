using System.Diagnostics;

namespace DataProcessing
{
    /// <summary>
    /// File helpers for the host.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// Opens the folder holding the file in Explorer with the file selected.
        /// </summary>
        public static void OpenFolderAndSelectFile(string path)
        {
            Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }
    }
}
