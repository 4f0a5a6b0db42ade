/*
 * Shows ad banners in a window and also holds helpers that change network adapter settings.
 * JmdAdView reads the caller-set bannerList on load: a worker thread fills FlipView1st with one
 * image item per entry through the dispatcher, selection changes record bannerIndex and the
 * caption, and a click opens that entry's link. The checkbox writes a setting through
 * ZALDANOConfigurationManager that Window_Loaded reads back, and closing hides the window, closes
 * it after a delay, then calls the cancel handler. JMDSetDNSManager sends IP, gateway, DNS or DHCP
 * changes to adapters through WMI.
 */
using DataType;
using PriraVik;
using IxleMex;
using BranoVik;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DraleRix
{
    /// <summary>
    /// JmdAdView.xaml 的交互逻辑
    /// 广告显示界面
    /// </summary>
    public partial class JmdAdView : Window
    {
        //提交按钮表数据代理方法
        public delegate void SubimtHandleFunc();
        /// <summary>
        /// Both handlers are assigned only in setHandleFunc; the cancel one is invoked from
        /// Window_Closed, so it runs however the window ends up closed.
        /// </summary>
        SubimtHandleFunc mHandleFunc;
        //取消按钮表数据代理方法
        public delegate void CancellHandleFunc();
        CancellHandleFunc cHandleFunc;

        public LangString langString = new LangString();

        string adUrl = "http://api.adserver.example:8090/getAd";
        /// <summary>
        /// Position of the banner on screen, written by FlipView1st_SelectionChanged and read by
        /// the click handler to pick whose link opens; it is 0 until the first selection event.
        /// </summary>
        int bannerIndex = 0;

        /// <summary>
        /// Read when the window loads and on every selection or click, so a caller should assign it
        /// before showing the window; a null list makes BannerShow return before it clears the
        /// carousel.
        /// </summary>
        public List<JmdAdContent> bannerList=new List<JmdAdContent>();

        public JmdAdView()
        {

            // Init returns the instance that is kept, and its strings must be ready before
            // Window_Loaded reads ad_cb_lable.
            langString = langString.Init();

     
            InitializeComponent();
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            Utils.AnimationHidden(this);
            // The delay runs on a worker thread, not the UI thread, so the hide animation keeps
            // running while the close waits.
            new System.Threading.Thread(closeWin).Start();

        }
        private void closeWin()
        {
            System.Threading.Thread.Sleep(1000);
            // Close must run on the thread that owns the window, so after its one-second sleep the
            // worker marshals it back through the dispatcher.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
            }));
           

        }

        /// <summary>
        /// 设置代理
        /// </summary>
        /// <param name="dataHandle"></param>
        /// <param name="canCellFunc"></param>
        public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc)
        {
            mHandleFunc = dataHandle;
            cHandleFunc = canCellFunc;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            // The loop over bannerList runs off the UI thread, while each control change is still
            // posted back through Dispatcher.Invoke.
            new System.Threading.Thread(BannerShow).Start();
            CB_CH.Content = langString.ad_cb_lable;

            string showStr = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting);
            // Only the exact stored string "YES" ticks the box; any other value, such as the "1"
            // that CB_CH_Click writes, leaves it unticked.
            if (showStr.Equals("YES"))
            {
                CB_CH.IsChecked = true;
            }
            Utils.AnimationVisible(this);
        }

        public void BannerShow()
        {
            if (bannerList == null) return;
            List<byte> versionBytes = new List<byte>();
            this.Dispatcher.Invoke(new Action(() => 
            {
                // Clearing first stops a second run from appending a duplicate set of items.
                this.FlipView1st.Items.Clear();
            }));
            
            for (int i = 0; i < bannerList.Count; i++)
            {
               versionBytes.AddRange(DataConversionUtils.strToHexByte(bannerList[i].version));
                // Invoke blocks until the UI thread has run the action, so the lambda reads
                // bannerList[i] with the current i before the loop moves on.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // A bad bannerUrl (the Uri constructor throws) leaves that banner's item
                    // empty, so item positions keep matching bannerList. The loop goes on with
                    // the rest.
                    try
                    {
                        Grid g = new Grid();
                        FlipView1st.Items.Add(g);
                        Image img = new Image();
                        img.Loaded += Im_Loaded;

                        img.Source = new BitmapImage(new Uri(bannerList[i].bannerUrl));
                        g.Children.Add(img);
                        // Removing before adding keeps one subscription on FlipView1st however
                        // many banners are added, so one click opens at most one link.
                        FlipView1st.MouseLeftButtonUp -= Gd_MouseLeftButtonUp;
                        FlipView1st.MouseLeftButtonUp += Gd_MouseLeftButtonUp;
                    }
                    catch { }
                    
                }));
                
            }
        }

        private void Im_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Gd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            JmdAdContent adContent=null;
            try
            {
               
                if (bannerList != null)
                {

                    try
                    {
                        // bannerIndex comes from the last selection change; an index outside the
                        // list throws here and the inner catch drops the click.
                        adContent = bannerList[bannerIndex];

                        if (adContent.isLink == 1)
                        {
                            Uri link;
                            if (Uri.TryCreate(adContent.linkUrl, UriKind.Absolute, out link)
                                && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                            {
                                // Process.Start given an address hands it to the shell, which
                                // opens it with the default browser.
                                System.Diagnostics.Process.Start(adContent.linkUrl);
                            }
                            
                        }
                    }
                    catch { }
                }
            }
            catch
            { }
            
            
        }

        /// <summary>
        /// 界面关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after any close, whether BTN_Close_Click's delayed Close or the system close
            // button.
            if (cHandleFunc != null) cHandleFunc();
        }

        private void FlipView1st_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 滚动显示索引
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FlipView1st_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FlipView flipView = (FlipView)sender;
            try
            {
                int index = flipView.SelectedIndex;
                // SelectedIndex is -1 when nothing is selected; that value is still stored, and
                // Gd_MouseLeftButtonUp's lookup then fails and opens nothing.
                bannerIndex = index;

                // Item positions match bannerList positions: BannerShow adds one item per
                // banner, an empty one for a banner whose image address is bad.
                if (bannerList != null && bannerList.Count > index && index >= 0)
                {

                    FlipView1st.BannerText = bannerList[index].title;

                }
                else
                {
                    
                }
            }
            catch (Exception ex)
            { }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 不在显示广告CheckBox 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_CH_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            // IsChecked is a nullable bool, so only an explicit true stores "YES". Unchecked or
            // indeterminate stores "1", the value MainWindow shows the ads for at start.
            if (checkBox.IsChecked == true)
            {
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting, "YES");//广告无需再显示
            }
            else
            {
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoAdShowSetting, "1");

            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // DragMove works only while the left button is down, which the check ensures;
                    // the catch keeps any other drag failure inside the handler.
                    this.DragMove();
                }
            }
            catch (Exception ex)
            { }
        }


    }

    /// <summary>
    /// Ad 广告数据实体
    /// </summary>
    public class JmdAdContent
    {
        /// <summary>
        /// In this file bannerUrl becomes the banner image, title the caption, isLink and linkUrl
        /// decide what a click opens, and version is passed to DataConversionUtils.strToHexByte.
        /// </summary>
        public String title
        {
            get; set;
        }

        public string linkUrl
        {
            get; set;
        }

        public int isLink
        {
            get; set;
        }

        public string addTime
        {
            get; set;
        }

        public int platform
        {
            get; set;
        }

        public string bannerUrl
        {
            get; set;
        }

        public int isShow
        {
            get; set;
        }

        public string lang
        {
            get; set;
        }

        public int width
        {
            get; set;
        }

        public int height
        {
            get; set;
        }
        public string version
        {
            get; set;
        }
    }

    /// <summary>
    /// Groups a reply's contentData list, of the same element type as JmdAdView.bannerList, with
    /// its error_msg, error_code and status fields.
    /// </summary>
    class JmdAdEntity
    {
        /// <summary>
        /// 调用出错时的提示信息
        /// </summary>
        public String error_msg
        {
            get; set;
        }
        /// <summary>
        /// 接口返回的JSON数据
        /// </summary>
        public List<JmdAdContent> contentData
        {
            get; set;
        }
        /// <summary>
        /// 返回的错误码
        /// </summary>
        public ZALDANOErrorCode error_code
        {
            get; set;
        }
        /// <summary>
        /// 返回的可能状态值
        /// </summary>
        public int status
        {
            get; set;
        }
    }

    /**
     * 设置网口DNS
     * **/
    public class JMDSetDNSManager
    {
        /// <summary>
        /// Static helpers that push settings to IP-enabled adapters through WMI's
        /// Win32_NetworkAdapterConfiguration class; the instance constructor does nothing.
        /// </summary>
        public JMDSetDNSManager()
        {

        }

        /// <summary>
        /// 配置DNS
        /// </summary>
        /// <param name="dns">DNS数组</param>
        public static void SetDNS(String[] dns)
        {
            // Passing null for ip, submask and getway makes SetIPAddress skip those steps and
            // change only DNS.
            SetIPAddress(null, null, null, dns);
        }
        /// <summary>
        /// 配置网关
        /// </summary>
        /// <param name="getway">网关地址</param>
        public static void SetGetWay(String getway)
        {
            // Wraps the single gateway in a one-element array, the form the SetGateways parameter
            // takes.
            SetIPAddress(null, null, new String[] { getway }, null);
        }
        /// <summary>
        /// 配置网关
        /// </summary>
        /// <param name="getway">网关地址数组</param>
        public static void SetGetWay(String[] getway)
        {
            SetIPAddress(null, null, getway, null);
        }
        /// <summary>
        /// 配置IP
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="submask">子网掩码</param>
        public static void SetIPAddress(String ip, String submask)
        {
            // A null ip or submask here still becomes a one-element array rather than null, so the
            // EnableStatic step runs anyway.
            SetIPAddress(new String[] { ip }, new String[] { submask }, null, null);
        }
        /// <summary>
        /// 配置IP
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="submask">子网掩码</param>
        /// <param name="getway">网关</param>
        public static void SetIPAddress(String ip, String submask, String getway)
        {
            SetIPAddress(new String[] { ip }, new String[] { submask }, new String[] { getway }, null);
        }
        /// <summary>
        /// 设置IP地址
        /// </summary>
        /// <param name="ip">IP地址数组</param>
        /// <param name="submask">子网掩码</param>
        /// <param name="getway">网关</param>
        /// <param name="dns">DNS</param>
        public static void SetIPAddress(String[] ip, String[] submask, String[] getway, String[] dns)
        {
            // Every overload ends here. Each non-null argument triggers one WMI method per
            // IP-enabled adapter, in the order EnableStatic, SetGateways, SetDNSServerSearchOrder;
            // EnableStatic needs both ip and submask and pairs their elements by position. An
            // exception stops the loop at that adapter and shows a message box instead of reaching
            // the caller.
            try
            {
                //从WMI中取得网络适配器设置
                System.Management.ManagementClass wmi = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = wmi.GetInstances();
                System.Management.ManagementBaseObject inPar = null;
                System.Management.ManagementBaseObject outPar = null;
                foreach (System.Management.ManagementObject mo in moc)
                {//逐个设置网卡驱动
                    // Only configurations with IP enabled are changed; the rest are skipped.
                    if (!(bool)mo["IPEnabled"])
                        continue;
                    //设置IP地址和子网掩码
                    if (ip != null && submask != null)
                    {
                        inPar = mo.GetMethodParameters("EnableStatic");
                        inPar["IPAddress"] = ip;
                        inPar["SubnetMask"] = submask;
                        outPar = mo.InvokeMethod("EnableStatic", inPar, null);
                    }
                    //设置网关
                    if (getway != null)
                    {
                        inPar = mo.GetMethodParameters("SetGateways");
                        inPar["DefaultIPGateway"] = getway;
                        outPar = mo.InvokeMethod("SetGateways", inPar, null);
                    }
                    //设置DNS
                    if (dns != null)
                    {
                        inPar = mo.GetMethodParameters("SetDNSServerSearchOrder");
                        inPar["DNSServerSearchOrder"] = dns;
                        outPar = mo.InvokeMethod("SetDNSServerSearchOrder", inPar, null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("修改IP失败，请确认以系统管理员身份运行Clinet！" + ex);
            }
        }
        /// <summary>
        /// 启用DHCP
        /// </summary>
        public static void EnableDHCP()
        {
            try
            {
                System.Management.ManagementClass wmi = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = wmi.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    if (!(bool)mo["IPEnabled"])
                        continue;
                    // Calling SetDNSServerSearchOrder with no parameters clears the static DNS
                    // list, so DNS can come from DHCP. EnableDHCP then switches the address over.
                    mo.InvokeMethod("SetDNSServerSearchOrder", null);
                    // Each IP-enabled adapter gets both calls; an exception on one adapter ends
                    // the loop, so adapters after it stay unchanged.
                    mo.InvokeMethod("EnableDHCP", null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("修改IP失败，请确认以系统管理员身份运行Clinet！" + ex);
            }
        }
        /// <summary>
        /// 检查IP地址格式
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsIPAddress(String ip)
        {
            // Only a string with exactly three dots gives four parts; a null ip throws here rather
            // than returning false.
            String[] ips = ip.Split('.');
            if (4 != ips.Length) return false;
            String pattern = @"^\d+$";
            for (int i = 0; i < ips.Length; i++)
            {
                String ipSeg = ips[i];
                if (0 == i && "0" == ipSeg) return false;
                if (!System.Text.RegularExpressions.Regex.IsMatch(ipSeg, pattern)) return false;
                if ("0" != ipSeg)
                {
                    ipSeg = ipSeg.TrimStart('0');
                    if ("" == ipSeg) return false;
                    // The length check comes first, so a long digit run such as "99999999999" is
                    // rejected before int.Parse could overflow; "256" fails the 255 limit.
                    if (ipSeg.Length > 3 || int.Parse(ipSeg) > 255) return false;
                }
            }
            return true;
        }
        public static void SetNetworkAdapter()
        {
            System.Management.ManagementBaseObject inPar = null;
            System.Management.ManagementBaseObject outPar = null;

            System.Management.ManagementClass wmi = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
            System.Management.ManagementObjectCollection moc = wmi.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                if (!(bool)mo["IPEnabled"])
                    continue;

                // Writes the fixed two-entry DNS list to the first IP-enabled adapter only, then
                // leaves the loop; with no catch here, a WMI failure reaches the caller.
                inPar = mo.GetMethodParameters("SetDNSServerSearchOrder");
                inPar["DNSServerSearchOrder"] = new String[] { "202.96.128.166", "202.96.128.86" };
                outPar = mo.InvokeMethod("SetDNSServerSearchOrder", inPar, null);
                break;
            }
        }
    }
}
