/*
 * Drives a home page: a banner carousel loaded from a web API, a device panel fed by serial and
 * USB packets, a grid of plugin buttons, and activation, membership and points lookups. Most work
 * runs on background threads that route UI changes through mMetroWindow.Dispatcher.Invoke, so
 * mMetroWindow must be set before InitControll or any data handler runs. The packet handlers fill
 * shared fields such as devData, devid_I, devid_II and devLangType, which CheckUserInfo,
 * BTN_DEV_REGISTER_Click and DevActivation read later. Banner state is shared the same way:
 * BannerShow fills bannerList, FlipView1st_SelectionChanged records bannerIndex, and a click opens
 * the banner at that index.
 */
using DataType;
using PriraVik;
using ZALDANONetWork;
using CalveLia;
using NorviVo;
using IxleMex;
using BranoVik;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using UsbHid;

namespace DraleRix
{
	/// <summary>
	/// Holds no UI of its own; every control it touches belongs to mMetroWindow, and its handlers
	/// are wired to that window's events and to the serial manager's data callbacks.
	/// </summary>
	public class HomePageControll
	{
		public delegate void HomePageUpdateHintDelegate(string str);

		/// <summary>
		/// Signature of the click callback handed in through InitButtonView; HomeBtnFunc forwards
		/// each button click to the stored instance.
		/// </summary>
		public delegate bool dl_Click(HomeButton sender, ZALDANOPluginData data);

		private static string getBasicUrl = PriraVik.Net.GetDevCommentInfo;

		/// <summary>
		/// Activation window opened by BTN_DEV_REGISTER_Click; while it is set, serial numbers and
		/// USB packets are forwarded to it.
		/// </summary>
		public HandyIIActivationEn handyIIactivity = null;

		private static string addDeviceActivity = "/api/device/activity";

		private static string bannerUrl = "/api/banner/list";

		public string UpdateInfoUrl = "https://api.example/api/check/softwareversion";

		private string userIntergralUrl = "https://api.example/api/points/simplete";

		private string realUrl = MyStrings.apiUrl_v2 + "/order/orderpayurlv2";

		private BannerEntity bannerList = new BannerEntity();

		/// <summary>
		/// The one open banner web window, or null. While it is open and not unloaded, further
		/// banner clicks are ignored, and device packets and IDs are copied into it.
		/// </summary>
		private ZALDANOWebBaseWindow bannerWeb = null;

		/// <summary>
		/// Fallback banner captions; FlipView1st_SelectionChanged shows the second entry for the
		/// ZH_CN language when no banner title fits the index.
		/// </summary>
		private string[] bannerText = new string[2] { "No message", "No message" };

		/// <summary>
		/// Login token received through dataHandle and passed to DevActivation as the request
		/// token.
		/// </summary>
		private string zaldanoToken = "";

		private List<byte> page = new List<byte>();

		private string handybabyVersion = "";

		/// <summary>
		/// Carousel position shared by the timer thread and the next/previous handlers; it is
		/// separate from bannerIndex, which follows the actual selection.
		/// </summary>
		private int currentIndex = 0;

		/// <summary>
		/// Count of buttons placed so far; InitButtonView uses it to pick a grid row and column.
		/// </summary>
		private int btnIndex = 0;

		private dl_Click BTNClick = null;

		private string devid_II = "";

		private string devid_I = "";

		public object btnTag { get; set; }

		private string langType = "";

		private string devLangType = "";

		private string versionInfo = "";

		/// <summary>
		/// Latest 20-byte device frame, set either by the serial handler or built from a USB info
		/// packet. CheckUserInfo, DevActivation and the register button do nothing useful while it
		/// is null.
		/// </summary>
		private byte[] devData = null;

		private DevInfo devInfo = null;

		/// <summary>
		/// Index of the banner shown in FlipView1st, set on selection change and used to choose
		/// which banner a click opens.
		/// </summary>
		private int bannerIndex = 0;

		private LangString langString = new LangString();

		private List<HomeButton> buttonList = new List<HomeButton>();

		public MainWindow mMetroWindow = null;

		/// <summary>
		/// Set once the first USB packet has been classified, so showDevTypeThread runs only once
		/// per connection; UpdateUI clears it when the connection is lost.
		/// </summary>
		private bool isShowDevType = false;

		public void InitControll()
		{
			// Reads langString from the window before starting any thread, because the carousel,
			// banner and refreshUI paths all read it.
			langString = mMetroWindow.langString;
			// Starts the endless carousel timer; the banner list is loaded separately below, so
			// early ticks may cycle an empty or partly filled FlipView.
			new Thread(loadImageForTime).Start();
			page.AddRange(new byte[0]);
			// A null LangType makes refreshUI skip button relabelling; only the labels are set
			// here.
			refreshUI(langString, null);
			try
			{
				new Thread(BannerShow).Start();
			}
			catch (Exception)
			{
			}
		}

