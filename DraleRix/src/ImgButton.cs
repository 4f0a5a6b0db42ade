using System.Windows;
using System.Windows.Controls;
using PriraVik;

namespace DraleRix
{
    /// <summary>
    /// A module button on the top bar: shows the module's title in the current language and calls
    /// the host's click handler with the module's data.
    /// </summary>
    public class ImgButton : Button
    {
        public delegate bool ClickFunc(ImgButton sender, ZALDANOPluginData data);

        public ZALDANOPluginData mZALDANOPluginData = null;

        private ClickFunc mClick = null;

        private bool isSelected = false;

        public ImgButton(ZALDANOPluginData pluginData, ClickFunc click, LangType lang)
        {
            mZALDANOPluginData = pluginData;
            mClick = click;
            UpdateLang(lang);
            Click += ImgButton_Click;
        }

        private void ImgButton_Click(object sender, RoutedEventArgs e)
        {
            if (mClick != null && mClick(this, mZALDANOPluginData))
                UpdateSelectState(true);
        }

        public void UpdateSelectState(bool selected)
        {
            isSelected = selected;
            FontWeight = selected ? FontWeights.Bold : FontWeights.Normal;
        }

        public bool GetIsSelected()
        {
            return isSelected;
        }

        public ZALDANOPluginData GetZALDANOPluginData()
        {
            return mZALDANOPluginData;
        }

        public void UpdateLang(LangType lang)
        {
            LangType title = ModuleTitle.Find(mZALDANOPluginData, lang);
            Content = title != null ? title.name : mZALDANOPluginData?.ID;
            ToolTip = title?.tooltip;
        }
    }

    /// <summary>
    /// Picks a module's title entry for a language: the entry with the language's code, else the
    /// first one listed (no language chosen yet).
    /// </summary>
    public static class ModuleTitle
    {
        public static LangType Find(ZALDANOPluginData data, LangType lang)
        {
            if (data == null || data.NameList == null || data.NameList.Count == 0)
                return null;
            if (lang != null)
            {
                foreach (LangType t in data.NameList)
                {
                    if (t.code == lang.code)
                        return t;
                }
            }
            return data.NameList[0];
        }
    }
}
