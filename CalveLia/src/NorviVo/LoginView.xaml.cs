/*
 * A WPF login window takes a phone number or email plus a password, posts the account and a hash
 * of the password to the login URL on a background thread, and reports the result back through
 * UI-thread dispatches. The constructor resets every field and loads the language strings.
 * Window_Loaded then localizes the labels, chooses phone or email mode from the language type, and
 * starts a thread that fills the area-code list. Callers pass two callbacks to setHandleFunc: the
 * submit callback gets the parsed user entity on success just before the window closes, and
 * Window_Closed runs the cancel callback on every close that reaches it, including that one.
 */
namespace NorviVo {
	using System;
	using System.Security.Cryptography;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using DataType;
	using DraleRix;
	using ZALDANONetWork;
	using BranoVik;
	using Log;
	using PriraVik;
	using System.Threading;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.Windows.Interop;

	public partial class LoginView : Window {

		/// <summary>
		/// Receives the server's user entity, whose username and password have already been
		/// replaced with their AES-encrypted forms.
		/// </summary>
		public delegate void SubimtHandleFunc(ZALDANOUserEntity entity);
		public delegate void CancellHandleFunc();

		/// <summary>
		/// Set only through isEmailView; button_Click and the account choice read TB_phone when it
		/// is 0 and TB_EMAIL otherwise.
		/// </summary>
		int loginType;//0手机登陆，1邮箱登陆
		string getCodeUrl;
		string loginUrl;
		string phone;
		ZALDANONetWorkManager nm;
		/// <summary>
		/// Filled by button_Click on the UI thread before the worker thread reads username and
		/// password from it.
		/// </summary>
		public RegisterEntity infoEntity;
		bool isRemenber;

		SubimtHandleFunc mHandleFunc;
		public enum RegisterType {
			OBDRegister,//通过obd进行注册
			CodeRegister//通过代码进行注册
		}

		public RegisterType registerType = RegisterType.OBDRegister;

		CancellHandleFunc cHandleFunc;
		/// <summary>
		/// Empty means no agent is chosen; CB_agent_SelectionChanged sets it, and it is copied into
		/// infoEntity.agentId on submit.
		/// </summary>
		string agentCode = "";
		public string devLangType = "";
		/// <summary>
		/// Holds one raw comma-separated line per entry from getCountryAere;
		/// CB_areaCode_SelectionChanged looks up the selected index here.
		/// </summary>
		private List<string> areaCodelist = new List<string>();//区号列表

		/// <summary>
		/// The default has no '+', but a selection stores it with one, such as "+44"; button_Click
		/// strips '+' either way.
		/// </summary>
		string myAreaCode = "86";

		/// <summary>
		/// When false, the success message box is skipped and the window only invokes the callback
		/// and closes.
		/// </summary>
		public bool isShowDialog = true;

		LangString langString;


		public LoginView() {
			loginType = 0;
			getCodeUrl = Res.URL.URLGetCode;
			this.loginUrl = Res.URL.URLLogin;
			phone = "";
			this.nm = null;
			infoEntity = new RegisterEntity();
			isRemenber = false;
			this.mHandleFunc = null;
			registerType = RegisterType.OBDRegister;
			this.cHandleFunc = null;
			agentCode = "";
			devLangType = "";
			areaCodelist = new List<string>();
			this.myAreaCode = "86";
			isShowDialog = true;
			langString = new LangString();
			this.langString = this.langString.Init();
			InitializeComponent();
		}

		private void BTN_Close_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

		//传递处理函数//同时提供obd的处理，以及手机端的处理
		public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc) {
			// Both callbacks may be null; every call site uses ?.Invoke.
			this.mHandleFunc = dataHandle;
			this.cHandleFunc = canCellFunc;
		}

