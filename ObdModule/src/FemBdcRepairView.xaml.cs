/*
 * Streams a chosen image file to a module over the serial link in 980-byte frames. It lists
 * candidate files from a local folder and from a server, and preselects the one matching the
 * module's reported software version. Control is driven by replies: the start button sends a
 * backup request, a failed backup reply leads to a Yes/No prompt in CodingFinish, and
 * SendFirstData sends the first chunk. Each acknowledgement arriving in MyUSB_DataReceived then
 * triggers the next chunk, then a check frame, then a second "mate" image at offset 0x300000, and
 * finally the repair command, which a one-second timer tracks. The fields selectEntity, fIndex,
 * maxIndex, isMate, isWorking and isRepairing carry the state between these calls. UI updates go
 * through the Dispatcher because replies, downloads and the file-list fetch arrive on other
 * threads.
 */
using System;
                                         using System.Collections.Generic;
                                         using System.Linq;
                                         using System.Windows;
                                         using System.Windows.Controls;
                                         using System.Windows.Controls.Primitives;
                                         using System.Windows.Documents;
                                         using System.Windows.Media;
                                         using System.Windows.Threading;
                                         using System.Net;

                                         using IxleMex;
                                         using BranoVik;
                                         using static PriraVik.DataErrorCode;
                                         using DataType;
                                         using DraleRix;
                                         using System.IO.Ports;
                                         using System.Threading;


namespace ObdModule
{
    /// <summary>
    /// FemBdcRepairView.xaml 的交互逻辑
    /// </summary>
    public partial class FemBdcRepairView : Window
    {
        /// <summary>
        /// Passed by ref to ZALDANONetWorkManager.DownFileData in SendFirstData, so these two hold
        /// the state of the image download.
        /// </summary>
        private HttpWebRequest request;
        private HttpWebResponse response;
        /// <summary>
        /// Relative API path posted by GetFilesList; its reply supplies fileBaseUrl and the
        /// server's file names.
        /// </summary>
        private string filesUrl = "ecusoft/files/list?platform=computer&programID=2";

        public delegate void SubimtHandleFunc();//委托方法  
        private SubimtHandleFunc mHandleFunc;
        /// <summary>
        /// Backing list for listView: local entries are loaded in Window_Loaded, then GetFilesList
        /// appends server names and removes duplicates on a worker thread.
        /// </summary>
        private List<ListViewEntity> fList = new List<ListViewEntity>();

        public delegate void CancellHandleFunc();
        private CancellHandleFunc cHandleFunc;
        /// <summary>
        /// Must be set by the opener before the start button is used; every command frame and data
        /// chunk goes out through it, and its replies come back through MyUSB_DataReceived.
        /// </summary>
        public IxleMex.SerialManage serialManager;
        private LangString langString = new LangString();


        /// <summary>
        /// Filled from the server reply; a file's download URL is this value followed directly by
        /// the file name, with no separator added.
        /// </summary>
        public string fileBaseUrl = "";
        /// <summary>
        /// Local folder where downloaded images are saved and read back, and where the mate image
        /// is looked up; if the mate image is not there, the pairing step stops with an error.
        /// </summary>
        public string fileBasePath = "/configdata/DownloadTemp";




