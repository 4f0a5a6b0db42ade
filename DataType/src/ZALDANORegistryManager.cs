/*
 * Reads, writes, tests and deletes Windows registry keys and values. Some of them sit at fixed
 * paths under HKEY_LOCAL_MACHINE, others under a root and subkey the caller passes. Most methods
 * catch their exceptions and either log them through ZALDANOLog or drop them, so a failed write or
 * delete is silent. SetRegistryData is the one public method that lets exceptions through.
 */
using Log;
using Microsoft.Win32;
using System;

namespace DataType
{
    public class ZALDANORegistryManager
    {
        /// <summary>
        /// 用于获取某个注册表节点的值
        /// </summary>
        /// <param name="name">节点的名称</param>
        /// <returns></returns>
        private string GetRegistData(string name)
        {
            // Reads SOFTWARE\ZALDANOTech under HKEY_LOCAL_MACHINE with no null checks, so a
            // missing key or value raises NullReferenceException to the caller.
            RegistryKey hkml = Registry.LocalMachine;
            RegistryKey software = hkml.OpenSubKey("SOFTWARE");
            RegistryKey aimdir = software.OpenSubKey("ZALDANOTech");
            return aimdir.GetValue(name).ToString();

        }

        public static void WTRegedit(string name, string tovalue)
        {
            try
            {
                RegistryKey hkml = Microsoft.Win32.Registry.LocalMachine;
                // Opens the Services key writable and stores the integer 0 under name as a DWORD;
                // a failure, such as missing write rights, is logged and swallowed.
                using (RegistryKey software = hkml.OpenSubKey("SYSTEM\\CurrentControlSet\\Services", true))
                    software.SetValue(name, 0);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 用于设置某个注册表节点的值
        /// </summary>
        /// <param name="name">节点的名称</param>
        /// <returns></returns>
        public static void JMDWTRegedit(string name, string tovalue)
        {
            try
            {
                RegistryKey hkml = Microsoft.Win32.Registry.LocalMachine;
                // Stores tovalue as a string value in the WinTun service key; if that key is
                // missing, OpenSubKey returns null and the resulting exception is logged, with no
                // key created.
                using (RegistryKey software = hkml.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\WinTun", true))
                    software.SetValue(name, tovalue);

            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// 用于获取某个注册表节点的值
        /// </summary>
        /// <param name="name">节点的名称</param>
        /// <returns>返回参数为字符串(string)</returns>
        public static string GetRegistryData(RegistryKey root, string subkey, string name)
        {
            // Returns an empty string when the subkey or value is missing, or when access fails.
            // The key is opened read-only, so an account without write access can read it too.
            string registData = "";
            try
            {
                using (RegistryKey aimdir = root.OpenSubKey(subkey))
                    if(aimdir!=null)
                    {
                        registData = aimdir.GetValue(name).ToString();
                    }
            }
            catch(Exception ex)
            {

            }
            return registData;
        }

        /// <summary>
        /// 用于设置某个注册表节点的值
        /// </summary>
        /// <param name="name">节点的名称</param>
        /// <param name="value">需要设置的值(object)</param>
        /// <returns></returns>
        public static void SetRegistryData(RegistryKey root, string subkey, string name, string value)
        {
            // CreateSubKey opens the subkey writable, first creating it and any missing parent
            // keys, so a fresh path works; access errors reach the caller.
            using (RegistryKey aimdir = root.CreateSubKey(subkey))
                aimdir.SetValue(name, value);
        }

        /// <summary>
        /// 删除注册表
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <param name="name"></param>
        public static void DeleteRegist(RegistryKey root, string subkey, string name)
        {
            try
            {
                // name is a child key name, not a value name, and the matching child's whole tree
                // is deleted. Matching uses exact, case-sensitive string comparison. A missing
                // subkey or a lack of rights ends quietly in the catch.
                RegistryKey aimdir = root.OpenSubKey(subkey, true);
                string[] aimnames = aimdir.GetSubKeyNames();
                foreach (string aimKey in aimnames)
                {
                    if (aimKey == name)
                        aimdir.DeleteSubKeyTree(name);
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// 判断某个注册表节点是否存在
        /// </summary>
        /// <param name="root">这个是指定访问注册表的权限（例如 Registry.CurrentUser等）</param>
        /// <param name="subKey">这个是要操作的节点（表示一个在Regsitry.CURRENT_USER下的节点）</param>
        /// <param name="name">这个是要操作的节点</param>
        /// <returns>存在为true否则为false</returns>
        public static Boolean IsRegistryExist(RegistryKey root, String subkey, String name)
        {
            bool result = false;
            try
            {
                // Reports whether subkey has a direct child key called name, compared
                // case-sensitively; if subkey is missing, OpenSubKey returns null, the call on it
                // throws, and the result is false.
                using (RegistryKey aimdir = root.OpenSubKey(subkey))
                {
                    string[] aimnames = aimdir.GetSubKeyNames();
                    foreach (string aimKey in aimnames)
                    {
                        if (aimKey == name)
                        {
                            result = true;
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return result;
        }
    }
}