		private void button_Click(object sender, RoutedEventArgs e) {

			// A phone needs at least 7 digits (for example, "1380013" passes and "138001" fails),
			// and an email needs at least 5 characters; both failures show phoneError.
			if(loginType == 0) {
				if(TB_phone.Text.Length <= 6) {
					this.LB_error.Content = langString.phoneError;
					button.IsEnabled = true;
					return;
				}
			}
			else {
				if(TB_EMAIL.Text.Length < 5) {
					this.LB_error.Content = langString.phoneError;
					button.IsEnabled = true;
					return;
				}
			}

			// Passwords shorter than 6 characters are rejected before any request is made.
			if(passwordBox.Password.Length <= 5) {
				this.LB_error.Content = langString.pwdNolong;
				button.IsEnabled = true;
				return;
			}
			infoEntity.agentId = this.agentCode;
			this.phone = TB_phone.Text;

			// For example, area "+44" and phone "7700900123" give "447700900123" after '+' is
			// removed; with the untouched default this becomes "86" followed by the phone number.
			string phoneEmail = TB_area.Text + TB_phone.Text;
			//处理方式
			if(loginType == 0) {
				this.infoEntity.phonenum = phoneEmail.Replace("+", "");//去掉+号
			}
			else {
				this.infoEntity.phonenum = TB_EMAIL.Text;
			}

			this.infoEntity.username = infoEntity.phonenum;
			this.infoEntity.password = passwordBox.Password;
			this.LB_error.Content = this.langString.requestServer;
			// The button is disabled for the whole request, and each failure branch in
			// LoginZALDANO turns it back on.
			button.IsEnabled = false;
			// The checkbox is read here because the worker thread cannot touch WPF controls.
			this.isRemenber = (bool)checkBox.IsChecked;
			// The network call runs off the UI thread, so LoginZALDANO marshals every UI change
			// through Dispatcher.Invoke.
			new Thread(new ThreadStart(LoginZALDANO)).Start();
		}

		void uploadFeedback() {

		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			try {
				nm = new ZALDANONetWorkManager();
				LB_title.Content = langString.loginZALDANO;
				LB_phone.Content = langString.phoneNume;
				LB_PWD.Content = langString.passwoed;
				button.Content = langString.btnLogin;
				checkBox.Content = langString.remenberPwd;

				// In zh_CN the phone/email toggles and the forgot-password link are shown; every
				// other language hides them and, below, is fixed to email mode.
				if(langString.getLangType().Equals("zh_CN")) {
					button_forget.Visibility = Visibility.Visible;
					this.RBTN_MOBLIE.Visibility = Visibility.Visible;
					RBTN_EMAIL.Visibility = Visibility.Visible;
				}
				else {
					RBTN_MOBLIE.Visibility = Visibility.Hidden;
					RBTN_EMAIL.Visibility = Visibility.Hidden;
					button_forget.Visibility = Visibility.Hidden;
				}
				button_forget.Content = langString.forgetPwd;
				button_register.Content = langString.btnRegister;

				LB_EMAIL.Content = langString.lbEmail;
				RBTN_EMAIL.Content = langString.lbEmail;
				RBTN_MOBLIE.Content = langString.phoneNume;

				if(langString.getLangType().Contains("zh_CN")) {
					isEmailView(false);
				}
				else {
					isEmailView(true);
				}
			}
			catch(Exception) {
			}

			//***获取区号列表***
			new Thread(new ThreadStart(loadAreaCode)).Start();
			//***获取区号列表***
			this.CB_areaCode.Text = myAreaCode;
			// The default code is shown right away because loadAreaCode fills the combo box later
			// on its own thread.
			this.TB_area.Text = myAreaCode;
		}

		/// <summary>
		/// Runs on a worker thread, so each combo item is added through the Dispatcher. A line with
		/// fewer than five fields throws and is left out of the combo box, but it has already been
		/// added to areaCodelist.
		/// </summary>
		private void loadAreaCode() {
			try {
				areaCodelist.Clear();
				string areaData = DataTypeClass.getCountryAere();
				string[] areas = areaData.Split(new string[] { "\n" }, StringSplitOptions.None);
				foreach(string area in areas) {
					areaCodelist.Add(area);
					try {
						string[] currentArea = area.Split(',');//${id},${国家英文}，${国家简写},${国家中文}，${拨号区号}
						// The display text is English name/abbreviation/dial code, taken from
						// fields 1, 2 and 4.
						string showStr = currentArea[1] + "/" + currentArea[2] + "/" + currentArea[4];
						this.Dispatcher.Invoke((Action)(() => {
							this.CB_areaCode.Items.Add(showStr);
						}));
					}
					catch(Exception) {
					}
				}
			}
			catch(Exception) {
			}
		}

