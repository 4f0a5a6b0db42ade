using System;
using System.Windows;
using CalveLia;
using IxleMex;
using NorviVo;

namespace DraleRix
{
    /// <summary>
    /// Device activation: shows the device's serial number; Activate opens the login window, whose
    /// result goes to the handler the home page sets (it sends the activation request).
    /// </summary>
    public partial class HandyIIActivationEn : Window
    {
        public SerialManage serialManager = null;

        public MainWindow mMetroWindow = null;

        private LoginView.SubimtHandleFunc mHandleFunc = null;

        private string devSN = "";

        public HandyIIActivationEn()
        {
            InitializeComponent();
        }

        public void setHandleFunc(LoginView.SubimtHandleFunc dataHandle)
        {
            mHandleFunc = dataHandle;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = mMetroWindow?.langString.activation;
            BTN_ACTIVATE.Content = mMetroWindow?.langString.activation;
            LB_SN.Content = "No:" + devSN;
        }

        public void HandyBabyI_SN(string sn)
        {
            ShowSN(sn);
        }

        public void HandyBabyII_SN(string sn)
        {
            ShowSN(sn);
        }

        private void ShowSN(string sn)
        {
            devSN = sn;
            Dispatcher.Invoke(new Action(() => LB_SN.Content = "No:" + sn));
        }

        /// <summary>
        /// Device replies while the window is open: the activation state 1 (FF 08 01) closes it.
        /// </summary>
        public void MSerialManage_MainDataHandleUsb(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes != null && bytes.Length >= 4 && bytes[1] == 0xFF && bytes[2] == 0x08 && bytes[3] == 1)
                Dispatcher.Invoke(new Action(Close));
        }

        private void BTN_ACTIVATE_Click(object sender, RoutedEventArgs e)
        {
            DialogWindowManager.OpenLoginMetroWindow(mMetroWindow, mHandleFunc, null);
        }
    }
}
