using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using Microsoft.CSharp;
using ModuleControler;
using PriraVik;
using Xunit;

// The scan test creates and unloads an AppDomain, which Mono does not survive reliably while other
// tests run on other threads: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class HostTests
    {
        /// <summary>
        /// These four methods match, by name and parameters, those of the module compiled in
        /// BuildModule. Each one records the call with the ID it receives.
        /// </summary>
        public class Entry
        {
            public List<string> Calls = new List<string>();
            public void Show(string id, object parent, ShowType show, LangType lang, DevInfo devInfo) { Calls.Add("Show " + id); }
            public void SetLang(string id, LangType lang) { Calls.Add("SetLang " + id); }
            public void UpdateDevInfo(string id, DevInfo devInfo) { Calls.Add("UpdateDevInfo " + id); }
            public void SetMSGDispather(string id, MSGDispatchType dispatch) { Calls.Add("SetMSGDispather " + id); }
        }

        [Fact]
        public void GetModule_KeepsTheEntry_AndTheHostReachesIt()
        {
            Entry entry = new Entry();
            // GetModule keeps the given object as Instance rather than making a new one, and
            // copies the ID, tooltip and title.
            ZALDANOPluginData data = new ModuleManager().GetModule(ref entry,
                new ZALDANOPluginCheckData { ID = "m1", TooltipStr = "tip", titleName = "title" });
            Assert.Same(entry, data.Instance);
            Assert.Equal("tip", data.TootipStr);
            Assert.Equal("title", data.TitleName);

            ZALDANOModuleControler jmc = new ZALDANOModuleControler();
            // The entry ignores its arguments, so nulls are enough here. The calls must be
            // recorded in the order they are made.
            jmc.ShowModule(data, null, ShowType.Normal, null, null);
            jmc.SetLanguage(data, null);
            jmc.UpdateDevInfo(data, null);
            jmc.SetMSGDispatcher(data, new MSGDispatchType(null));
            Assert.Equal(new[] { "Show m1", "SetLang m1", "UpdateDevInfo m1", "SetMSGDispather m1" }, entry.Calls);
        }

        /// <summary>
        /// Compiles a module DLL into dir. It references the assembly holding LangType so its
        /// parameter types are the host's own. The class must be ModulePlugin.MSGDispatcher, and
        /// GetInfo reports the file name as ID.
        /// </summary>
        static void BuildModule(string dir, string file, string features)
        {
            CompilerParameters options = new CompilerParameters(
                new[] { "System.dll", typeof(LangType).Assembly.Location }, Path.Combine(dir, file));
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "using PriraVik; namespace ModulePlugin { public class MSGDispatcher {" +
                " public ZALDANOPluginCheckData GetInfo() { return new ZALDANOPluginCheckData { ID = \"" + file +
                "\", titleName = \"t\", Features = System.Text.Encoding.UTF8.GetBytes(\"" + features + "\") }; }" +
                " public void Show(string i, object p, ShowType s, LangType l, DevInfo d) {}" +
                " public void SetLang(string i, LangType l) {} public void UpdateDevInfo(string i, DevInfo d) {}" +
                " public void SetMSGDispather(string i, MSGDispatchType m) {} } }");
            // A compile error fails here rather than later as a module that is not found.
            Assert.Empty(built.Errors);
        }

        [Fact]
        public void SearchModules_AcceptsANamedModuleWithTheFeatures_AndLoadModulesMakesIt()
        {
            // A fresh directory per run, so DLLs from earlier runs are not scanned.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only A0.dll is accepted. AA.dll has other features, and B0.dll, though it has the
            // right ones, is still refused because of its name.
            BuildModule(dir, "A0.dll", MySettings.GARTEVOFeatures);
            BuildModule(dir, "AA.dll", "other");
            BuildModule(dir, "B0.dll", MySettings.GARTEVOFeatures);
            // CheckModules loads ModuleControler.dll from the working directory, as beside the program.
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(CheckModules).Assembly.Location);

            List<ZALDANOPluginData> found = new List<ZALDANOPluginData>();
            ZALDANOModuleControler jmc = new ZALDANOModuleControler();
            // Each accepted module is passed to this callback.
            jmc.setModulesFunc(found.Add);
            jmc.SearchModules(dir, 1);

            ZALDANOPluginData data = Assert.Single(found);
            Assert.Equal("A0.dll", data.ID);
            Assert.Equal("t", data.TitleName);
            // LoadModules creates the instance and fills the four method infos.
            Assert.True(jmc.LoadModules(ref data));
            Assert.Equal("ModulePlugin.MSGDispatcher", data.Instance.GetType().FullName);
            Assert.NotNull(data.miShow);
            Assert.NotNull(data.miSetLang);
            Assert.NotNull(data.miUpdateDevInfo);
            Assert.NotNull(data.miSetMSGDispatcher);
        }
    }
}
