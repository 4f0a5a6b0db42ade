/*
 * A WPF dialog that collects a nickname and an optional agent, writes them into a shared
 * RegisterEntity and passes that entity to the submit callback set through setHandleFunc before
 * closing. Every close, whether by submit or by the close button, reaches Window_Closed, which
 * invokes the cancel callback, so a submit runs both callbacks in that order. On load the labels
 * take their text from LangString, and area code lines are read on a worker thread. Choosing an
 * area then builds myAreaCode from the fifth comma-separated field of the matching line.
 */
using DraleRix;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.Threading;
using DataType;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace NorviVo
{
    /// <summary>
    /// VWCheckWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VWCheckWindow : Window
    {
        string getCodeUrl = ResourceHelpers.StringTable.Get(120);
        string RegisterUrl = ResourceHelpers.StringTable.Get(3654);
        DraleRix.ZALDANONetWorkManager nm = null;

        /// <summary>
        /// Callers can set fields such as phonenum before the user submits; button_Click copies
        /// phonenum into username and overwrites nickName and agentId.
        /// </summary>
        public RegisterEntity infoEntity = new RegisterEntity();
        // 处理注册的方法
        SubimtHandleFunc mHandleFunc = null;

        public RegisterType registerType = RegisterType.OBDRegister;
        CancellHandleFunc cHandleFunc = null;

        #region 字段
        /// <summary>
        /// An empty string means no agent is chosen; CB_agent_SelectionChanged sets it, and it is
        /// copied into infoEntity on submit.
        /// </summary>
        String agentCode = "";
        public string devLangType = "";
        List<string> areaCodelist = new List<string>();
        string myAreaCode = ResourceHelpers.StringTable.Get(186);
        #endregion
        LangString langString = new LangString();
        public VWCheckWindow()
        {
            // The instance returned by Init replaces the field, so later reads see the initialised
            // strings.
            langString = langString.Init();
            InitializeComponent();
        }

        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc)
        {
            this.mHandleFunc = dataHandle;
            this.cHandleFunc = canCellFunc;
        }
        /// <summary>
        /// An empty name returns early and leaves the window open with nothing submitted.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // 提交数据
            if (TB_name.Text.Length <= 0)
            {
                return;
            }

            infoEntity.nickName = TB_name.Text;
            infoEntity.agentId = this.agentCode;
            infoEntity.username = infoEntity.phonenum;
            // Disabling the button before the callback runs means a repeated click cannot submit
            // the entity a second time.
            this.button.IsEnabled = false;
            this.mHandleFunc?.Invoke(infoEntity);
            Thread.Sleep(100);
            // 关闭
            Close();
        }

        void uploadFeedback()
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                nm = new DraleRix.ZALDANONetWorkManager();
                this.LB_title.Content = langString.inputCheckCode;
                this.LB_name.Content = langString.messageCode;
                this.button.Content = langString.sumbitData;
            }
            catch (Exception)
            {
            }
            // Area codes load on a background thread so the window opens without waiting;
            // areaCodelist is locked while that thread fills it and while the selection handler
            // reads it on the UI thread.
            new System.Threading.Thread(new ThreadStart(loadAreaCode)).Start();
        }
        /// <summary>
        /// Each separator-delimited line is stored whole, and its list position is the index that
        /// CB_areaCode_SelectionChanged looks up with the combo box's SelectedIndex.
        /// </summary>
        void loadAreaCode()
        {
            lock (areaCodelist)
            try
            {
                // Clearing first means a repeated load replaces the list instead of appending
                // duplicates.
                areaCodelist.Clear();
                var areaData = DataTypeClass.getCountryAere();
                String[] lineArray = areaData.Split(new string[] { ResourceHelpers.StringTable.Get(320) }, StringSplitOptions.None);
                foreach (var item in lineArray)
                {
                    areaCodelist.Add(item);
                    try
                    {
                        var areaFields = item.Split(new char[] { ',' });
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
            langString = langString.Init();
        }
        #region ================备忘录================
        /// <summary>
        /// DragMove is called only while the left button is still pressed.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            cHandleFunc?.Invoke();
        }

        private void CB_agent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                // Index 0 stands for no agent, and index n maps to agents[n - 1]; for example,
                // SelectedIndex 3 reads agents[2].agentCode. If that lookup throws, agentCode
                // keeps its previous value.
                if (cb.SelectedIndex > 0)
                {
                    agentCode = langString.agents[cb.SelectedIndex - 1].agentCode;
                }
                else
                {
                    this.agentCode = "";
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// checkcode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_GETCODE_Click(object sender, RoutedEventArgs e)
        {
        }

        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex(ResourceHelpers.StringTable.Get(344));
            // Setting Handled to true blocks the typed text, so the pattern matches input to
            // reject, not input to allow.
            e.Handled = re.IsMatch(e.Text);
        }

        private void CB_areaCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            lock (areaCodelist)
            try
            {
                // For a line "a,b,c,d,e", field [4] is "e", which is appended to the string-table
                // prefix. If SelectedIndex is -1 or the line has fewer than five fields, the
                // exception is caught and myAreaCode keeps its previous value.
                myAreaCode = ResourceHelpers.StringTable.Get(366) + areaCodelist[cb.SelectedIndex].Split(new char[] { ',' })[4];
            }
            catch (Exception)
            {
            }
        }

        public delegate void CancellHandleFunc();

        /// <summary>
        /// OBDRegister is the value registerType starts with.
        /// </summary>
        public enum RegisterType
        {
            OBDRegister = 0,
            CodeRegister = 1,
        }

        public delegate void SubimtHandleFunc(RegisterEntity entity);
    }
    #endregion
}
