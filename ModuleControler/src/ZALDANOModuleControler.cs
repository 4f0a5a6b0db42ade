/*
 * Scans a folder for plug-in DLLs with fixed names and checks each one through CheckModules. It
 * reports accepted plug-ins through the callback set by setModulesFunc. A plug-in is accepted only
 * if its Features bytes, decoded as UTF-8, equal MySettings.GARTEVOFeatures. LoadModules loads an
 * accepted plug-in's assembly into the current domain, caches MethodInfo for the MSGDispatcher
 * methods and creates an instance. ShowModule, SetLanguage, UpdateDevInfo and SetMSGDispatcher
 * depend on that step and pass the plug-in ID as the first argument. Exceptions are logged rather
 * than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using PriraVik;
using Log;

namespace ModuleControler
{
    public class ZALDANOModuleControler
    {
        public delegate void LoadModulesFunc(ZALDANOPluginData plugindata);
        /// <summary>
        /// Null until setModulesFunc is called; until then SetMoudle can accept plug-ins but
        /// reports none.
        /// </summary>
        private LoadModulesFunc loadModulesFunc;
        public void setModulesFunc(LoadModulesFunc func)
        {
            this.loadModulesFunc = func;
        }
        /// <summary>
        /// type 1 matches seven fixed names and type 2 matches two; any other value accepts no
        /// file. Equals is case-sensitive, so "a0.dll" would be skipped.
        /// </summary>
        public void SearchModules(String PluginDir, int type)
        {
            try
            {
                DirectoryInfo dirs = new DirectoryInfo(PluginDir);
                FileInfo[] files = dirs.GetFiles();
                foreach (FileInfo file in files)
                {
                    // The try is per file, so one failing file is logged and the scan moves on to
                    // the next.
                    try
                    {
                        if (type == 1)
                        {
                            if (file.Name.Equals("A0.dll") ||
                               file.Name.Equals("A1.dll") ||
                               file.Name.Equals("A2.dll") ||
                               file.Name.Equals("AA.dll") ||
                               file.Name.Equals("AL.dll") ||
                               file.Name.Equals("AN.dll") ||
                               file.Name.Equals("SA.dll"))
                            {
                                SetMoudle(file.FullName);
                            }
                        }
                        else if (type == 2)
                        {
                            if (file.Name.Equals("M0.dll") ||
                                file.Name.Equals("MA.dll"))
                            {
                                SetMoudle(file.FullName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ZALDANOLog.WriteLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        public void SetMSGDispatcher(ZALDANOPluginData plugindata, Object mMSGDispatchType)
        {
        }
        public void SetMoudle(string FullName)
        {
            CheckModules checkModule = new CheckModules();
            ZALDANOPluginCheckData plugin = checkModule.GARTEVOCheckModules(FullName);
            if (plugin != null)
            {
                // If Features is null, GetString throws; when called from SearchModules, the
                // per-file catch logs it.
                if (System.Text.Encoding.UTF8.GetString(plugin.Features) == MySettings.GARTEVOFeatures)
                {
                    ZALDANOPluginData PluginData = new ZALDANOPluginData();
                    PluginData.ID = plugin.ID;
                    PluginData.Path = FullName;
                    PluginData.NameList = plugin.NameList;
                    PluginData.Version = plugin.Version;
                    PluginData.Img = plugin.Img;
                    PluginData.TootipStr = plugin.TooltipStr;
                    PluginData.TitleName = plugin.titleName;
                    this.loadModulesFunc?.Invoke(PluginData);
                }
            }
        }
        public void SearchModules(int type)
        {
            try
            {
                // The folder is relative to the process's current working directory, so C:\App
                // gives C:\App\Module.
                string curPath = Environment.CurrentDirectory;
                string pluginDir = curPath + "\\" + MySettings.ModuleDir;
                this.SearchModules(pluginDir, type);
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        /// <summary>
        /// ref lets the method fill the cached MethodInfo fields and the instance on the caller's
        /// data. It returns false if the MSGDispatcher type is missing or loading fails. Missing
        /// methods are not checked here, and GetMethod leaves them null.
        /// </summary>
        public bool LoadModules(ref ZALDANOPluginData PluginData)
        {
            try
            {
                // Unlike the check, LoadFrom loads into the current domain, so the assembly cannot
                // be unloaded without unloading this domain.
                Assembly objAssembly = Assembly.LoadFrom(PluginData.Path);
                String className = MySettings.ModuleNameSpace + ".MSGDispatcher";
                Type objType = objAssembly.GetType(className);
                if (objType == null)
                {
                    return false;
                }

                PluginData.miShow = objType.GetMethod("Show");
                PluginData.miSetLang = objType.GetMethod("SetLang");
                PluginData.miUpdateDevInfo = objType.GetMethod("UpdateDevInfo");
                PluginData.miSetMSGDispatcher = objType.GetMethod("SetMSGDispather");
                PluginData.Instance = Activator.CreateInstance(objType);
                return true;
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
            return false;
        }
        public void ShowModule(ZALDANOPluginData PluginData, Object Parent, ShowType show, LangType lang, DevInfo devInfo)
        {
            try
            {
                // If Show was not found, miShow is null and this throws; the exception is logged
                // and nothing is shown.
                PluginData.miShow.Invoke(PluginData.Instance, new object[] { PluginData.ID, Parent, show, lang, devInfo});
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        public void SetLanguage(ZALDANOPluginData PluginData, LangType lang)
        {
            try
            {
                PluginData.miSetLang.Invoke(PluginData.Instance, new object[] { PluginData.ID, lang});
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        public void UpdateDevInfo(ZALDANOPluginData PluginData, DevInfo devInfo)
        {
            try
            {
                PluginData.miUpdateDevInfo.Invoke(PluginData.Instance, new object[] { PluginData.ID, devInfo });
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
        public void SetMSGDispatcher(ZALDANOPluginData PluginData, MSGDispatchType MSGDispatch)
        {
            try
            {
                // Arguments are the plug-in ID and then the value; a null MethodInfo or a
                // signature mismatch throws and is only logged.
                PluginData.miSetMSGDispatcher.Invoke(PluginData.Instance, new object[] {PluginData.ID, MSGDispatch});
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }

    }
}
