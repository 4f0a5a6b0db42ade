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

    public class ModuleLangInfo
    {
        public ModudlesLangType titleName { get; set; }
        public ModudlesLangType tooltipStr { get; set; }
    }
}
