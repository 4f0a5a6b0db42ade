/*
 * Shows the user's current points and the history of point changes in a window. On load, two
 * worker threads start: one posts the device UUID and language to the history endpoint and binds
 * the parsed entries to the list view, and the other posts the stored token to the score endpoint
 * and writes the result into a label. Both hand their UI updates to the Dispatcher because they
 * run off the UI thread. langString must be assigned before the window loads, since the headers
 * are read from it. A static helper class adds scale and fade animations for any UIElement.
 */
using DataType;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using BranoVik;
using Log;

namespace DraleRix
{
    /// <summary>
    /// UserIntergralHistoryView.xaml 的交互逻辑
    /// </summary>
    public partial class UserIntergralHistoryView : Window
    {
        /// <summary>
        /// Relative endpoint names passed to the network manager: userIntergralUrl returns the
        /// current score and historyUrl the score history.
        /// </summary>
        string userIntergralUrl = "customer_score";
        string historyUrl = "customer_score_history";
        /// <summary>
        /// Assigned by the caller after construction; it supplies the localized header text and the
        /// language id for the history request.
        /// </summary>
        public LangString langString;
        public UserIntergralHistoryView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each request blocks on its own thread so the window can render meanwhile; they may
            // finish in either order, which is harmless because each updates a different control.
            new Thread(getIntergralHistory).Start();
            new Thread(checkUserIntergral).Start();
            LB_title.Content = langString.curenIntegral;
            GC_TITLE1.Header = langString.mIntergral;
            GC_TITLE2.Header = langString.mIntergralDetail;
            GC_TITLE3.Header = langString.mIntergralTime;
        }
        /// <summary>
        /// Posts id, device, token and language_id as a JSON object. Entries are bound only when
        /// the status is SUCCESS and the entity, contentData and data are all non-null; otherwise
        /// the list keeps its previous contents. If langString is null, language_id is sent with a
        /// null value.
        /// </summary>
        private void getIntergralHistory()
        {
            string responseString = "";
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("id", ZALDANOConfigurationManager.GetSettingString("UUID"));
            parameters.Add("device", "SHARE");
            parameters.Add("token", "YOUR_API_TOKEN");
            parameters.Add("language_id", langString?.getLangType());
            var status = (new ZALDANONetWorkManager()).httpPostForApi(historyUrl, ZALDANOJsonManager.SwitchToJSON(parameters), ref responseString);
            if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
            {
                UserIntergralHistoryEntity entity = new UserIntergralHistoryEntity();
                entity = ZALDANOJsonManager.ParseJSON<UserIntergralHistoryEntity>(responseString, entity);
                if (entity != null && entity.contentData != null && entity.contentData.data != null)
                {
                    // Invoke blocks this worker until the UI thread has assigned ItemsSource.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        listView.ItemsSource = entity.contentData.data;
                    }), null);
                }
            }
        }
        /// <summary>
        /// Reads the stored token first; a null token or one of length 0 or 1, such as "x", clears
        /// the label without sending any request.
        /// </summary>
        public void checkUserIntergral()
        {
            string token = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken);
            if (token == null || token.Length <= 1)
            {
                //清空
                this.Dispatcher.Invoke(new Action(delegate
                {
                    LB_INTERGRAL.Content = "";
                }), null);
                return;
            }
            try
            {
                string responseString = "";
                // The token goes to the token-specific post instead of a JSON body, and a
                // non-SUCCESS status leaves the label unchanged.
                var status = (new ZALDANONetWorkManager()).httpPostForToken(userIntergralUrl, "SyncControl", token, ref responseString);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    //解析
                    ZALDANOBaseStringEntity entity = new ZALDANOBaseStringEntity();
                    entity = ZALDANOJsonManager.ParseJSON<ZALDANOBaseStringEntity>(responseString, entity);
                    // The points are shown only when error_code is VictoryGet and contentData is
                    // present. Any other successful reply clears the label instead.
                    if (entity != null && entity.contentData != null && entity.error_code == PriraVik.ZALDANOErrorCode.VictoryGet)
                    {
                        //更新
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            LB_INTERGRAL.Content = entity.contentData;
                        }), null);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            LB_INTERGRAL.Content = "";
                        }), null);
                    }
                }
            }
            catch { }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }
    }
    public class Utils
    {
        /// <summary>
        /// Replaces the element's RenderTransform with a new ScaleTransform centred at (0.5, 0.5),
        /// discarding any earlier transform. One eased animation drives both ScaleX and ScaleY, so
        /// scaling stays uniform, and HoldEnd keeps the final value; for example, 0.8 to 1.0 leaves
        /// the element at 1.0.
        /// </summary>
        public static void ScaleEasingAnimationShow(UIElement element, double Sizefrom, double Sizeto, int power, TimeSpan time)
        {
            ScaleTransform scale = new ScaleTransform();
            element.RenderTransform = scale;
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            System.Windows.Media.Animation.EasingFunctionBase easing = new System.Windows.Media.Animation.PowerEase()
            {
                EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut,
                Power = power
            };
            System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation()
            {
                From = Sizefrom,
                To = Sizeto,
                EasingFunction = easing,
                FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd,
                Duration = time
            };
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
        }
        /// <summary>
        /// Fades opacity from 0 to 1 over one second and holds 1 afterwards; every call restarts at
        /// 0, whatever the current opacity.
        /// </summary>
        public static void AnimationVisible(UIElement element)
        {
            DoubleAnimation animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1)));
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }
        /// <summary>
        /// The reverse fade, from 1 to 0 over one second. The element remains in layout and
        /// hit-testable, only transparent.
        /// </summary>
        public static void AnimationHidden(UIElement element)
        {
            DoubleAnimation animation = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(1)));
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }
    }
}
