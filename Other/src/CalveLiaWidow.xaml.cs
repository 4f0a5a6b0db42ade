/*
 * Hosts a CalveLiaView in a draggable window: on load it builds a new view, hands it this window's
 * langType and makes it the only child of the CalveLiaWindow panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using NorviVo;
namespace Other
{
    /// <summary>
    /// CalveLiaWidow.xaml 的交互逻辑
    /// </summary>
    public partial class CalveLiaWidow : Window
    {
        /// <summary>
        /// Decoded when the window is constructed; a caller may overwrite it, but only before
        /// Loaded, because the value is copied into the view just once.
        /// </summary>
        public string langType = EncAndDec.DecString("4d1979d2e139f8fd");

        public CalveLiaWidow()
        {
            InitializeComponent();
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CalveLiaView calveLiaView = new CalveLiaView();
            calveLiaView.langType = langType;
            // Clearing first keeps exactly one view in the panel.
            CalveLiaWindow.Children.Clear();
            CalveLiaWindow.Children.Add(calveLiaView);
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }


    }
}
