using System;
using System.Windows;
using IxleMex;

namespace DraleRix
{
    /// <summary>
    /// A window showing one web page (a banner's link), with the page title as its header when
    /// WithHead is given.
    /// </summary>
    public partial class ZALDANOWebBaseWindow : Window
    {
        public enum WEBType { WithHead }

        public enum PayTypeResult { BANNER, ERROR }

        public delegate void HandleFunc(PayTypeResult type);

        private HandleFunc mHandleFunc = null;

        /// <summary>
        /// Set once the window has closed, so the home page may open a new one.
        /// </summary>
        public bool isUnload = false;

        public SerialManage serialManager = null;

        public string title = "";

        public PayTypeResult payType = PayTypeResult.BANNER;

        public string devid_1 = "";

        public string devid_2 = "";

        private string url;

        private WEBType webType;

        public ZALDANOWebBaseWindow(string url, int w, int h, WEBType type)
        {
            InitializeComponent();
            this.url = url;
            webType = type;
            Width = w;
            Height = h;
        }

        public void setHandleFunc(HandleFunc func)
        {
            mHandleFunc = func;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = title;
            LB_TITLE.Content = title;
            LB_TITLE.Visibility = webType == WEBType.WithHead ? Visibility.Visible : Visibility.Collapsed;
            webView.Navigate(new Uri(url));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            isUnload = true;
        }

        /// <summary>
        /// Serial frames from the device; the pages of this source take no device data.
        /// </summary>
        public void MySerialPort_DataReceived(object data)
        {
        }

        /// <summary>
        /// USB replies from the device; the pages of this source take no device data.
        /// </summary>
        public void MSerialManage_DataHandleUsb(object data)
        {
        }
    }
}