		public void refreshUI() {
			langString = langString.Init();
		}

		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
		}

		private void Window_Closed(object sender, EventArgs e) {
			cHandleFunc?.Invoke();
		}

		private void CB_agent_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			try {
				ComboBox cb = (ComboBox)sender;
				int index = cb.SelectedIndex;
				// Item 0 stands for no agent, and item n maps to agents[n - 1]; an index out of
				// range is caught and leaves agentCode unchanged.
				if(index < 1) {
					agentCode = "";
				}
				else {
					this.agentCode = this.langString.agents[index - 1].agentCode;
				}
			}
			catch(Exception) {
			}
		}

		private void BT_GETCODE_Click(object sender, RoutedEventArgs e) {
		}

		private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e) {
			// Typed text that contains any non-digit is swallowed; for example, "7" passes and "a"
			// is blocked.
			Regex re = new Regex("[^0-9]+");
			e.Handled = re.IsMatch(e.Text);
		}

		private void CB_areaCode_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ComboBox cb = (ComboBox)sender;
			try {
				// Field 4 of the stored line is the dial code. An index of -1 or a short line
				// throws and is ignored, which keeps the previous code.
				myAreaCode = "+" + areaCodelist[cb.SelectedIndex].Split(',')[4];
				this.CB_areaCode.Text = myAreaCode;
				this.TB_area.Text = myAreaCode;
			}
			catch(Exception) {
			}
		}

		//密码的归宿
		void LoginZALDANO() {
			string username = infoEntity?.username;
			string pwd = infoEntity?.password;
			Dictionary<string, string> info = new Dictionary<string, string>();
			info.Add("jmdphone", username);
			// Only the upper-cased result of AESUtil.GetMd5Hash is sent, never the plain password.
			info.Add("jmdpass", AESUtil.GetMd5Hash(pwd).ToUpper());
			info.Add("jmdlangtype", langString.getLangType()+"");
			var loginResponse = "";
			// The response body comes back through the ref argument, and the returned status picks
			// the branch below.
			ZALDANONetWorkManager.UpdateStatus status = ZALDANONetWorkManager.httpPostForApp(loginUrl, ZALDANOJsonManager.SwitchToJSON(info), ref loginResponse);
			switch(status) {
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
					ZALDANOUserEntity mZALDANOUserEntity = new ZALDANOUserEntity();
					mZALDANOUserEntity = ZALDANOJsonManager.ParseJSON<ZALDANOUserEntity>(loginResponse, mZALDANOUserEntity);
					// A response that cannot be parsed is shown as a generic login error.
					if(mZALDANOUserEntity == null) {
						this.Dispatcher.Invoke((Action)(() => {
							LB_error.Content = this.langString.loginError;
							button.IsEnabled = true;
						}));
						return;
					}
					// Status 1 means the server handled the request; error_code then tells a real
					// login from a password or account error. Any other status shows
					// loginErrorReason followed by the code.
					if(mZALDANOUserEntity.status == 1) {
						if(mZALDANOUserEntity.error_code == ZALDANOErrorCode.USER_LOGIN_REAL) {
							// The credentials on the entity are encrypted before it is saved to
							// configuration and handed to the callback.
							mZALDANOUserEntity.username = AESUtil.AesEncrypt(username, "AES_KEY_PLACEHOLDER");
							mZALDANOUserEntity.password = AESUtil.AesEncrypt(pwd, "AES_KEY_PLACEHOLDER");
							//输入正确的密码
							if(this.isShowDialog)
								MessageDialogManager.Instance.ShowDialogSingle(langString.loginSussces);
							ZALDANOConfigurationManager.SetZALDANOUserEntity(mZALDANOUserEntity);
							if(mZALDANOUserEntity.contentData != null) {
								try {
									// Remember-me saves the uuid, token, encrypted credentials and
									// AutoLogin=true; otherwise all five settings are blanked and
									// AutoLogin is set to "false".
									if(isRemenber) {
										ZALDANOConfigurationManager.UpdateSettingString("UUID", mZALDANOUserEntity.contentData.uuid);
										ZALDANOConfigurationManager.UpdateSettingString("ZALDANO_Token", mZALDANOUserEntity.contentData.jmdtoken);

										ZALDANOConfigurationManager.UpdateSettingString("jmdphone", AESUtil.AesEncrypt(username, "AES_KEY_PLACEHOLDER"));
										ZALDANOConfigurationManager.UpdateSettingString("jmdpass", AESUtil.AesEncrypt(pwd, "AES_KEY_PLACEHOLDER"));
										ZALDANOConfigurationManager.UpdateSettingString("AutoLogin", "true");
									}
									else {
										ZALDANOConfigurationManager.UpdateSettingString("UUID", "");
										ZALDANOConfigurationManager.UpdateSettingString("ZALDANO_Token", "");

										ZALDANOConfigurationManager.UpdateSettingString("jmdphone", "");
										ZALDANOConfigurationManager.UpdateSettingString("jmdpass", "");
										ZALDANOConfigurationManager.UpdateSettingString("AutoLogin", "false");
									}
								}
								catch(Exception) {
								}

								switch(mZALDANOUserEntity.contentData.isRegistration) {
									case 0:
									try {

									}
									catch(Exception ex2) {
										ZALDANOLog.WriteLog(ex2);
									}

									break;
									case 2:
									break;
									case 1:
									break;
									case 3:
									try {

									}
									catch(Exception ex3) {
										ZALDANOLog.WriteLog(ex3);
									}
									break;
									case 4:
									break;
								}
							}
							// The callback and the Close call run on the UI thread, and closing
							// then fires Window_Closed and the cancel callback.
							this.Dispatcher.Invoke((Action)(() => {
								this.mHandleFunc?.Invoke(mZALDANOUserEntity);
								this.Close();
							}));
						}
						else if((int)mZALDANOUserEntity.error_code == 1212 || (int)mZALDANOUserEntity.error_code == 1200) {
							this.Dispatcher.Invoke((Action)(() => {
								LB_error.Content = this.langString.pwdError;
								button.IsEnabled = true;
							}));

						}
						else if(mZALDANOUserEntity.error_code == ZALDANOErrorCode.USER_REGISTER_NULL_USER) {
							this.Dispatcher.Invoke((Action)(() => {
								LB_error.Content = this.langString.accountError;
								button.IsEnabled = true;
							}));
						}
						else {
							this.Dispatcher.Invoke((Action)(() => {
								LB_error.Content = this.langString.loginError;
								button.IsEnabled = true;
							}));
						}
					}
					else {
						this.Dispatcher.Invoke((Action)(() => {
							LB_error.Content = this.langString.loginErrorReason + mZALDANOUserEntity.error_code;
							button.IsEnabled = true;
						}));
					}

					break;
				// All three transport failures share one network-error message.
				case ZALDANONetWorkManager.UpdateStatus.ERROR_SERVER:
				case ZALDANONetWorkManager.UpdateStatus.INTERNT_ERROR:
				case ZALDANONetWorkManager.UpdateStatus.ERROR_REQUEST:
				this.Dispatcher.Invoke((Action)(() => {
					LB_error.Content = this.langString.msgNetError;
					button.IsEnabled = true;
				}));
				break;
			}
		}

		private void button_forget_Click(object sender, RoutedEventArgs e) {
			// The forgot-password window is modal, so this window closes only after that one
			// returns.
			OpenGorgetPasswordWindow();
			Close();
		}

		/// <summary>
		/// 打开注册窗口
		/// </summary>
		void OpenRegisterWindow() {
			// Both branches open the same registration window; they differ only in the variable
			// name.
			if(langString.getLangType().Contains("zh_CN")) {
				HandyIIRegisterEn registerView = new HandyIIRegisterEn();
				registerView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				// Setting the HWND owner lets CenterOwner center the dialog on this window; with
				// no presentation source yet, no owner is set.
				HwndSource hs = PresentationSource.FromDependencyObject(this) as HwndSource;
				if(hs != null) {
					WindowInteropHelper winHelper = new WindowInteropHelper(registerView);
					winHelper.Owner = hs.Handle;
				}
				registerView.ShowDialog();
			}
			else {
				HandyIIRegisterEn registerViewEn = new HandyIIRegisterEn();
				registerViewEn.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				HwndSource hs = PresentationSource.FromDependencyObject(this) as HwndSource;
				if(hs != null) {
					WindowInteropHelper winHelper = new WindowInteropHelper(registerViewEn);
					winHelper.Owner = hs.Handle;
				}
				registerViewEn.ShowDialog();
			}
		}


		void OpenGorgetPasswordWindow() {
			// Any failure while creating or showing the dialog is swallowed, and the caller still
			// closes this window.
			try {
				FortetPasswordEn forgetView = new FortetPasswordEn();
				forgetView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				HwndSource hs = PresentationSource.FromDependencyObject(this) as HwndSource;
				if(hs != null) {
					WindowInteropHelper winHelper = new WindowInteropHelper(forgetView);
					winHelper.Owner = hs.Handle;
				}
				forgetView.ShowDialog();
			}
			catch(Exception) {
			}
		}

		private void button_register_Click(object sender, RoutedEventArgs e) {
			OpenRegisterWindow();
			Close();
		}

		/// <summary>
		/// Setting IsChecked raises the matching Checked handler, which calls back here with the
		/// same value. That second call does not loop, because the button is already checked and so
		/// raises no further event.
		/// </summary>
		void isEmailView(bool showEmail) {
			if(showEmail) {
				loginType = 1;
				GD_EMAIL.Visibility = Visibility.Visible;
				GD_MOBILE.Visibility = Visibility.Hidden;
				RBTN_EMAIL.IsChecked = true;
			}
			else {
				loginType = 0;
				GD_EMAIL.Visibility = Visibility.Hidden;
				GD_MOBILE.Visibility = Visibility.Visible;
				RBTN_MOBLIE.IsChecked = true;
			}

		}

		private void RBTN_MOBLIE_Checked(object sender, RoutedEventArgs e) {
			isEmailView(false);
		}

		private void RBTN_EMAIL_Checked(object sender, RoutedEventArgs e) {
			isEmailView(true);
		}

	}
}
