using NorviVo;
using System.Windows;
using System.Windows.Controls;

namespace CalveLia
{
    /// <summary>A tab button of the login/register window: tag 0 is login, 1 is register.</summary>
    public class LeftButtonView : UserControl
    {
        public int tag;

        public LeftButtonView()
        {
            Loaded += (s, e) =>
            {
                LangString langString = new LangString().Init();
                Content = new Button { Content = tag == 0 ? langString.btnLogin : langString.btnRegister, Margin = new Thickness(2) };
            };
        }
    }
}
