using System.Windows;

namespace DraleRix
{
    /// <summary>
    /// The message shown instead of activation for devices of language D0.
    /// </summary>
    public partial class ActivateMessageWindow : Window
    {
        /// <summary>
        /// Owner that supplies the texts; set it before the window loads, or the title, message and
        /// button receive null.
        /// </summary>
        public MainWindow mMainFrom = null;

        public ActivateMessageWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Texts are read once at load, so a later language change does not update a window that is
        /// already open.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = mMainFrom?.langString.activation;
            TB_MESSAGE.Text = mMainFrom?.langString.activateMessage;
            BTN_OK.Content = mMainFrom?.langString.Iknown;
        }

        private void BTN_OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
