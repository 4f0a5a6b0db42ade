using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DataType;
using DraleRix;
using Log;

namespace Other
{
    /// <summary>
    /// The notice view: asks the service's notice endpoint for the announcement in langType and
    /// shows its title, image and message.
    /// </summary>
    public partial class CalveLiaView : UserControl
    {
        public string langType = "";

        public CalveLiaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The notice request runs on its own thread so the HTTP call does not block the UI
            // thread. WPF can raise Loaded more than once for the same control, and each time
            // starts another request.
            new Thread(getNotice).Start();
        }

        private void getNotice()
        {
            try
            {
                string returnCode = "";
                Dictionary<string, string> parame = new Dictionary<string, string>();
                parame.Add("ClientVersion", "" + MyStrings.ClientVersion);
                parame.Add("lang", langType);
                // Any status other than SUCCESS leaves the title, message and image as they were.
                if (new ZALDANONetWorkManager().httpPostForApi(PriraVik.Net.GetPointNoticeInfo, ZALDANOJsonManager.SwitchToJSON(parame), ref returnCode) != ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                    return;
                CalveLiaEntity entity = ZALDANOJsonManager.ParseJSON<CalveLiaEntity>(returnCode, new CalveLiaEntity());
                if (entity == null)
                    return;
                // The controls belong to the UI thread, so the worker sets them through the
                // Dispatcher.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    TB_TITLE.Text = entity.NoticeTitlt ?? "";
                    // A reply with no notice message shows the service's error_msg instead.
                    TB_MESSAGE.Text = entity.NoticeMessage ?? entity.error_msg;
                    if (!string.IsNullOrEmpty(entity.NoticeImage))
                        IMG_NOTICE.Source = new BitmapImage(new Uri(entity.NoticeImage));
                }));
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
            }
        }
    }
}
