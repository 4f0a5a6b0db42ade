using System;
using System.Collections.Generic;
using Log;
using PriraVik;

namespace DataType
{
    /// <summary>
    /// The modules section of the langTypeModules resource: each module's title and tooltip in
    /// every language.
    /// </summary>
    public class ModulesInfo
    {
        public ModuleLangInfo handyBabyModule { get; set; }
        public ModuleLangInfo noAppFixModule { get; set; }
        public ModuleLangInfo jmdAssistantModule { get; set; }
        public ModuleLangInfo repairMoudlue { get; set; }
        public ModuleLangInfo wgMoudlue { get; set; }
        public ModuleLangInfo dnaRepairMoudlue { get; set; }
        public ModuleLangInfo homeModule { get; set; }
        public ModuleLangInfo otherModule { get; set; }
        public ModuleLangInfo otherWebModule { get; set; }
        public ModuleLangInfo obdModule { get; set; }
        public ModuleLangInfo authorModule { get; set; }
    }

    /// <summary>
    /// Title and tooltip texts of one module, each keyed by language type.
    /// </summary>
    public class ModuleLangInfo
    {
        public ModudlesLangType titleName { get; set; }
        public ModudlesLangType tooltipStr { get; set; }

        /// <summary>
        /// Builds the language list from a module's titleName and tooltipStr in langTypeModules.
        /// </summary>
        public static List<LangType> LoadLangList(ModuleLangInfo module)
        {
            List<LangType> list = new List<LangType>();
            Dictionary<String, String> dic = new Dictionary<String, String>();
            Dictionary<String, String> tooltipdic = new Dictionary<String, String>();
            try
            {
                // The round trip through JSON turns each ModudlesLangType into a map from language
                // key to text.
                dic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(module.titleName), dic);
                tooltipdic = ZALDANOJsonManager.ParseJSON<Dictionary<String, String>>(ZALDANOJsonManager.SwitchToJSON(module.tooltipStr), tooltipdic);
                // The title keys drive the list. A key with no tooltip throws, and the list
                // returns with only the entries added so far. A null module returns an empty list.
                foreach (string tempStr in dic.Keys)
                {
                    list.Add(new LangType(tempStr, dic[tempStr], tooltipdic[tempStr]));
                }
            }
            catch (Exception e)
            {
                ZALDANOLog.WriteLog(e);
            }
            return list;
        }
    }
}
