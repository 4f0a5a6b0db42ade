/*
 * Shows web content in an embedded WebBrowser inside a window with its own drag, minimize,
 * maximize and close handlers. The caller sets webUrl before the window loads. On load the window
 * silences the browser through reflection, opens webUrl and labels the back_old button by the
 * current language. The home button reopens webUrl and the back button steps through browser
 * history. back_old replaces webUrl with a fixed decoded address, so later home clicks return
 * there. Every navigation handler first clears newStr and lastStr.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using DataType;
using System.Reflection;
using System.Security.Permissions;
namespace Other
{
    /// <summary>
    /// GuardInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class GuardInfoWindow : Window
    {
        public GuardInfoWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            newStr = "";
            lastStr = "";
            SetWebBrowserSilent(guardWeb, true);

            // A null address or one of three characters or fewer is skipped, which leaves the
            // browser empty. A longer string that is not a valid URI still reaches the Uri
            // constructor, which throws.
            if (webUrl != null && webUrl.Length > 3)
            {
                guardWeb.Navigate(new Uri(webUrl));
            }

            // The current language string is searched for a decoded fragment to pick one of two
            // decoded labels. Any language that does not contain the fragment gets the second
            // label.
            if (LangStringBase.getLangue().Contains(EncAndDec.DecString("25ec4646cbeb87f1e82bca89691b0452")))
                back_old.Content = EncAndDec.DecString("6c4718d872b3394f");
            else
                back_old.Content = EncAndDec.DecString("37182cafc0afdcb3");
        }

        private void SetWebBrowserSilent(WebBrowser webBrowser, bool silent)
        {
            // Looks up a nonpublic instance field of WebBrowser by a decoded name. On the object
            // that field holds, it sets a property, also found by a decoded name, to the silent
            // flag through a late-bound call.
            FieldInfo fi = typeof(WebBrowser).GetField(EncAndDec.DecString("5d2420762c4c8f6d0c6b07ec0e808bf7dbbc886cf3a9d866b235ab16f9f08e8d"), BindingFlags.Instance | BindingFlags.NonPublic);
            // If the field is missing or its value is still null, the method returns without
            // changing anything.
            if (fi != null)
            {
                object browser = fi.GetValue(webBrowser);
                if (browser != null)
                    browser.GetType().InvokeMember(EncAndDec.DecString("e6127f87b8b4b4e3"), BindingFlags.SetProperty, null, browser, new object[] { silent });
            }
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BTN_Maximize_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
            // Width and Height keep the restore size while maximized, so the browser is left
            // unsized and fills its row below the 35-pixel header in either state.
            guardWeb.Width = double.NaN;
            guardWeb.Height = double.NaN;
          guardWeb.Margin = new Thickness(0, 0, 0, 0);
        }

        private void BTN_Minimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }


        private void BTN_home_Click(object sender, RoutedEventArgs e)
        {
            newStr = "";
            lastStr = "";
            if (webUrl != null && webUrl.Length > 3)
            {
                guardWeb.Navigate(new Uri(webUrl));
            }
        }

        private void BTN_back_Click(object sender, RoutedEventArgs e)
        {
            newStr = "";
            lastStr = "";
            // With no history the click does nothing, but the two strings are still cleared.
            if (guardWeb.CanGoBack)
                guardWeb.GoBack();
        }
        /// <summary>
        /// Must be assigned before the window loads, because Window_Loaded and the home button read
        /// it.
        /// </summary>
        public string webUrl = null;
        private string newStr = "";
        private string lastStr = "";
        private void guardWeb_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        private void guardWeb_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void back_old_Click(object sender, RoutedEventArgs e)
        {
            newStr = "";
            lastStr = "";
            // Overwriting webUrl makes later home clicks return to this fixed address instead of
            // the one the caller supplied.
            webUrl = EncAndDec.DecString("f7c3a64e1fe23c198811c1e77f432a930b458f24cb527b11efc90701d58c837d");
            guardWeb.Navigate(new Uri(webUrl));
        }
    }
}
