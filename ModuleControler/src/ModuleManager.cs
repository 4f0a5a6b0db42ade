/*
 * Builds a plug-in record from an instance the caller already holds and its check data, copying
 * the descriptive fields and finding the entry methods by name on the instance's runtime type
 * instead of loading an assembly.
 */
using System;
using PriraVik;
using Log;

namespace ModuleControler
{
    public class ModuleManager
    {
        
        public ZALDANOPluginData GetModule<T>(ref T t, ZALDANOPluginCheckData plugin)
        {
            ZALDANOPluginData PluginData = new ZALDANOPluginData();
            try
            {
                // GetType gives the runtime type, so T may be an interface or object; a null
                // reference t throws here and is logged and rethrown.
                Type type = t.GetType();
                PluginData.ID = plugin.ID;
                PluginData.NameList = plugin.NameList;
                PluginData.Version = plugin.Version;
                PluginData.Img = plugin.Img;
                PluginData.TootipStr = plugin.TooltipStr;
                PluginData.TitleName = plugin.titleName;
                // A missing method is stored as null instead of failing here, but an overloaded
                // name throws AmbiguousMatchException.
                PluginData.miShow = type.GetMethod("Show");
                PluginData.miSetLang = type.GetMethod("SetLang");
                PluginData.miUpdateDevInfo = type.GetMethod("UpdateDevInfo");
                PluginData.miSetMSGDispatcher = type.GetMethod("SetMSGDispather");
                PluginData.Instance = t;
            }
            catch(Exception ex)
            {
                // Logged and passed on, so the caller adds no half-filled record.
                ZALDANOLog.WriteLog(ex);
                throw;
            }
            return PluginData;
        }
    }
}
