using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace NorviVo
{
    /// <summary>
    /// Shows the QR code of the phone app: to download the app, or (isUp) to get an update package
    /// through it.
    /// </summary>
    public partial class ZALDANODownloadQR : Window
    {
        public delegate void SubimtHandleFunc();
        public delegate void CancellHandleFunc();

        /// <summary>
        /// Must be set before the window loads. It picks the update title over the download title.
        /// </summary>
        public bool isUp = false;

        SubimtHandleFunc mHandleFunc = null;
        CancellHandleFunc cHandleFunc = null;
        LangString langString = new LangString();

        public ZALDANODownloadQR()
        {
            langString = langString.Init();
            InitializeComponent();
        }

        public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc)
        {
            mHandleFunc = dataHandle;
            cHandleFunc = canCellFunc;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = isUp ? langString.qrUpdate : langString.qrDownload;
            LB_title.Content = Title;
            // Only an exact "zh_CN" gets the Chinese image. Every other language gets the English
            // one.
            string image = langString.getLangType().Equals("zh_CN") ? "download_qr_zh.png" : "download_qr_en.png";
            IMG_QR.Source = new BitmapImage(new Uri("pack://application:,,,/CalveLia;component/src/CalveLia/Resources/" + image));
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closed, so the cancel callback also runs after the submit callback.
            mHandleFunc?.Invoke();
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            cHandleFunc?.Invoke();
        }
    }
}
