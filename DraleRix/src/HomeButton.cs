using System.Windows;
using System.Windows.Controls;
using PriraVik;

namespace DraleRix
{
    /// <summary>
    /// A module tile on the home page; a click goes to the host's handler with the module's data.
    /// </summary>
    public class HomeButton : Button
    {
        public ZALDANOPluginData mZALDANOPluginData = null;

        private HomePageControll.dl_Click mClick = null;

        public HomeButton(ZALDANOPluginData pluginData, HomePageControll.dl_Click click, LangType lang)
        {
            mZALDANOPluginData = pluginData;
            mClick = click;
            Width = 140;
            Height = 60;
            UpdateLang(lang);
            Click += (s, e) => mClick?.Invoke(this, mZALDANOPluginData);
        }

        public void UpdateLang(LangType lang)
        {
            LangType title = ModuleTitle.Find(mZALDANOPluginData, lang);
            Content = title != null ? title.name : mZALDANOPluginData?.ID;
            ToolTip = title?.tooltip;
        }
    }
}
