/*
 * Wait indicator control whose visibility and message text other code can change from any thread,
 * because both setters marshal through the control's Dispatcher. On load it shows a default text
 * chosen by language type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalveLia
{
    /// <summary>
    /// JMDWaitProgressView.xaml 的交互逻辑
    /// </summary>
    public partial class JMDWaitProgressView : UserControl
    {
        public String showMsg = "";

        NorviVo.LangString langString;
        public JMDWaitProgressView()
        {
            langString = new NorviVo.LangString();
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control's layout space reserved, unlike Collapsed.
            this.Visibility = Visibility.Hidden;
        }
        public void setViewVisibility(Visibility v)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Visibility = v;
            }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the exact value "zh_CN" selects the Chinese text. Every other value falls
            // through to the English one.
            if (langString.getLangType().Equals("zh_CN"))
            {
                txtMessage.Text = "正在处理...";
            }
            else
            {
                txtMessage.Text = "Please wait...";
            }
        }
        public void showMsgStr(string msg)
        {
            // Invoke lets worker threads update the text, and the call blocks until the UI thread
            // has applied it.
            this.Dispatcher.Invoke(new Action(() =>
            {
                txtMessage.Text = msg;
            }));
        }
    }
}
