using System;
using System.Collections.Generic;
using System.IO;

namespace BranoVik
{
    public class SelectFileManager
    {
        /// <summary>
        /// Lists the files in dir whose names contain both tags, in name order. With loadData the
        /// bytes of each file are read too. A missing folder gives an empty list.
        /// </summary>
        public static List<ListViewEntity> LoadFiles(string dir, string tag1, string tag2, bool loadData)
        {
            List<ListViewEntity> list = new List<ListViewEntity>();
            if (!Directory.Exists(dir))
                return list;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                if (name.Contains(tag1) && name.Contains(tag2))
                    list.Add(new ListViewEntity { name = name, fData = loadData ? GetDataFromFilePath(file) : null });
            }
            return list;
        }

        /// <summary>The bytes of the file, or null when it cannot be read.</summary>
        public static byte[] GetDataFromFilePath(string path)
        {
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