        public FemBdcRepairView()
        {
            // Init returns the string table that every langString lookup below reads; refreshUI
            // reloads it the same way.
            langString = langString.Init();
            InitializeComponent();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_Close_Click(object sender, RoutedEventArgs e)
        {
            // While a job runs, closing needs confirmation; once the repair command has been sent
            // (isRepairing), closing is refused outright, since the method returns after the
            // notice without calling Close.
            if (isWorking)
            {
                string str = langString.repairIsClose;//编程正在进行否则关闭!
                if (isRepairing)
                {
                    str = langString.repairNoClose;
                }
                MessageBoxResult result = MessageBoxResult.No;
                if (isRepairing)
                {
                    result = MessageBox.Show(langString.repairNoClose);
                    return;
                }
                // Only an explicit Yes closes; No or dismissing the dialog leaves the window open.
                result = MessageBox.Show(str, langString.hint, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
                if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }


        /// <summary>
        /// Stores the callbacks given by the opener; cHandleFunc is invoked from Window_Closed.
        /// </summary>
        public void setHandleFunc(SubimtHandleFunc dataHandle,CancellHandleFunc canCellFunc)
        {
            mHandleFunc = dataHandle;
            cHandleFunc = canCellFunc;
        }

        /// <summary>
        /// 上传应用故障反馈
        /// </summary>
        private void uploadFeedback() {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The timer ticks once per second and starts only when the repair command is sent, so
            // ProgrammingTime counts elapsed seconds of the repair.
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);

            // Local candidate images come first; the server list fetched by GetFilesList is
            // appended to this same list later.
            fList = BranoVik.SelectFileManager.LoadFiles("/configdata/SVT_FILES_DATA", "FEM_RESET", "REPAIR", false);
            listView.ItemsSource = fList;
            // Runs before GetFilesList starts, because it fills svtVersion, which GetFilesList
            // uses to preselect the matching file.
            showSVT();
            // The HTTP call runs off the UI thread; GetFilesList marshals its list refresh back
            // through the Dispatcher.
            new Thread(GetFilesList).Start();
            showMsg(langString.selectCorrectFile);
            refreshUI();
        }
        


        /// <summary>
        /// 显示软件版本
        /// </summary>
        private void showSVT()
        {
            // Any failure, including svtData still being null, is swallowed, leaving TB_SVT and
            // svtVersion unchanged.
            try
            {
                string svtSH = "";
                string svtFem = "";
                for (int i = 0; i < svtData.Length; i++)
                {
                    string appStr = "";
                    // Byte 0 of each record is a type code; only 0x05, 0x06 and 0x08 get a label
                    // and are considered further.
                    switch (svtData[i][0])
                    {
                        case 0x05:
                            appStr = "SH:";
                            break;
                        case 0x06:
                            appStr = "FEM:";
                            break;
                        case 0x08:
                            appStr = "BDC:";
                            break;
                        default:
                            break;
                    }
                    if (svtData[i][0] == 0x05 || svtData[i][0] == 0x06 || svtData[i][0] == 0x08)
                    {
                        // Bytes 1 to 4 are rendered as upper-case hex and compared with "0008" and
                        // "0009"; only a matching record is used.
                        string hardWareStr = DataConversionUtils.byteToHexStr(svtData[i].Skip(1).Take(4).ToArray()).ToUpper();
                        if (hardWareStr.Equals("0008") || hardWareStr.Equals("0009"))
                        {
                            // Bytes 5, 6 and 7 are printed in decimal, padded to three digits,
                            // each after ":S"; for example, bytes 3, 12 and 100 give
                            // ":S003:S012:S100". The loop stops at the first matching record, so
                            // at most one record is shown.
                            svtSH = svtSH + appStr + hardWareStr + ":S" + svtData[i][5].ToString().PadLeft(3, '0') + ":S" + svtData[i][6].ToString().PadLeft(3, '0') + ":S" + svtData[i][7].ToString().PadLeft(3, '0');
                            svtFem = appStr + hardWareStr + ":S" + svtData[i][5].ToString().PadLeft(3, '0') + ":S" + svtData[i][6].ToString().PadLeft(3, '0') + ":S" + svtData[i][7].ToString().PadLeft(3, '0');
                            break;
                        }
                    }
                }
                TB_SVT.Text = langString.carApps + svtSH;
                // Lower-cased so GetFilesList can compare it with file names after removing a
                // "femreset:" prefix.
                svtVersion = svtFem.ToLower();
            }
            catch {
                
            }
        }

        private string svtVersion = "";
        /// <summary>
        /// 数据回调函数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="code"></param>
        public void MyUSB_DataReceived(byte[] data, USBDataErrorCode code)
        {
            // As read here, bytes 11 and 12 of a reply echo the command (0x20 0x02 backup, 0x20
            // 0x16 write, 0x20 0x17 repair), byte 13 is the step, and bytes 14 and 15 hold an
            // error code that is non-zero on failure. Frames arriving after the window unloads are
            // dropped.
            if (isUnload)
            {
                return;
            }
            // An error reply is handled first and ends the call; frames longer than 15 bytes are
            // checked for an error, while the success branches below need more than 100 bytes.
            if (data != null && data.Length > 15 && (data[14] != 0x00 || data[15] != 0x00))
            {
                // A failed backup reply goes to CodingFinish(false), which still asks whether to
                // go on writing.
                if (data[11] == 0x20 && data[12] == 0x02)
                {
                    CodingFinish(false);
                    return;
                }
                else {
                    // Any other failure shows the decoded error and re-enables the controls,
                    // leaving the transfer at the current chunk.
                    showMsg(ObdErrorMessage.ObdErrorMsg(data.Skip(14).Take(2).ToArray()));
                    isEnable(true);
                    return;
                }
            } else
            if (data != null && data.Length > 100 && data[11] == 0x20 && data[12] == 0x16)
            {
                // Steps 0x00 and 0x01 acknowledge a data chunk; the 0xFF check acknowledgement is
                // handled by the separate test further down.
                if (data[13] == 0x00 || data[13] == 0x01)
                {
                    isWorking = true;
                    // fIndex advances only here, on an acknowledgement, so one chunk is in flight
                    // at a time.
                    fIndex++;
                    if (fIndex < maxIndex)
                    {
                        int fLength = 980;
                        // Only the last chunk is shorter: for a 2500-byte image, maxIndex is 3,
                        // chunks 0 and 1 are 980 bytes, and chunk 2 is 2500 - 2 * 980 = 540 bytes.
                        if (fIndex + 1 == maxIndex)
                        {
                            fLength = selectEntity.fData.Length - fIndex * 980;
                        }
                        // The address is the chunk index times 980, shifted by 0x300000 while the
                        // mate image is being sent; chunk 1 of the mate image goes to 0x300000 +
                        // 980.
                        writeData(0x01, fIndex * 980 + (isMate ? 0x300000 : 0x000000), fLength, selectEntity.fData.Skip(fIndex * 980).Take(fLength).ToArray());
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            updateProgressBar.Value = updateProgressBar.Maximum;
                        }), new object[] { });
                        showMsg(langString.checkingData);
                        // selectEntity.name is split on '_' and its second field on '.'; a name
                        // with too few fields or non-numeric parts throws here or in the parsing
                        // below and is reported as a file name error.
                        string[] nameStrArray = selectEntity.name.Split('_');
                        string[] nameStrArraySVt = nameStrArray[1].Split('.');
                        // A group code of "05" selects the F mate image; anything else selects the
                        // B one.
                        if (nameStrArraySVt[0].ToUpper().Equals("05"))
                        {
                            mateName = "SCR01_F_MATE.bin";
                        }
                        else
                        {
                            mateName = "SCR01_B_MATE.bin";
                        }
                        try
                        {
                            List<byte> writeBytes = new List<byte>();
                            // The check frame is command 0x20 0x16 with step 0xFF, then 0x08 for a
                            // "PROGRAM" name or 0x06 otherwise, the group code, three numbers from
                            // the name as two-digit text, 0F or 00 for the mate flag, and the
                            // image length.
                            writeBytes.AddRange(new byte[] { 0x20, 0x16, 0xff });
                            writeBytes.Add(nameStrArray[0].Equals("PROGRAM") ? (byte)0x08 : (byte)0x06);
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(nameStrArraySVt[0]));
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(int.Parse(nameStrArraySVt[2]).ToString("00")));
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(int.Parse(nameStrArray[2]).ToString("00")));
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(int.Parse(nameStrArray[3]).ToString("00")));
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(isMate ? "0F" : "00"));
                            // The length is written as eight decimal digits handed to
                            // strToHexByte, so 2500 is sent from the text "00002500".
                            writeBytes.AddRange(DataConversionUtils.strToHexByte(selectEntity.fData.Length.ToString("00000000")));//长度
                            serialManager.SendObdData(writeBytes.ToArray());
                        }
                        catch (Exception ex)
                        {
                            showMessage(langString.fileNameError + ex);
                        }
                    }

                }
            }
            // Runs after the block above in the same call; step 0xFF means the module accepted the
            // check frame. The first acceptance starts the mate image, and the second, with isMate
            // already true, sends the repair command.
            if (data != null && data.Length > 100 && data[11] == 0x20 && data[12] == 0x16 && data[13] == 0xFF)
            {
                if (isMate)
                {
                    // The repair command; its success reply (0x20 0x17, step 0x00) is handled
                    // below, and the timer bounds the wait.
                    serialManager.SendObdData(new byte[] { 0x20, 0x17, 0x00 });
                    showMsg(langString.repairing);
                    isRepairing = true;
                    ProgrammingTime = 0;
                    dispatcherTimer.Start();
                }
                else
                {
                    // Set before the mate image is sent, so chunk addresses and the check frame
                    // use the mate values.
                    isMate = true;
                    // The pairing image is loaded from the download folder, like the repair image.
                    selectEntity.fData = BranoVik.SelectFileManager.GetDataFromFilePath(fileBasePath + "/" + mateName);
                    if (selectEntity.fData == null)
                    {
                        showMessage(langString.fielError);
                        isEnable(true);
                        isWorking = false;
                        return;
                    }
                    // Same chunking setup as SendFirstData, but the first frame uses step 0x01 and
                    // address 0x300000.
                    int fLength = selectEntity.fData.Length;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Progress runs from 0 to the number of whole 980-byte chunks; writeData
                        // moves Value to fIndex as each chunk is sent.
                        updateProgressBar.Maximum = fLength / 980;
                        updateProgressBar.Value = 0;

                    }), new object[] { });
                    fIndex = 0;
                    // Rounds up: 1961 bytes give 2 full chunks plus a remainder, so maxIndex is 3.
                    maxIndex = fLength % 980 == 0 ? fLength / 980 : fLength / 980 + 1;
                    writeData(0x01, 0x300000, 980, selectEntity.fData.Skip(0).Take(980).ToArray());
                }
            }
            // Final success of the repair stops the timing and clears isWorking and isRepairing,
            // so the window can be closed and used again.
            if (data != null && data.Length > 100 && data[11] == 0x20 && data[12] == 0x17 && data[13] == 0x00)
            {
                dispatcherTimer.Stop();
                ProgrammingTime = 0;
                showMsg(langString.repairSuccess);
                isEnable(true);
                isWorking = false;
                isRepairing = false;

            }
        }
        /// <summary>
        /// Counts repair seconds on the UI thread and updates the status text; past 1800 seconds it
        /// gives up, stops the timer, clears the busy flags and re-enables the controls.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            ProgrammingTime++;
            showMsg(langString.repairing + GetTime(ProgrammingTime));
            if (ProgrammingTime > 1800)
            {
                showMsg(langString.repairTimeout + GetTime(ProgrammingTime));
                MessageDialogManager.Instance.ProgressDialogClose();
                dispatcherTimer.Stop();
                ProgrammingTime = 0;
                isEnable(true);
                isWorking = false;
                isRepairing = false;
            }
        }
        /// <summary>
        /// 设置是都可用
        /// </summary>
        /// <param name="enabled"></param>
        private void isEnable(bool enabled)
        {
            // Invoke blocks the calling thread until the UI thread has applied the change, so
            // callers on the serial or download threads continue with the controls already
            // updated.
            this.Dispatcher.Invoke(new Action(() =>
            {
                listView.IsEnabled = enabled;
                button.IsEnabled = enabled;
            }), new object[] { });
        }
        /// <summary>
        /// 获取时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private string GetTime(int time)
        {
            // Splits seconds into hours, minutes and seconds; 3725 gives hours 1, minutes 62 - 60
            // = 2 and seconds 3725 - 120 - 3600 = 5, shown as "01 : 02 : 05".
            int hours = time / 3600;//时
            int minutes = time / 60 - hours * 60;//分
            int second = time - minutes * 60 - hours * 3600;
            return hours.ToString("00") + " : " + minutes.ToString("00") + " : " + second.ToString("00");
        }


        /// <summary>
        /// 刷新UI
        /// </summary>
        public void refreshUI()
        {
            // Reloads the string table and reapplies the title, column headers and button text, so
            // calling it again shows the current strings.
            langString = langString.Init();
            LB_title.Content = langString.femRepair;
            LVH_NAME.Header = langString.fieldName;
            LVH_LEN.Header = langString.fieldLength;
            LVH_ISDOWN.Header = langString.fieldIsdown;
            button.Content = langString.btn_startup;
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Notifies the opener whenever the window closes, whichever path led to Close.
            if (cHandleFunc != null) {
                cHandleFunc();//调用委托方法
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            isWork = false;
            // Once isUnload is set, MyUSB_DataReceived ignores every reply, so late frames do not
            // touch the closed window.
            isUnload = true;
        }

        private void BTN_START_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Resets the mate flag so a new run starts with the main image; the backup request is
            // the first command, and its reply drives the rest through MyUSB_DataReceived. The
            // controls stay disabled until a failure, a No answer or the end of the repair.
            isMate = false;
            serialManager.SendObdData(new byte[] { 0x20, 0x02, 0x00 });
            TB_MSG.Text = langString.startBackupCode;
            isEnable(false);
        }
        /// <summary>
        /// 获取选择文件列表
        /// </summary>
        private void GetFilesList()
        {
            try
            {
                string result = "";
                // Posts to filesUrl with an empty body; a non-success status or any exception
                // leaves the list as it was loaded locally.
                ZALDANONetWorkManager.UpdateStatus status = new ZALDANONetWorkManager().httpPostForApi(filesUrl, "", ref result);
                if (status == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
                {
                    try
                    {
                        ObdFemRepairFileEntity stateEntity = new ObdFemRepairFileEntity();
                        stateEntity = DataType.ZALDANOJsonManager.ParseJSON<ObdFemRepairFileEntity>(result, stateEntity);
                        if (stateEntity != null && stateEntity.contentData  != null && stateEntity.contentData.fileEntityList != null)
                        {
                            // fileBaseUrl changes only when the reply has a file list;
                            // SendFirstData puts it in front of file names for downloads.
                            fileBaseUrl = stateEntity.contentData.baseUrl;
                            foreach (RepairFileEntity fEntity in stateEntity.contentData.fileEntityList)
                            {
                                ListViewEntity entity = new ListViewEntity();
                                entity.name = fEntity.fileName;
                                fList.Add(entity);
                            }
                            // Local and server entries can carry the same name, so duplicates are
                            // removed using the NameComparer rule.
                            fList = fList.Distinct(new NameComparer()).ToList();//List去重复
                            // This fIndex is a local, not the chunk counter field; it holds the
                            // index of the entry whose name equals svtVersion without its
                            // "femreset:" prefix, or -1.
                            int fIndex = fList.FindIndex(p => p.name == svtVersion.Replace("femreset:", ""));
                            // Setting SelectedIndex raises listView_SelectionChanged, which also
                            // sets selectEntity; the assignment after this synchronous call sets
                            // it again, to null when no match was found.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                listView.ItemsSource = null;
                                listView.ItemsSource = fList;
                                if (fIndex >= 0)
                                {
                                    listView.ScrollIntoView(fList[fIndex]);
                                    listView.SelectedIndex = fIndex;
                                }
                                else {
                                    MessageBox.Show(langString.ungetName);
                                }


                            }), new object[] { });
                            if (fIndex >= 0)
                            {
                                selectEntity = fList[fIndex];
                            }
                            else
                            {
                                selectEntity = null;
                            }
                        }
                    }
                    catch { }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks on the UI thread whether to write the image; Invoke is synchronous, so result is
        /// set before it is tested. Yes starts the transfer through SendFirstData, and any other
        /// answer re-enables the controls; isCompete only picks the message text.
        /// </summary>
        public void CodingFinish(bool isCompete)
        {
            string msg = "";
            if (isCompete)
            {
                msg = langString.backupSuccess;
            }
            else
            {
                msg = langString.backupError;
            }
            MessageBoxResult result = MessageBoxResult.No;
            this.Dispatcher.Invoke(new Action(() =>
            {
                result = MessageBox.Show(msg, langString.hint, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);

            }), new object[] { });
            if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
            {
                SendFirstData();
            }
            else
            {
                isEnable(true);
            }
        }
        /// <summary>
        /// 发送第一帧数据
        /// </summary>
        private void SendFirstData()
        {
            // Needs a selected entry; without one, the user is told and the controls come back.
            if (selectEntity != null)
            {
                // The image is read from the download folder first; if it is not there, it is
                // downloaded, and DownCompeleted calls this method again once the file is saved.
                selectEntity.fData = BranoVik.SelectFileManager.GetDataFromFilePath(fileBasePath + "/" + selectEntity.name);
                if (selectEntity.fData == null)
                {
                    ZALDANONetWorkManager.DownFileData(fileBaseUrl + selectEntity.name, DownloadChange, DownCompeleted, DownloadEx, ref request, ref response);
                    return;
                }
                int fLength = selectEntity.fData.Length;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    updateProgressBar.Maximum = fLength / 980;
                    updateProgressBar.Value = 0;
                }), new object[] { });
                // Resets the transfer state for the main image: chunk 0 with step 0x00 at address
                // 0, and isMate false so later addresses get no 0x300000 shift.
                fIndex = 0;
                isMate = false;
                maxIndex = fLength % 980 == 0 ? fLength / 980 : fLength / 980 + 1;
                writeData(0x00, 0x000000, 980, selectEntity.fData.Skip(0).Take(980).ToArray());
            }
            else {
                showMessage(langString.fieldError);
                isEnable(true);
            }
        }
        /// <summary>
        /// 下载故障
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadEx(object sender, EventArgs e)
        {
            showMessage(langString.fieldError);
            isEnable(true);
        }
        /// <summary>
        /// 下载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownCompeleted(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                showMsg(langString.acttionFinish);
                updateProgressBar.Value = updateProgressBar.Maximum;

            }), new object[] { });
            // Writes the downloaded bytes to the same path SendFirstData reads; the transfer
            // restarts on a new thread after 500 ms only if the write succeeds.
            if (FileWriteManager.GreatNewFile(((HTTPDownloadEntity)sender)?.fileData, fileBasePath + "/" + selectEntity.name))
            {
                Thread.Sleep(500);
                new Thread(SendFirstData).Start();
            }
        }
        /// <summary>
        /// Counts download progress callbacks so the UI is updated only on every 16th one.
        /// </summary>
        int proNum = 0;
        private void DownloadChange(object sender, EventArgs e)
        {

            if (sender != null)
            {
                HTTPDownloadEntity dEntity = (HTTPDownloadEntity)sender;
                proNum++;
                // After 16 callbacks, the count resets and the bar shows the bytes received
                // against the total.
                if (proNum > 15)
                {
                    proNum = 0;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            showMsg(langString.fileDown);
                            updateProgressBar.Minimum = 0;
                            updateProgressBar.Maximum = dEntity.totalBytes;
                            updateProgressBar.Value = dEntity.curentBytes;
                        }
                        catch
                        {
                        }
                    }), new object[] { });
                }
            }
            else
            {
                showMessage(langString.fieldError);
            }

        }

        /// <summary>
        /// 显示Msg消息
        /// </summary>
        /// <param name="str"></param>
        private void showMsg(string str)
        {
            // Invoke lets any thread set the status text, and it blocks until the UI thread has
            // done so.
            this.Dispatcher.Invoke(new Action(() =>
            {
                TB_MSG.Text = str;
            }), new object[] { });
        }
        bool isWork = false;
        /// <summary>
        /// The entry to write, set by list selection, by the preselection in GetFilesList or by
        /// getSelectButton; its fData holds the image being sent, and the mate image replaces it in
        /// the pairing step.
        /// </summary>
        private ListViewEntity selectEntity;

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection makes SelectedItem null, so selectEntity becomes null and
                // the exception from reading its name is swallowed.
                ListView listView = (ListView)sender;
                selectEntity = (ListViewEntity)listView.SelectedItem;
                TB_SVT_SELECT.Text = langString.selectCurentFile + selectEntity.name;
            }
            catch { }

        }

        private void getSelectButton()
        {
            try
            {
                // Finds the selected item's container, then the radio button named "radioButton"
                // in its template, checks it and takes the entry from the item's DataContext; a
                // missing container or template ends in the swallowed exception.
                ListViewItem lvitem = (ListViewItem)listView.ItemContainerGenerator.ContainerFromItem(listView.SelectedItem);
                ContentPresenter cp = FindVisualChild<ContentPresenter>(lvitem);
                RadioButton rb = cp.ContentTemplate.FindName("radioButton", cp) as RadioButton;

                if (rb != null)
                {
                    rb.IsChecked = true;
                    selectEntity = lvitem.DataContext as ListViewEntity;
                }
            }
            catch { }
        }
        /// <summary>
        /// Depth-first search that returns the first descendant of the requested type, testing each
        /// child before recursing into it; returns null when none is found or obj is null.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            if (obj == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Index of the chunk in flight, advanced on each acknowledgement; writeData also uses it
        /// as the progress bar value.
        /// </summary>
        int fIndex = 0;
        /// <summary>
        /// Number of 980-byte chunks in the current image, rounded up.
        /// </summary>
        private int maxIndex;
        /// <summary>
        /// False while the main image is sent and true for the mate image; it adds 0x300000 to
        /// chunk addresses, sets the check frame's flag byte to 0F, and decides whether a 0xFF
        /// acknowledgement starts the mate image or the repair.
        /// </summary>
        private bool isMate = false;
        /// <summary>
        /// Chosen from the selected file name when the main image is done, and read from
        /// fileBasePath when the mate step starts.
        /// </summary>
        private string mateName = "";



        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="step"></param>
        /// <param name="data"></param>
        private void writeData(int step, int addr, int length, byte[] data)
        {
            // The frame is 0x20 0x16, the step, the address, the length, then the data. Address
            // and length pass through ToString("X") without padding, so their width depends on the
            // value: 0x300000 gives the text "300000" and 980 gives "3D4".
            List<byte> wData = new List<byte>();
            wData.AddRange(new byte[] { 0x20, 0x16, (byte)step });
            wData.AddRange(DataConversionUtils.strToHexByte(addr.ToString("X")));
            wData.AddRange(DataConversionUtils.strToHexByte(length.ToString("X")));
            wData.AddRange(data);
            serialManager.SendObdData(wData.ToArray());
            showMsg(langString.writingData);
            this.Dispatcher.Invoke(new Action(() =>
            {
                updateProgressBar.Value = fIndex;
            }), new object[] { });
        }
        private void showMessage(object str)
        {
            // Ignores null; otherwise it shows a modal box on the UI thread and blocks the caller
            // until the box is dismissed.
            if (str == null)
            {
                return;
            }
            string msg = str.ToString();
            this.Dispatcher.Invoke(new Action(() =>
            {
                MessageBox.Show(msg);
            }), new object[] { });
        }
        public string svt = "";
        /// <summary>
        /// Set by the opener before the window loads; each row is one software record read by
        /// showSVT.
        /// </summary>
        public byte[][] svtData;
        /// <summary>
        /// Created with the window, so it runs on the UI thread and its Tick handler can touch
        /// controls directly.
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Seconds since the repair command, counted by dispatcherTimer_Tick.
        /// </summary>
        private int ProgrammingTime = 0;
        /// <summary>
        /// Set on the first chunk acknowledgement and cleared on success, timeout or a missing mate
        /// image; BTN_Close_Click asks for confirmation while it is set.
        /// </summary>
        private bool isWorking = false;
        /// <summary>
        /// Set once the repair command is sent; while it is set, the window refuses to close.
        /// </summary>
        private bool isRepairing = false;
        private bool isUnload = false;
        private byte[] isnData;
        public int keyIndex = 0x01;
    }


}