		public void BannerShow()
		{
			try
			{
				if (bannerList == null && bannerList.contentData == null)
				{
					return;
				}
				string reply = "";
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("language", langString.getLangType());
				dictionary.Add("appname", "jmdcar");
				// Posts the current language and the app name as JSON; the reply text comes back
				// through the ref parameter. Any status other than SUCCESS leaves the existing
				// carousel items untouched.
				switch (mMetroWindow.jnm.httpPostForApi(bannerUrl, DataType.ZALDANOJsonManager.SwitchToJSON(dictionary), ref reply))
				{
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
					// The parse result replaces bannerList, so a null parse leaves bannerList
					// null, which the click handler checks. Items are rebuilt only for a
					// successful error code and a non-empty list.
					if ((bannerList = DataType.ZALDANOJsonManager.ParseJSON<BannerEntity>(reply, bannerList)) != null && bannerList.error_code == ZALDANOErrorCode.successstatus && bannerList.contentData != null && bannerList.contentData.Count > 0)
					{
						mMetroWindow.Dispatcher.Invoke((Action)delegate
						{
							mMetroWindow.FlipView1st.Items.Clear();
						});
						// Each banner is added in its own Invoke; a bad image URL leaves that
						// banner's item empty, so item positions keep matching contentData.
						for (int i = 0; i < bannerList.contentData.Count; i++)
						{
							// Dispatcher.Invoke blocks until the delegate has run, so the captured
							// loop variable i is read before the loop moves on; an asynchronous
							// dispatch would read later values of i.
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								try
								{
									Grid grid = new Grid();
									grid.Width = 590.0;
									grid.Height = 240.0;
									// The grid is what gets clicked, but the handler opens the
									// banner at bannerIndex, the current selection, not a
									// grid-specific index.
									grid.MouseLeftButtonUp += Gd_MouseLeftButtonUp;
									mMetroWindow.FlipView1st.Items.Add(grid);
									Image image = new Image();
									image.Loaded += Im_Loaded;
									// The banner URL from the server is loaded as an absolute URI;
									// an invalid one throws, is swallowed, and leaves this grid
									// without an image.
									image.Source = new BitmapImage(new Uri(bannerList.contentData[i].url));
									grid.Children.Add(image);
								}
								catch
								{
								}
							});
						}
					}
					break;
				case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
				case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
				case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
					break;
				}
			}
			catch (Exception e)
			{
				Log.ZALDANOLog.WriteLog(e);
			}
		}

		private void Im_Loaded(object sender, RoutedEventArgs e)
		{
			// Hides the IMG_WILLSHOW placeholder as soon as any banner image finishes loading.
			mMetroWindow.Dispatcher.Invoke((Action)delegate
			{
				mMetroWindow.IMG_WILLSHOW.Visibility = Visibility.Hidden;
			});
		}

		private void Gd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			BannerContent bannerContent = null;
			try
			{
				// Only one banner window at a time: a click does nothing while the previous window
				// exists and has not unloaded.
				if (bannerWeb != null && !bannerWeb.isUnload)
				{
					return;
				}
				if (bannerList != null)
				{
					try
					{
						// Indexes contentData by the selected position; an index out of range
						// throws into the catch below and is only logged.
						bannerContent = bannerList.contentData[bannerIndex];
						if (bannerContent != null && bannerContent.isLogin)
						{
							ZALDANOUserEntity loginInfo = GetLoginInfoManager.GetLoginInfo("jmdcarsoft");
							// Login counts as missing when there is no entity, no uuid, or an
							// empty uuid; the login window opens and the banner does not.
							if (loginInfo == null || loginInfo.contentData?.uuid == null || !(loginInfo?.contentData?.uuid != ""))
							{
								DialogWindowManager.OpenLoginMetroWindow(mMetroWindow, null, null);
								return;
							}
						}
						string linkUrl = bannerContent.link;
						int winW = bannerContent.winW;
						int winH = bannerContent.winH;
						string title = bannerContent.title;
						// Non-positive sizes from the server fall back to 342 by 630; for example
						// winW 0 and winH 500 give a 342 by 500 window.
						if (!(winW > 0))
						{
							winW = 342;
						}
						if (!(winH > 0))
						{
							winH = 630;
						}
						// Only links containing "zaldano" open in the embedded web window; any
						// other link is silently ignored.
						if (linkUrl != null && !linkUrl.Equals("") && linkUrl.Contains("zaldano"))
						{
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								// Window creation runs on the UI thread because this handler can
								// run on any thread through the try path; the serial manager,
								// callback, title, pay type and both device IDs are set before
								// Show.
								bannerWeb = new ZALDANOWebBaseWindow(linkUrl, winW, winH, ZALDANOWebBaseWindow.WEBType.WithHead);
								bannerWeb.serialManager = mMetroWindow.mSerialManage;
								bannerWeb.setHandleFunc(bannerWebHandle);
								bannerWeb.title = title;
								bannerWeb.payType = ZALDANOWebBaseWindow.PayTypeResult.BANNER;
								if (bannerWeb != null)
								{
									bannerWeb.devid_2 = devid_II;
									bannerWeb.devid_1 = devid_I;
								}
								HwndSource hwndSource = PresentationSource.FromDependencyObject(mMetroWindow) as HwndSource;
								if (hwndSource != null)
								{
									// Making the main window the native owner keeps the banner
									// window above it and tied to its lifetime.
									new WindowInteropHelper(bannerWeb).Owner = hwndSource.Handle;
								}
								bannerWeb.Show();
							});
						}
					}
					catch (Exception ex)
					{
						Log.ZALDANOLog.WriteLog(ex);
					}
				}
			}
			catch (Exception ex)
			{
				Log.ZALDANOLog.WriteLog(ex);
			}
		}

		private void bannerWebHandle(ZALDANOWebBaseWindow.PayTypeResult type)
		{
			// Only an ERROR result reopens login; its cancel callback canCellFunc does nothing.
			if (type == ZALDANOWebBaseWindow.PayTypeResult.ERROR)
			{
				DialogWindowManager.OpenLoginMetroWindow(mMetroWindow, null, canCellFunc);
			}
		}

		private void versionCheckForHandyII(object objData)
		{
			if (objData == null)
			{
				return;
			}
			// The caller passes the raw USB packet as an object; 52 bytes is the minimum length
			// read below.
			byte[] data = (byte[])objData;
			string langTypeHex = "";
			string version = "";
			if (data.Length >= 52)
			{
				try
				{
					// Byte 3 becomes unpadded hex text, for example 0xD0 gives "D0" and 0x05 gives
					// "5"; the same text is also stored in devLangType.
					devLangType = data[3].ToString("X");
					langTypeHex = DataConversionUtils.byteToHexStr(data.Skip(7).Take(4).ToArray());
					// The version is read from the four bytes starting at offset 36 and the
					// language type from bytes 7 to 10 as hex; the server compares them to decide
					// whether an update exists.
					version = DataConversionUtils.TurnToDouble(data, 36, 4);
					string reply = "";
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					dictionary.Add("language", devLangType);
					dictionary.Add("version", version);
					dictionary.Add("langtype", langTypeHex);
					ZALDANONetWorkManager.UpdateStatus updateStatus = mMetroWindow.jnm.httpPostForApi(UpdateInfoUrl, DataType.ZALDANOJsonManager.SwitchToJSON(dictionary), ref reply);
					ZALDANOBaseEntity baseEntity = new ZALDANOBaseEntity();
					baseEntity = DataType.ZALDANOJsonManager.ParseJSON<ZALDANOBaseEntity>(reply, baseEntity);
					// Only the upgradeversionstatus code opens the update dialog; any other code,
					// network failure or exception is ignored.
					if (baseEntity.error_code == ZALDANOErrorCode.upgradeversionstatus)
					{
						MessageDialogManager.Instance.ShowDialogMore(langString.handyNewVersion, langString.goUpdate, langString.waitTime, MSGType.ShowMSGDevUpdate);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public void refreshUI(LangString langString, LangType langType)
		{
			// Stores the new strings first so later lookups on any thread use the chosen language.
			this.langString = langString;
			try
			{
				mMetroWindow.BTN_DEV_REGISTER.Content = langString.activation;
				// devInfo is null until UpdateUI first runs, so before a device is detected only
				// the register button text changes.
				if (devInfo != null)
				{
					switch (devInfo.currentDev)
					{
					case DevType.Serial:
						mMetroWindow.LB_DEV_VERSION.Content = langString.handyI;
						MyStrings.devName = "handyI";
						break;
					case DevType.USB:
						// For a USB device the label depends on UsbCommandData.headData: 170 shows
						// the fixed text, any other value the localized name.
						if (UsbCommandData.headData == 170)
						{
							mMetroWindow.LB_DEV_VERSION.Content = langString.handyII;
						}
						else
						{
							mMetroWindow.LB_DEV_VERSION.Content = "HandyBaby";
						}
						break;
					}
				}
			}
			catch (Exception e)
			{
				Log.ZALDANOLog.WriteLog(e);
			}
			if (langType != null)
			{
				setButtonTitle(langType);
			}
		}

		/// <summary>
		/// Adds a 30 by 20 icon from the relative path Image/HomePage/&lt;imgStr&gt;.png to
		/// SPL_IMG; the name is "image" plus TAG, so TAG 0 gives "image0".
		/// </summary>
		private void addVipIcon(string imgStr, int TAG)
		{
			mMetroWindow.Dispatcher.Invoke((Action)delegate
			{
				Image image = new Image();
				image.Name = "image" + TAG;
				image.Tag = TAG;
				image.Width = 30.0;
				image.Height = 20.0;
				image.Source = new BitmapImage(new Uri("Image/HomePage/" + imgStr + ".png", UriKind.Relative));
				mMetroWindow.SPL_IMG.Children.Add(image);
			});
		}

		private void loadImageForTime()
		{
			// Never exits; every 3.5 seconds it advances the carousel on the UI thread the same
			// way the next button does.
			while (true)
			{
				Thread.Sleep(3500);
				mMetroWindow.Dispatcher.Invoke((Action)delegate
				{
					button_next_Click(null, null);
				});
			}
		}

		public void MySerialPort_DataReceived(byte[] data)
		{
			if (data == null)
			{
				return;
			}
			// A 20-byte frame starting 231, 18, 238 carries the device's version in bytes 15 to
			// 17, a hardware byte at 18, and the data its serial number is derived from.
			if (data.Length == 20 && data[0] == 231 && data[1] == 18 && data[2] == 238)
			{
				devData = data;
				// The version-code thread reads devData, which is why devData is assigned first.
				new Thread(getHandyBabyVersionCode).Start();
				// Version bytes 1, 2 and 3 would display as the localized name followed by "
				// V1.2.3".
				ShowDevInfo(langString.handyI + " V" + data[15] + "." + data[16] + "." + data[17], GetDevNumberCode.checkCode(data));
				mMetroWindow.Dispatcher.Invoke((Action)delegate
				{
					mMetroWindow.DEV_HARE.Text = "V" + DataConversionUtils.GetHexadecimalValue(data.Skip(18).Take(1).ToArray());
				});
				if (handyIIactivity != null)
				{
					handyIIactivity.HandyBabyI_SN(GetDevNumberCode.checkCode(data));
				}
				if (bannerWeb != null)
				{
					bannerWeb.devid_1 = GetDevNumberCode.checkCode(data);
				}
				// The serial number is stored here for banner windows opened later and in
				// MyStrings for other screens; CheckUserInfo then looks up membership for this
				// frame.
				devid_I = GetDevNumberCode.checkCode(data);
				MyStrings.devid_i = devid_I;
				new Thread(CheckUserInfo).Start();
			}
			// A 6-byte frame with these exact values starts a version query, whose answer is the
			// 20-byte frame handled above.
			if (data.Length == 6 && data[0] == 231 && data[1] == 4 && data[2] == 74 && data[3] == 77 && data[4] == 104 && data[5] == 107)
			{
				new Thread(getVersionForHandybaby).Start();
			}
			// Every serial packet, whatever its type, is also passed to an open banner window.
			if (bannerWeb != null)
			{
				new SendDataThread(data, bannerWeb.MySerialPort_DataReceived).Run();
			}
		}

		private void getVersionForHandybaby()
		{
			try
			{
				Thread.Sleep(150);
				// Clears devData so the loop below can tell that a fresh 20-byte reply has
				// arrived; the serial handler refills it on another thread.
				devData = null;
				byte[] buff = new byte[4] { 231, 2, 238, 236 };
				// Sends the query at most three times, 350 ms apart, and stops early once a reply
				// frame is in devData.
				for (int i = 0; i < 3; i++)
				{
					if (devData != null && devData.Length == 20 && devData[0] == 231 && devData[1] == 18 && devData[2] == 238)
					{
						break;
					}
					mMetroWindow.mSerialManage.SendData(buff, noResponse: false);
					Thread.Sleep(350);
				}
			}
			catch (Exception e)
			{
				Log.ZALDANOLog.WriteLog(e);
			}
		}

		private void getHandyBabyVersionCode()
		{
			// Reads the same version bytes as the display path; with bytes 1, 2 and 3
			// handybabyVersion becomes "V1.2.3".
			if (devData.Length == 20 && devData[0] == 231 && devData[1] == 18 && devData[2] == 238)
			{
				handybabyVersion = "V" + devData[15] + "." + devData[16] + "." + devData[17];
			}
		}

		private void comparisonDevForServer()
		{
			try
			{
				getVersionFormServer();
			}
			catch (Exception e)
			{
				Log.ZALDANOLog.WriteLog(e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void getVersionFormServer()
		{
			string error_msg = "";
			// The three version bytes are appended as decimal numbers with no separator, so 1, 2,
			// 3 gives a path ending in "123" and 1, 12, 3 gives "1123".
			ZALDANONetWorkManager.UpdateStatus updateStatus = mMetroWindow.jnm.httpPost("https://api.example/api/useractivity/devactivity/" + devData[15] + devData[16] + devData[17], "", ref error_msg);
			if (updateStatus == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
			{
				// The reply is split on ':'; a first part of "204" hides the register button when
				// USB is connected and shows it otherwise, "2000" always shows it, and anything
				// else changes nothing.
				string[] array = error_msg.Split(':');
				if (array.Length >= 1 && array[0] == "204")
				{
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						if (mMetroWindow.mSerialManage.IsConnectUSB())
						{
							mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Hidden;
						}
						else
						{
							mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Visible;
						}
					});
				}
				else if (array.Length >= 1 && array[0] == "2000")
				{
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Visible;
					});
				}
			}
		}

		public void MyUSB_DataReceived(byte[] data)
		{
			// The first packet after connecting is classified on another thread to set the device
			// type; later packets skip this step until UpdateUI clears isShowDevType.
			if (!isShowDevType)
			{
				new SendDataThread(data, showDevTypeThread).Run();
			}
			// DataWipeOut may replace data through the ref parameter; only packets it accepts go
			// to the activation and banner windows and to the device-info branch.
			if (HBIICommentCollecting.DataWipeOut(data, ref data) == DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS)
			{
				if (handyIIactivity != null)
				{
					new SendDataThread(data, handyIIactivity.MSerialManage_MainDataHandleUsb).Run();
				}
				if (bannerWeb != null)
				{
					new SendDataThread(data, bannerWeb.MSerialManage_DataHandleUsb).Run();
				}
				// An info packet has bytes 1 and 2 equal to 255 and 1 and is at least 52 bytes
				// long; its layout depends on whether it reaches 66 bytes.
				if (data.Length >= 52 && data[1] == 255 && data[2] == 1)
				{
					try
					{
						// Builds a 20-byte frame in the serial device's shape: 3 header bytes, 12
						// serial bytes from Handy2SN (offsets 4 to 15), 255, 255, 255, 146, then
						// an XOR check over bytes 1 to 18. Its bytes 15 to 17 are therefore 255,
						// 255, 255.
						List<byte> list = new List<byte>();
						list.AddRange(new byte[3] { 231, 18, 238 });
						list.AddRange(mMetroWindow.mSerialManage.Handy2SN().Skip(4).Take(12).ToArray());
						list.AddRange(new byte[4] { byte.MaxValue, byte.MaxValue, byte.MaxValue, 146 });
						list.Add(DataConversionUtils.xorCheck(list.Skip(1).ToArray(), 0, 0));
						devData = list.ToArray();
						langType = data[3].ToString("X");
						// Stores 28 bytes from offset 35 as hex text; this runs even when the
						// packet is shorter than 63 bytes, since Take stops at the end.
						versionInfo = DataConversionUtils.byteToHexStr(data.Skip(35).Take(28).ToArray());
					}
					catch (Exception)
					{
					}
					if (data.Length >= 66)
					{
						try
						{
							// In the 66-byte-or-longer layout the version starts at offset 36, the
							// serial source at 11 and the activation flag at 27.
							string version = DataConversionUtils.TurnToDouble(data, 36, 4);
							string serialNumber = GetDevNumberCode.checkCodeForII(data.Skip(11).Take(12).ToArray());
							if (UsbCommandData.headData == 170)
							{
								ShowDevInfo("HandyBaby V" + version, serialNumber);
							}
							else
							{
								ShowDevInfo(langString.handyII + " V" + version, serialNumber);
							}
							if (handyIIactivity != null)
							{
								handyIIactivity.HandyBabyII_SN(serialNumber);
							}
							if (bannerWeb != null)
							{
								bannerWeb.devid_2 = serialNumber;
							}
							devid_II = serialNumber;
							MyStrings.devid_ii = devid_II;
							try
							{
								MyStrings.devLang = data[3].ToString("X");
								MyStrings.devVsersion = DataConversionUtils.byteToHexStr(data.Skip(36).Take(4).ToArray());
							}
							catch
							{
							}
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								// A flag of 1 hides the register button; otherwise it is shown
								// only when headData is neither 170 nor 165, so for those two
								// values it keeps its current state.
								if (data[27] == 1)
								{
									mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Hidden;
								}
								else if (UsbCommandData.headData != 170 && UsbCommandData.headData != 165)
								{
									mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Visible;
								}
							});
						}
						catch (Exception)
						{
						}
						// devLangType is set before the 255, 40 request is sent, because the reply
						// handler appends it to the hardware version text.
						devLangType = data[3].ToString("X");
						mMetroWindow.mSerialManage.SendDataUsb(new byte[2] { 255, 40 });
						// No update check is run while the firmware-update or OBD-upgrade screen
						// holds the port, so no dialog interrupts those steps.
						if (mMetroWindow.mSerialManage.currentFunctionModule != SerialManage.CurrentFunctionModule.HandyBabyModule && mMetroWindow.mSerialManage.currentFunctionModule != SerialManage.CurrentFunctionModule.OBDModule)
						{
							new SendDataThread(data, versionCheckForHandyII).Run();
						}
					}
					else
					{
						try
						{
							// In the shorter layout the version starts at offset 35, the serial
							// source at 7 and the activation flag at 23, and the button is always
							// shown or hidden by that flag.
							string version = DataConversionUtils.TurnToDouble(data, 35, 4);
							try
							{
								MyStrings.devLang = data[3].ToString("X");
								MyStrings.devVsersion = DataConversionUtils.byteToHexStr(data.Skip(35).Take(4).ToArray());
							}
							catch
							{
							}
							string serialNumber = GetDevNumberCode.checkCodeForII(data.Skip(7).Take(12).ToArray());
							if (UsbCommandData.headData == 170)
							{
								ShowDevInfo("HandyBaby V" + version, serialNumber);
							}
							else
							{
								ShowDevInfo(langString.handyII + " V" + version, serialNumber);
							}
							if (handyIIactivity != null)
							{
								handyIIactivity.HandyBabyII_SN(serialNumber);
							}
							if (bannerWeb != null)
							{
								bannerWeb.devid_2 = serialNumber;
							}
							devid_II = serialNumber;
							MyStrings.devid_ii = devid_II;
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								if (data[23] == 1)
								{
									mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Hidden;
								}
								else
								{
									mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Visible;
								}
							});
						}
						catch (Exception)
						{
						}
					}
					new Thread(CheckUserInfo).Start();
					// Returning here keeps an info packet from also being tested against the 255,
					// 8 and 255, 40 branches below.
					return;
				}
			}
			// Bytes 255, 8 carry a status in byte 3: 1 and 2 collapse the register button, 0 and
			// any other value change nothing.
			if (data.Length >= 4 && data[1] == 255 && data[2] == 8)
			{
				switch (data[3])
				{
				case 1:
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Collapsed;
					});
					break;
				case 0:
					break;
				case 2:
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Collapsed;
					});
					break;
				}
			}
			// The reply to the 255, 40 request: four bytes from offset 3 become hex, followed by
			// "D" and devLangType; with a language byte of 0xD0 the text ends in "DD0".
			if (data.Length >= 3 && data[1] == 255 && data[2] == 40)
			{
				try
				{
					byte[] hardVersion = data.Skip(3).Take(4).ToArray();
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.DEV_HARE.Text = DataConversionUtils.byteToHexStr(hardVersion) + "D" + devLangType;
					});
				}
				catch (Exception)
				{
				}
			}
		}

		private void showDevTypeThread(object obj)
		{
			if (obj == null)
			{
				return;
			}
			byte[] data = (byte[])obj;
			DevInfo devInfo = new DevInfo();
			devInfo.connetType = DevStatusType.ConnectNormal;
			// Set before UpdateUI so packets arriving meanwhile do not start another
			// classification.
			isShowDevType = true;
			// The first byte picks the type: 165 is OBD, 170 is HBII, any other value is treated
			// as Ebaby.
			if (data[0] == 165)
			{
				devInfo.currentDev = DevType.OBD;
				MyStrings.devName = "HandyBabyI";
			}
			else if (data[0] == 170)
			{
				devInfo.currentDev = DevType.HBII;
				MyStrings.devName = "HandyBaby";
			}
			else
			{
				devInfo.currentDev = DevType.Ebaby;
				MyStrings.devName = "handyII";
			}
			UpdateUI(devInfo);
			// For a 165-type packet longer than 100 bytes with these marker bytes, the serial
			// number is taken from bytes 16 to 27 and shown directly.
			if (data != null && data[0] == 165 && data.Length > 100 && data[11] == 64 && data[12] == 4 && data[14] == 0 && data[15] == 0)
			{
				ShowDevInfo("HandyBabyI", GetDevNumberCode.checkCodeForII(data.Skip(16).Take(12).ToArray()));
			}
		}

		public void UpdateUI(DevInfo devInfo)
		{
			if (devInfo == null)
			{
				return;
			}
			// Saved so a later refreshUI can relabel the device in the new language.
			this.devInfo = devInfo;
			switch (devInfo.connetType)
			{
			case DevStatusType.ConnectNormal:
				switch (devInfo.currentDev)
				{
				// A type that is not listed is ignored while connected.
				default:
					return;
				case DevType.Serial:
					// A serial device gets the version query loop; the fade-in is built here and
					// applied to the device image on the UI thread.
					new Thread(getVersionForHandybaby).Start();
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.TB_DevStatus.Content = langString.DevConnetOk;
						mMetroWindow.LB_DEV_VERSION.Content = langString.handyI;
						DoubleAnimation animation = new DoubleAnimation(0.0, 1.0, new Duration(TimeSpan.FromSeconds(1.0)));
						mMetroWindow.IMG_DEV_IMAGE.Source = new BitmapImage(new Uri("Image/Devs/handyI.png", UriKind.Relative));
						mMetroWindow.IMG_DEV_IMAGE.BeginAnimation(UIElement.OpacityProperty, animation);
						mMetroWindow.IMG_DEV_IMAGE.Visibility = Visibility.Visible;
						mMetroWindow.LB_CURN_VERSION.Visibility = Visibility.Visible;
						mMetroWindow.LB_DEV_SN.Visibility = Visibility.Visible;
						mMetroWindow.DEV_HARE.Visibility = Visibility.Visible;
					});
					break;
				case DevType.USB:
				case DevType.OBD:
				case DevType.Ebaby:
				case DevType.HBII:
					// All USB-type devices start the serial-number thread, send the OBD query
					// bytes and send 255, 1 on another thread; MyUSB_DataReceived handles frames
					// whose bytes 1 and 2 are 255 and 1.
					new Thread(mMetroWindow.mSerialManage.GetHBSNCode).Start();
					mMetroWindow.mSerialManage.SendObdData(new byte[5] { 64, 4, 0, 252, 30 });
					new Thread(sendEbabySN).Start();
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.TB_DevStatus.Content = langString.DevConnetOk;
						if (UsbCommandData.headData == 170)
						{
							mMetroWindow.LB_DEV_VERSION.Content = "HandyBaby";
						}
						else
						{
							mMetroWindow.LB_DEV_VERSION.Content = langString.handyII;
						}
						mMetroWindow.LB_DEV_INFO.Visibility = Visibility.Visible;
						DoubleAnimation animation = new DoubleAnimation(0.0, 1.0, new Duration(TimeSpan.FromSeconds(1.0)));
						string uriString = "";
						// The OBD type and any headData other than 170 share one image; only
						// headData 170 picks the other.
						if (devInfo.currentDev == DevType.OBD)
						{
							uriString = "Image/Devs/handyii.png";
						}
						else if (UsbCommandData.headData == 170)
						{
							uriString = "Image/Devs/HandyBabyII.png";
						}
						else
						{
							uriString = "Image/Devs/handyii.png";
						}
						mMetroWindow.IMG_DEV_IMAGE.Source = new BitmapImage(new Uri(uriString, UriKind.Relative));
						mMetroWindow.IMG_DEV_IMAGE.Visibility = Visibility.Visible;
						mMetroWindow.IMG_DEV_IMAGE.BeginAnimation(UIElement.OpacityProperty, animation);
						mMetroWindow.LB_CURN_VERSION.Visibility = Visibility.Visible;
						mMetroWindow.LB_DEV_SN.Visibility = Visibility.Visible;
						mMetroWindow.DEV_HARE.Visibility = Visibility.Visible;
					});
					break;
				}
				return;
			// A lost connection breaks out of the switch to the reset block below; any other
			// status returns without touching the UI.
			case DevStatusType.ConnectLost:
				break;
			default:
				return;
			}
			mMetroWindow.Dispatcher.Invoke((Action)delegate
			{
				mMetroWindow.TB_DevStatus.Content = langString.DevConnetNo;
				mMetroWindow.LB_DEV_INFO.Visibility = Visibility.Hidden;
				DoubleAnimation animation = new DoubleAnimation(1.0, 0.0, new Duration(TimeSpan.FromSeconds(1.5)));
				mMetroWindow.IMG_DEV_IMAGE.BeginAnimation(UIElement.OpacityProperty, animation);
				mMetroWindow.LB_DEV_VERSION.Content = langString.DevConnetNo;
				mMetroWindow.LB_DEV_VERSION.Content = "";
				mMetroWindow.LB_CURN_VERSION.Visibility = Visibility.Hidden;
				mMetroWindow.LB_DEV_SN.Visibility = Visibility.Hidden;
				mMetroWindow.DEV_HARE.Visibility = Visibility.Hidden;
				mMetroWindow.DEV_HARE.Text = "";
				mMetroWindow.BTN_DEV_REGISTER.Visibility = Visibility.Hidden;
				mMetroWindow.SPL_IMG.Children.Clear();
			});
			// Clearing these lets the next connection be classified again and drops the serial
			// token; ShowDevInfo with empty text blanks the labels and the shared device info.
			isShowDevType = false;
			MyStrings.devSNToken = "";
			ShowDevInfo("", "");
		}

		private void sendEbabySN()
		{
			// Runs on its own thread from UpdateUI, and no response handler is passed.
			mMetroWindow.mSerialManage.SendDataEbabyUsb(new byte[2] { 255, 1 }, null);
		}

		private void ShowDevInfo(string version, string sn)
		{
			try
			{
				// Labels are set on the UI thread; the shared PublicDevInfo record and the
				// window's device info are updated afterwards, and their errors are swallowed.
				mMetroWindow.Dispatcher.Invoke((Action)delegate
				{
					mMetroWindow.LB_CURN_VERSION.Content = version;
					mMetroWindow.LB_DEV_SN.Text = "No:" + sn;
					mMetroWindow.LB_DEV_INFO.Content = version;
				});
				try
				{
					// The serial and version are published only while connected; otherwise the
					// shared fields are blanked, and the language field is always left empty.
					if (PublicDevInfo.mDevInfo.connetType == DevStatusType.ConnectNormal)
					{
						PublicDevInfo.mDevInfo.devCode = sn;
						PublicDevInfo.mDevInfo.devLang = "";
						PublicDevInfo.mDevInfo.devVsersion = version;
					}
					else
					{
						PublicDevInfo.mDevInfo.devCode = "";
						PublicDevInfo.mDevInfo.devLang = "";
						PublicDevInfo.mDevInfo.devVsersion = "";
					}
					mMetroWindow.UpdateDevInfo(PublicDevInfo.mDevInfo.devType, PublicDevInfo.mDevInfo.devVsersion, "", PublicDevInfo.mDevInfo.connetType);
				}
				catch (Exception)
				{
				}
				// The token is set to sn even when the shared-info update failed.
				MyStrings.devSNToken = sn;
			}
			catch (Exception)
			{
			}
		}

		public void InitButtonView(ZALDANOPluginData PluginData, dl_Click func, LangType lang)
		{
			BTNClick = func;
			HomeButton btn = null;
			// Buttons are created on the UI thread; btn is captured by the delegate so it can be
			// added to buttonList after Invoke returns.
			mMetroWindow.Dispatcher.Invoke((Action)delegate
			{
				btn = new HomeButton(PluginData, HomeBtnFunc, lang);
				btn.Margin = new Thickness(8.0, 8.0, 0.0, 0.0);
				// The first four buttons fill row 0 at columns 0 to 3; later ones go to row 1 at
				// column btnIndex minus 4, so the sixth button (btnIndex 5) lands at row 1, column
				// 1.
				if (btnIndex <= 3)
				{
					btn.SetValue(Grid.RowProperty, 0);
					btn.SetValue(Grid.ColumnProperty, btnIndex);
				}
				else if (btnIndex > 3)
				{
					btn.SetValue(Grid.RowProperty, 1);
					btn.SetValue(Grid.ColumnProperty, btnIndex - 4);
				}
				mMetroWindow.GD_NAV_BTN.Children.Add(btn);
			});
			buttonList.Add(btn);
			btnIndex++;
		}

		private void setButtonTitle(LangType langType)
		{
			foreach (HomeButton button in buttonList)
			{
				button.UpdateLang(langType);
			}
		}

		private bool HomeBtnFunc(HomeButton sender, ZALDANOPluginData data)
		{
			// Every button's click goes to the single callback stored by the most recent
			// InitButtonView; the result is always false, whatever the callback returns.
			BTNClick(sender, data);
			return false;
		}

		/// <summary>
		/// A bitwise CRC-16 that starts from 0x7FFF, shifts right and XORs with 0x8408 on each low
		/// set bit, eight times per input byte. The result is returned high byte first; an empty
		/// array gives two zero bytes.
		/// </summary>
		public static byte[] CRC16(byte[] data)
		{
			int length = data.Length;
			if (length > 0)
			{
				ushort crc = 32767;
				for (int i = 0; i < length; i++)
				{
					crc ^= data[i];
					for (int j = 0; j < 8; j++)
					{
						crc = (((crc & 1) == 0) ? ((ushort)(crc >> 1)) : ((ushort)((crc >> 1) ^ 0x8408)));
					}
				}
				byte high = (byte)((crc & 0xFF00) >> 8);
				byte low = (byte)(crc & 0xFF);
				return new byte[2] { high, low };
			}
			return new byte[2];
		}

		public void FlipView1st_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			FlipView flipView = (FlipView)sender;
			try
			{
				int selectedIndex = flipView.SelectedIndex;
				// bannerIndex is updated even for an index of -1, which the click handler then
				// uses as the position to open.
				bannerIndex = selectedIndex;
				// A caption comes from the banner title only when the index fits contentData;
				// otherwise the ZH_CN language gets the placeholder text and every other language
				// an empty caption.
				if (bannerList != null && bannerList.contentData != null && bannerList.contentData.Count > selectedIndex && selectedIndex >= 0)
				{
					mMetroWindow.FlipView1st.BannerText = bannerList.contentData[selectedIndex].title;
				}
				else if (langString.getLangType().Equals(LangString.ZH_CN))
				{
					mMetroWindow.FlipView1st.BannerText = bannerText[1];
				}
				else
				{
					mMetroWindow.FlipView1st.BannerText = "";
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_next_Click(object sender, RoutedEventArgs e)
		{
			currentIndex++;
			// After the last banner the carousel starts again at the first.
			if (currentIndex >= mMetroWindow.FlipView1st.Items.Count)
			{
				currentIndex = 0;
			}
			mMetroWindow.FlipView1st.SelectedIndex = currentIndex;
		}

		private void button_up_Click(object sender, RoutedEventArgs e)
		{
			currentIndex--;
			// Stepping back stops at the first item instead of wrapping to the last.
			if (currentIndex <= 0)
			{
				currentIndex = 0;
			}
			mMetroWindow.FlipView1st.SelectedIndex = currentIndex;
		}

		private void FlipView1st_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BTN_DEV_REGISTER_Click(object sender, RoutedEventArgs e)
		{
			// Activation needs a device frame and a USB connection; otherwise only a not-connected
			// message is shown.
			if (devData != null && mMetroWindow.mSerialManage.IsConnectUSB())
			{
				// A language of "D0" or an empty one opens the plain message window instead of the
				// activation window.
				if (!devLangType.Equals("D0") && devLangType != null && !devLangType.Equals(""))
				{
					handyIIactivity = new HandyIIActivationEn();
					handyIIactivity.serialManager = mMetroWindow.mSerialManage;
					handyIIactivity.mMetroWindow = mMetroWindow;
					// dataHandle receives the login result from the activation window and starts
					// DevActivation when a token comes back.
					handyIIactivity.setHandleFunc(dataHandle);
					handyIIactivity.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					HwndSource hwndSource = PresentationSource.FromDependencyObject(mMetroWindow) as HwndSource;
					if (hwndSource != null)
					{
						new WindowInteropHelper(handyIIactivity).Owner = hwndSource.Handle;
					}
					handyIIactivity.HandyBabyII_SN(devid_II);
					// ShowDialog blocks until the activation window closes; while it is open, USB
					// packets and serial numbers are forwarded to it through handyIIactivity.
					handyIIactivity.ShowDialog();
				}
				else
				{
					try
					{
						mMetroWindow.Dispatcher.Invoke((Action)delegate
						{
							ActivateMessageWindow activateMessageWindow = new ActivateMessageWindow();
							activateMessageWindow.mMainFrom = mMetroWindow;
							activateMessageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
							HwndSource hwndSource2 = PresentationSource.FromDependencyObject(mMetroWindow) as HwndSource;
							if (hwndSource2 != null)
							{
								new WindowInteropHelper(activateMessageWindow).Owner = hwndSource2.Handle;
							}
							activateMessageWindow.ShowDialog();
						});
					}
					catch (Exception)
					{
					}
				}
			}
			else
			{
				MessageBox.Show(langString.DevConnetNo);
			}
		}

		private void dataHandle(DataType.ZALDANOUserEntity entity)
		{
			// A missing entity, content or token leaves zaldanoToken null or empty, and no
			// activation is attempted.
			zaldanoToken = entity?.contentData?.jmdtoken;
			if (zaldanoToken != null && zaldanoToken != "")
			{
				new Thread(DevActivation).Start();
			}
		}

		private void canCellFunc()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckUserInfo()
		{
			try
			{
				if (devData == null)
				{
					return;
				}
				string error_msg = "";
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				// The whole devData frame is sent as AES-encrypted hex text under the DevMsg key.
				dictionary.Add("DevMsg", AESUtil.AesEncrypt(DataConversionUtils.byteToHexStr(devData), "YOUR_DEVICE_INFO_AES_KEY"));
				switch (mMetroWindow.jnm.httpPostForApi(getBasicUrl, DataType.ZALDANOJsonManager.SwitchToJSON(dictionary), ref error_msg))
				{
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
					// Membership icons are cleared on every successful reply, before the reply is
					// checked, so a device that is not found ends with no icons.
					mMetroWindow.Dispatcher.Invoke((Action)delegate
					{
						mMetroWindow.SPL_IMG.Children.Clear();
					});
					RegisterEntity registerEntity2 = new RegisterEntity();
					registerEntity2 = (RegisterEntity)DataType.ZALDANOJsonManager.ParseJSON<RegisterEntity>(error_msg, registerEntity2);
					if (registerEntity2.status == 1)
					{
						switch (registerEntity2.error_code)
						{
						// A found device gets the VIP0 icon, and the VIP1 icon too when
						// isassistant is 1; both are added with tag 0.
						case ZALDANOErrorCode.SearchDevSuccess:
							addVipIcon("VIP0", 0);
							if (registerEntity2.contentData != null)
							{
								switch (registerEntity2.contentData.isassistant)
								{
								case 0:
									break;
								case 1:
									addVipIcon("VIP1", 0);
									break;
								}
							}
							break;
						case ZALDANOErrorCode.SearchNoDevError:
							break;
						}
					}
					break;
				case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
				case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
				case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
					break;
				}
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DevActivation()
		{
			try
			{
				if (devData == null)
				{
					return;
				}
				string error_msg = "";
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				// Unlike CheckUserInfo, this request sends only the 12 serial bytes from Handy2SN
				// (offsets 4 to 15), encrypted, together with the login token.
				dictionary.Add("DevMsg", AESUtil.AesEncrypt(DataConversionUtils.byteToHexStr(mMetroWindow.mSerialManage.Handy2SN().Skip(4).Take(12).ToArray()), "<AES_KEY>"));
				switch (mMetroWindow.jnm.httpPostForToken(addDeviceActivity, DataType.ZALDANOJsonManager.SwitchToJSON(dictionary), zaldanoToken, ref error_msg))
				{
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
				{
					UserBaseInfoEntity userBaseInfoEntity = new UserBaseInfoEntity();
					userBaseInfoEntity = (UserBaseInfoEntity)DataType.ZALDANOJsonManager.ParseJSON<UserBaseInfoEntity>(error_msg, userBaseInfoEntity);
					if (userBaseInfoEntity != null)
					{
						byte[] array = null;
						switch (userBaseInfoEntity.error_code)
						{
						case ZALDANOErrorCode.DEV_ACTIVITY_SUCCEED:
							// When contentData is missing, DEV_ACTIVITY_SUCCEED sends nothing to the
							// device, whereas DEV_ACTIVITY_EXIST always sends a date.
							if (userBaseInfoEntity.contentData != null)
							{
								try
								{
									// The server's date string is reduced to six ASCII digits in
									// yyMMdd order; if it cannot be converted, the current local
									// date is used.
									string s = DataConversionUtils.ConvertStringToDateTime(userBaseInfoEntity.contentData.contentData).ToString("yyMMdd");
									array = Encoding.ASCII.GetBytes(s);
								}
								catch (Exception)
								{
									array = Encoding.ASCII.GetBytes(DateTime.Now.ToString("yyMMdd"));
								}
								// Sends 255, 8, 1 with the six date bytes to the device over USB,
								// after which a 255, 8 status packet collapses the register button
								// in MyUSB_DataReceived.
								mMetroWindow.mSerialManage.SendDataUsb(new byte[3] { 255, 8, 1 }, array);
							}
							break;
						case ZALDANOErrorCode.DEV_ACTIVITY_EXIST:
						{
							try
							{
								string s2 = DataConversionUtils.ConvertStringToDateTime(userBaseInfoEntity.contentData.contentData).ToString("yyMMdd");
								array = Encoding.ASCII.GetBytes(s2);
							}
							catch (Exception)
							{
								array = Encoding.ASCII.GetBytes(DateTime.Now.ToString("yyMMdd"));
							}
							mMetroWindow.mSerialManage.SendDataUsb(new byte[3] { 255, 8, 1 }, array);
							break;
						}
						// A rejected token and any other code only show a dialog; no data is sent
						// to the device.
						case ZALDANOErrorCode.USER_LOGIN_TOKEN_ERROR:
							MessageDialogManager.Instance.ShowDialogSingle(langString.loginError, langString.Iknown, MSGType.ShowMessageDialog);
							break;
						default:
							MessageDialogManager.Instance.ShowDialogSingle(langString.activationError + userBaseInfoEntity.error_code, langString.Iknown, MSGType.ShowMessageDialog);
							break;
						}
					}
					else
					{
						MessageDialogManager.Instance.ShowDialogSingle(langString.activationError, langString.Iknown, MSGType.ShowMessageDialog);
					}
					break;
				}
				// Every network failure status shows the same server-error dialog.
				case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
				case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
				case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
					MessageDialogManager.Instance.ShowDialogSingle(langString.serverError, langString.Iknown, MSGType.ShowMessageDialog);
					break;
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_Click(object sender, RoutedEventArgs e)
		{
		}

		private void button_Click_1(object sender, RoutedEventArgs e)
		{
		}

		public void SD_VOICE_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Maps the slider value linearly, v to 2.5v + 1, then truncates to a byte: 0 sends 1,
			// 40 sends 101.
			byte voice = (byte)(2.5 * e.NewValue + 1.0);
			mMetroWindow.mSerialManage.SendDataUsb(new byte[4] { 255, 5, 1, voice });
		}

		public void SD_LIGHT_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			byte light = (byte)(2.5 * e.NewValue + 1.0);
			// Same mapping as the volume slider but a three-byte command without the extra 1.
			mMetroWindow.mSerialManage.SendDataUsb(new byte[3] { 255, 6, light });
		}

		public void BTN_SETTING_Click(object sender, RoutedEventArgs e)
		{
		}

		public void checkUserIntergral()
		{
			// A saved token shorter than two characters counts as no login and shows 0 points.
			string token = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken);
			if (token != null && token.Length > 1)
			{
				try
				{
					string reply = "";
					// Uses a new network manager instead of the window's shared jnm; a status
					// other than SUCCESS leaves the points label as it was.
					if (new ZALDANONetWorkManager().httpPostForToken(userIntergralUrl, "", token, ref reply) == ZALDANONetWorkManager.UpdateStatus.SUCCESS)
					{
						DataType.ZALDANOBaseStringEntity zaldanoBaseStringEntity = new DataType.ZALDANOBaseStringEntity();
						zaldanoBaseStringEntity = DataType.ZALDANOJsonManager.ParseJSON<DataType.ZALDANOBaseStringEntity>(reply, zaldanoBaseStringEntity);
						// Points are shown only for the VictoryGet code with content present; any
						// other reply shows 0.
						if (zaldanoBaseStringEntity != null && zaldanoBaseStringEntity.contentData != null && zaldanoBaseStringEntity.error_code == ZALDANOErrorCode.VictoryGet)
						{
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								mMetroWindow.LB_INTERGRAL.Content = $"{zaldanoBaseStringEntity.contentData}";
							});
						}
						else
						{
							mMetroWindow.Dispatcher.Invoke((Action)delegate
							{
								mMetroWindow.LB_INTERGRAL.Content = $"{0}";
							});
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				mMetroWindow.Dispatcher.Invoke((Action)delegate
				{
					mMetroWindow.LB_INTERGRAL.Content = $"{0}";
				});
			}
		}
	}
}
