/*
 * A WPF window for changing a password. Window_Loaded prepares the labels and starts a thread that
 * fills the area-code combo. button_Click checks the inputs, copies them into infoEntity, disables
 * the button and starts ChangePassword on a worker thread. ChangePassword sends the uppercase MD5
 * hashes of the old and new passwords as JSON to ResetpwdUrl and turns the reply's status and
 * error_code into a label message. To receive the success callback and the close callback, the
 * caller must call setHandleFunc before the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DraleRix;
using DataType;
using System.Threading;
using System.Text.RegularExpressions;
using DataType.QDO.Auth;
using BranoVik;
using PriraVik;
using static DraleRix.ZALDANONetWorkManager;


namespace NorviVo
{
    /// <summary>
    /// FortetPasswordEn.xaml 的交互逻辑
    /// </summary>
    public partial class FortetPasswordEn : Window
    {
        private string getCodeUrl = RandomPwd.sharec.GetBaseurl(120);

        /// <summary>
        /// ChangePassword posts its request to this endpoint, which is looked up by index from
        /// RandomPwd.sharec when the window is constructed.
        /// </summary>
        private string ResetpwdUrl = RandomPwd.sharec.GetBaseurl(148);

        private DraleRix.ZALDANONetWorkManager nm = null;
        /// <summary>
        /// button_Click fills this on the UI thread, and ChangePassword reads it inside a
        /// Dispatcher.Invoke call.
        /// </summary>
        public RegisterEntity infoEntity = new RegisterEntity();

        /// <summary>
        /// This is invoked with the parsed reply only when the reply reports that the password was
        /// changed, and it runs on the worker thread, not the UI thread.
        /// </summary>
        private SubimtHandleFunc mHandleFunc = null;

        public RegisterType registerType = RegisterType.OBDRegister;

        public enum RegisterType
        {
            OBDRegister = 0,
            CodeRegister = 1,
        }

        public delegate void SubimtHandleFunc(RegisterEntity entity);

        /// <summary>
        /// Window_Closed invokes this on every close, including the automatic close after a
        /// successful change.
        /// </summary>
        private CancellHandleFunc cHandleFunc = null;

        public delegate void CancellHandleFunc();

        /// <summary>
        /// CB_agent_SelectionChanged sets this, and it stays empty while the first entry or nothing
        /// is selected.
        /// </summary>
        private string agentCode = "";

        public string devLangType = "";

        /// <summary>
        /// Holds the raw comma-separated records in load order, so a combo index is used directly
        /// as an index into this list.
        /// </summary>
        private List<string> areaCodelist = new List<string>();
        private string myAreaCode = "+61";

        private LangString langString = new LangString();

        public FortetPasswordEn()
        {
            // The strings are loaded before InitializeComponent, so handlers that fire during
            // initialisation already have text.
            langString = langString.Init();

            InitializeComponent();
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {

            this.Close();
        }

        public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc)
        {
            mHandleFunc = dataHandle;
            cHandleFunc = canCellFunc;
        }

        /// <summary>
        /// Validation needs at least 4 characters in TB_EMAIL, at least 6 in both the old and new
        /// passwords, and identical new and confirm entries. Any failure shows a message and
        /// returns before a request is sent.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {

            if (TB_EMAIL.Text.Length <= 3)
            {
                LB_error.Content = langString.phoneError;
                button.IsEnabled = true;
                return;
            }

            // For example, "12345" (length 5) is rejected and "123456" is accepted.
            if (passwordBox.Password.Length <= 5 || TB_new_pwd.Text.Length <= 5)
            {
                LB_error.Content = langString.pwdNolong;
                button.IsEnabled = true;
                return;
            }
            if (!TB_new_pwd.Text.Equals(TB_new_pwd2.Text))
            {
                LB_error.Content = "Two inputs are not equal";
                button.IsEnabled = true;
                return;
            }
            infoEntity.agentId = agentCode;
            string phone = TB_area.Text + TB_phone.Text;
            infoEntity.phonenum = TB_EMAIL.Text;
            // The user name is set to the same value as the phone number taken from TB_EMAIL.
            infoEntity.username = infoEntity.phonenum;
            infoEntity.oPassword = passwordBox.Password;
            infoEntity.nPassword = TB_new_pwd.Text;
            LB_error.Content = langString.requestServer;
            // The button stays disabled while the request runs, which blocks a second submit, and
            // every failure branch in ChangePassword re-enables it.
            button.IsEnabled = false;
            try
            {
                // The network call runs off the UI thread so the window stays responsive.
                new Thread(new ThreadStart(this.ChangePassword)).Start();
            }
            catch { }

        }





        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                nm = new DraleRix.ZALDANONetWorkManager();

                LB_phone.Content = langString.phoneNume;

                button.Content = langString.sumbitData;

            }
            catch (Exception)
            {


            }
            // The thread fills the combo asynchronously, so the default code set here appears
            // before any items arrive.
            new Thread(new ThreadStart(this.loadAreaCode)).Start();
            CB_areaCode.Text = myAreaCode;
        }

        /// <summary>
        /// Each record is split on ',' and must have at least five fields; the combo shows fields
        /// 1, 2 and 4 joined by '-'.
        /// </summary>
        private void loadAreaCode()
        {
            try
            {
                areaCodelist.Clear();
                string areaData = DataTypeClass.getCountryAere();
                string[] areas = areaData.Split(';');
                foreach (var area in areas)
                {
                    areaCodelist.Add(area);

                    try
                    {
                        string[] areaFields = area.Split(',');
                        string showStr = areaFields[1] + "-" + areaFields[2] + "-" + areaFields[4];
                        // CB_areaCode belongs to the UI thread, so the item is added through the
                        // Dispatcher.
                        this.Dispatcher.Invoke(new Action(() => { CB_areaCode.Items.Add(showStr); }));
                    }
                    catch (Exception)
                    {


                    }

                }

            }
            catch (Exception)
            {


            }
        }

        public void refreshUI()
        {
            // Only the strings are reloaded; labels already filled keep their text until they are
            // assigned again.
            langString = langString.Init();


        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging on the border moves the borderless window.
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (cHandleFunc != null)
            {
                cHandleFunc();
            }

        }

        private void CB_agent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                // Index 0 means no agent, and index i maps to agents[i - 1]; for example, index 2
                // selects agents[1]. An out-of-range index is caught and leaves agentCode
                // unchanged.
                if (cb.SelectedIndex > 0)
                {
                    agentCode = langString.agents[cb.SelectedIndex - 1].agentCode;
                }
                else
                {
                    agentCode = "";
                }
            }
            catch (Exception)
            {
            }

        }


        private void BT_GETCODE_Click(object sender, RoutedEventArgs e)
        {

        }


        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text containing any non-digit is swallowed; for example, "5a" is blocked and
            // "42" passes.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void CB_areaCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            try
            {
                // Field 4 of the matching raw record becomes the code with a '+' prefix, so a
                // field of "61" gives "+61". A SelectedIndex of -1 throws here and is caught.
                myAreaCode = "+" + areaCodelist[cb.SelectedIndex].Split(',')[4];
                CB_areaCode.Text = myAreaCode;
                TB_area.Text = myAreaCode;

            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// Runs on a worker thread, so every control update goes through Dispatcher.Invoke, and the
        /// worker blocks until each update finishes.
        /// </summary>
        private void ChangePassword()
        {
            Dictionary<String, String> dic = new Dictionary<string, string>();

            this.Dispatcher.Invoke(new Action(() =>
            {
                dic.Add("userCode", infoEntity.phonenum);
                // The passwords are sent as uppercase hex MD5 digests rather than as the typed
                // text.
                dic.Add("newPassword", ZALDANONetWork.AESUtil.GetMd5Hash(infoEntity.nPassword).ToUpper());
                dic.Add("oldPassword", ZALDANONetWork.AESUtil.GetMd5Hash(infoEntity.oPassword).ToUpper());
            }));

            string outmsg = "";

            // The call blocks this worker thread, and the response body comes back through outmsg.
            UpdateStatus status = ZALDANONetWorkManager.httpPostForApp(ResetpwdUrl, ZALDANOJsonManager.SwitchToJSON(dic), ref outmsg);

            switch (status)
            {
                case UpdateStatus.SUCCESS:

                    RegisterEntity register = new RegisterEntity();

                    register = ZALDANOJsonManager.ParseJSON(outmsg, register);
                    // A reply that cannot be parsed gives a generic error and re-enables the
                    // button.
                    if (register == null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            button.IsEnabled = true;
                            LB_error.Content = langString.hasError;
                        }));
                        return;
                    }

                    // Status 1 means the server handled the request, and error_code then chooses
                    // the message; any other status shows the code.
                    if (register.status == 1)
                    {
                        if (register.error_code == ZALDANOErrorCode.USER_REGISTER_PWD_CHANGED)
                        {
                            // The callback runs before the success dialog and before the close.
                            mHandleFunc?.Invoke(register);
                            this.Dispatcher.Invoke(new Action(() => { LB_error.Content = langString.changeSucces; }));
                            BranoVik.MessageDialogManager.Instance.ShowDialogSingle(langString.changeSucces);
                            // After a 200 ms pause the window closes on the UI thread, and the
                            // close fires Window_Closed, which calls cHandleFunc as well.
                            System.Threading.Thread.Sleep(200);
                            this.Dispatcher.Invoke(new Action(() => { this.Close(); }));
                        }
                        else if (register.error_code == ZALDANOErrorCode.USER_REGISTER_NULL_USER)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                LB_error.Content = langString.accountError; button.IsEnabled = true;
                            }));
                        }
                        else if (register.error_code == ZALDANOErrorCode.USER_REGISTER_CODE_ERROR)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                LB_error.Content = langString.codeError; button.IsEnabled = true;
                            }));
                        }
                        else if (register.error_code == ZALDANOErrorCode.USER_REGISTER_PWD_SHORT)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                LB_error.Content = langString.pwdNolong; button.IsEnabled = true;
                            }));

                        }
                        else if ((int)register.error_code == 1221)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                button.IsEnabled = true;
                                LB_error.Content = "error";
                            }));

                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                button.IsEnabled = true;
                                LB_error.Content =
                                    langString.hasError
                                    + " code:"
                                    + register.error_code
                                    + " ,please try later";
                            }));
                        }
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            button.IsEnabled = true;
                            LB_error.Content =
                                langString.hasError
                                + " code:"
                                + register.error_code
                                + " ,please try later";
                        }));
                    }

                    break;
                // Any status other than SUCCESS counts as a network failure.
                default:
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        LB_error.Content = langString.msgNetError;
                        button.IsEnabled = true;
                    }));
                    break;
            }
        }



    }


}
