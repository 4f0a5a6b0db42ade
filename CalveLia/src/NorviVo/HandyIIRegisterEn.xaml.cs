/*
 * A registration window that collects either a phone number or an email account, plus a name,
 * password, verification code, Skype name and contact email, then sends them to a server.
 * BTN_GET_CODE_Click checks the account and stores it in infoEntity. It then starts GetCode on a
 * worker thread, and button_Click validates every field, fills infoEntity and starts Register on
 * another thread. Both workers read infoEntity and write results to the UI through
 * Dispatcher.Invoke. loginType, set only by isEmailView, decides whether the phone or the email
 * field is the account. After a successful registration the submit callback runs and the window
 * closes, so Window_Closed then also runs the cancel callback.
 */
using DataType;
using DraleRix;
using ZALDANONetWork;
using BranoVik;
using PriraVik;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace NorviVo
{
	/// <summary>  
	/// HandyIIRegisterEn.xaml 的交互逻辑
	/// </summary>
	public partial class HandyIIRegisterEn : Window
	{
		/// <summary>
		/// 0 selects the phone account and 1 the email account; both click handlers branch on it to
		/// pick which field is validated and sent.
		/// </summary>
		private int loginType = 0;
		private string getCodeUrl = ResourceHelpers.StringTable.Get(120);
		private string RegisterUrl = ResourceHelpers.StringTable.Get(3654);
		private ZALDANONetWorkManager nm = null;



		/// <summary>
		/// Filled on the UI thread by the click handlers and read by the worker threads only inside
		/// Dispatcher.Invoke; it is also the window's DataContext.
		/// </summary>
		public RegisterEntity infoEntity = new RegisterEntity();
		/// <summary>
		/// Called from Register on the worker thread after a successful registration, with the
		/// entity parsed from the server reply rather than infoEntity.
		/// </summary>
		SubimtHandleFunc mHandleFunc = null;
		public RegisterType registerType = RegisterType.OBDRegister;


		/// <summary>
		/// Invoked by Window_Closed on every close, including the close that follows a successful
		/// registration.
		/// </summary>
		CancellHandleFunc cHandleFunc = null;
		public delegate void SubimtHandleFunc(RegisterEntity entity);

		public delegate void CancellHandleFunc();

		public enum RegisterType
		{
			OBDRegister = 0,
			CodeRegister = 1,
		}

		/// <summary>
		/// Empty when no agent is chosen; copied into infoEntity.agentId on submit.
		/// </summary>
		string agentCode = "";

		private LangString langString = new LangString();

		public HandyIIRegisterEn()
		{
			langString = langString.Init();
			InitializeComponent();

		}





		public String devLangType = "";

		private void BTN_Close_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Either delegate may be null; both are null-checked before they are called.
		/// </summary>
		public void setHandleFunc(SubimtHandleFunc dataHandle, CancellHandleFunc canCellFunc)
		{
			mHandleFunc = dataHandle;
			cHandleFunc = canCellFunc;
		}


		/// <summary>
		/// Checks run in a fixed order: account, name, password length, password match, contact
		/// email, then Skype length. The first failure writes its message and returns. The submit
		/// button is disabled only once every check passes, and Register re-enables it on each
		/// failure path.
		/// </summary>
		private void button_Click(object sender, RoutedEventArgs e)
		{
			if (loginType == 0)
			{
				// The phone number needs at least 7 characters, so "123456" is rejected here.
				if (TB_phone.Text.Length <= 6)
				{
					LB_error.Content = langString.phoneError;
					button.IsEnabled = true;
					return;
				}
			}
			else
			{
				string error = "";
				bool valid = RegisterEntity.UserAccountV(TB_EMAIL.Text, out error);
				LB_error.Content = error;
				button.IsEnabled = true;
				if (!valid)
					return;
			}

			if (TB_name.Text.Length <= 0)
			{
				LB_error.Content = langString.naneError;
				button.IsEnabled = true;
				return;
			}

			if (passwordBox.Password.Length <= 5)
			{
				LB_error.Content = langString.pwdNolong;
				button.IsEnabled = true;
				return;
			}

			if (!passwordBox1.Password.Equals(passwordBox.Password))
			{
				LB_error.Content = langString.pwdDisagree;
				button.IsEnabled = true;
				return;
			}

			infoEntity.nickName = TB_name.Text;


			infoEntity.agentId = agentCode;
			// The string-table entry removed here is the same prefix that
			// CB_areaCode_SelectionChanged puts before the area code, so the server receives only
			// digits, such as area "86" followed by the number.
			string phone = TB_area.Text + TB_phone.Text;
			if (loginType == 0)
			{

				infoEntity.phonenum = phone.Replace(ResourceHelpers.StringTable.Get(366), "");


			}
			else
			{
				infoEntity.phonenum = TB_EMAIL.Text;

			}


			// An exception from EmailV is swallowed and the submission carries on to the Skype
			// check.
			try
			{
				string error = "";
				bool valid = RegisterEntity.EmailV(TB_contactEmail.Text, out error);
				LB_error.Content = error;
				button.IsEnabled = true;
				if (!valid)
					return;
			}
			catch
			{
			}
			if (TB_skype.Text.Length <= 4)
			{
				LB_error.Content = ResourceHelpers.StringTable.Get(4830);
				BTN_GET_CODE.IsEnabled = true;
				return;
			}
			infoEntity.skype = TB_skype.Text == null ? "" : TB_skype.Text;
			infoEntity.email = TB_contactEmail.Text == null ? "" : TB_contactEmail.Text;
			// The account is sent as both the phone number and the user name.
			infoEntity.username = infoEntity.phonenum;
			infoEntity.password = passwordBox.Password;
			infoEntity.ucontext = TB_CODE.Text;
			LB_error.Content = langString.requestServer;
			button.IsEnabled = false;
			// Register runs on its own thread so the window keeps responding; the button stays
			// disabled until Register re-enables it or closes the window.
			new System.Threading.Thread(Register).Start();
		}


		private void uploadFeedback()
		{
		}



		/// <summary>
		/// Labels come from langString. A language type that contains string entry 582 starts in
		/// phone mode; any other starts in email mode. An exception while setting labels is
		/// swallowed, but area-code loading and data binding still happen.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				nm = new ZALDANONetWorkManager();
				LB_title.Content = langString.registerZALDANO;
				LB_phone.Content = langString.phoneNume;
				LB_name.Content = langString.realName;
				LB_PWD.Content = langString.passwoed;
				LB_CODE.Content = langString.messageCode;
				BTN_GET_CODE.Content = langString.getCode;
				button.Content = langString.sumbitData;

				RBTN_EMAIL.Content = langString.lbEmail;
				RBTN_MOBLIE.Content = langString.phoneNume;


				if (langString.getLangType().Contains(ResourceHelpers.StringTable.Get(582)))
				{
					isEmailView(false);
				}
				else
				{
					isEmailView(true);
				}
			}
			catch (Exception)
			{
			}

			// Loading runs in the background, so the combo box first shows the default myAreaCode
			// before its list is filled.
			new System.Threading.Thread(loadAreaCode).Start();
			CB_areaCode.Text = myAreaCode;
			TB_area.Text = myAreaCode;

			this.DataContext = infoEntity;



		}


		/// <summary>
		/// Raw area records, appended in the same order as the combo box items so
		/// CB_areaCode_SelectionChanged can index them by SelectedIndex.
		/// </summary>
		List<String> areaCodelist = new List<string>();
		String myAreaCode = ResourceHelpers.StringTable.Get(186);

		/// <summary>
		/// Splits the country data into records on string entry 320. Each record is
		/// comma-separated, and fields 1, 2 and 4 make up the displayed item. Items are added one
		/// by one through Dispatcher.Invoke because this runs on a worker thread. A failing record
		/// is skipped so the remaining records still load.
		/// </summary>
		private void loadAreaCode()
		{
			try
			{
				areaCodelist.Clear();
				String areaData = DataTypeClass.getCountryAere();
				string[] areas = areaData.Split(new string[] { ResourceHelpers.StringTable.Get(320) }, StringSplitOptions.None);

				foreach (string item in areas)
				{
					areaCodelist.Add(item);
					try
					{
						this.Dispatcher.Invoke(new Action(delegate
						{
							string[] areaFields = item.Split(',');
							CB_areaCode.Items.Add(areaFields[1] + ResourceHelpers.StringTable.Get(328) + areaFields[2] + ResourceHelpers.StringTable.Get(334) + areaFields[4]);
						}));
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

		/// <summary>
		/// Only swaps in fresh strings; labels set in Window_Loaded keep their text, while messages
		/// written afterwards use the new strings.
		/// </summary>
		public void refreshUI()
		{
			this.langString = langString.Init();

		}




		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			if (cHandleFunc != null)
			{
				cHandleFunc();
			}
		}






		/// <summary>
		/// Index 0 means no agent; index n maps to agents[n-1], so SelectedIndex 2 picks agents[1].
		/// An out-of-range index is swallowed and the previous agentCode is kept.
		/// </summary>
		private void CB_agent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{


				System.Windows.Controls.ComboBox comboBox = (System.Windows.Controls.ComboBox)sender;

				if (comboBox.SelectedIndex <= 0)
				{
					agentCode = "";
					return;
				}
				agentCode = this.langString.agents[comboBox.SelectedIndex - 1].agentCode;

			}
			catch (Exception)
			{
			}

		}

		private void BT_GETCODE_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Input text that matches the pattern is blocked, because setting Handled stops the
		/// keystroke from reaching the box.
		/// </summary>
		private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex(ResourceHelpers.StringTable.Get(344));
			e.Handled = regex.IsMatch(e.Text);
		}

		/// <summary>
		/// The area code becomes string entry 366 followed by field 4 of the selected record, and
		/// it is shown in both the combo box and TB_area.
		/// </summary>
		private void CB_areaCode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox comboBox = (System.Windows.Controls.ComboBox)sender;
			try
			{
				myAreaCode = ResourceHelpers.StringTable.Get(366) + areaCodelist[comboBox.SelectedIndex].Split(',')[4];
				CB_areaCode.Text = myAreaCode;
				TB_area.Text = myAreaCode;
			}
			catch (Exception)
			{
			}


		}

		/// <summary>
		/// Invoke is synchronous, so the dictionary is complete and infoEntity was read on the UI
		/// thread before the post starts. A sent code or an existing account leaves the get-code
		/// button disabled; code 1113 and every other reply re-enable it.
		/// </summary>
		private void GetCode()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			this.Dispatcher.Invoke(new Action(delegate
			{

				dic.Add(ResourceHelpers.StringTable.Get(7262), infoEntity.phonenum);



				LB_error.Content = langString.sendingCode;
			}));



			string resultMsg = "";

			// Any status other than SUCCESS shows the generic error and re-enables the button.
			ZALDANONetWorkManager.UpdateStatus status = ZALDANONetWorkManager.httpPostForApp(getCodeUrl, DataType.ZALDANOJsonManager.SwitchToJSON(dic), ref resultMsg);
			switch (status)
			{
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
					RegisterEntity registerEntity = new RegisterEntity();
					registerEntity = ZALDANOJsonManager.ParseJSON<RegisterEntity>(resultMsg, registerEntity);

					if (registerEntity.error_code == ZALDANOErrorCode.USER_GETCODE_SUCCESS)
					{
						this.Dispatcher.Invoke(new Action(delegate
						{
							LB_error.Content = langString.hasSendCode;
							BTN_GET_CODE.IsEnabled = false;
						}));

					}
					else if (registerEntity.error_code == ZALDANOErrorCode.USER_GETCODE_EXIST)
					{
						this.Dispatcher.Invoke(new Action(delegate
						{
							LB_error.Content = langString.havePhone;
							BTN_GET_CODE.IsEnabled = false;
						}));
					}
					else if ((int)registerEntity.error_code == 1113)
					{
						this.Dispatcher.Invoke(new Action(delegate
						{
							LB_error.Content = langString?.intervalCode;
							BTN_GET_CODE.IsEnabled = true;
						}));
					}
					else
					{
						this.Dispatcher.Invoke(new Action(delegate
						{
							LB_error.Content = langString.hasError;
							BTN_GET_CODE.IsEnabled = true;
						}));
					}

					break;
				default:
					this.Dispatcher.Invoke(new Action(delegate
					{
						LB_error.Content = langString.hasError;
						BTN_GET_CODE.IsEnabled = true;
					}));
					break;
			}




		}

		/// <summary>
		/// The request carries the account, the upper-case MD5 hex of the plain password, the name,
		/// the code, Skype, the contact email and a fixed pair of string entries.
		/// </summary>
		private void Register()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			this.Dispatcher.Invoke(new Action(delegate
			{
				dic.Add(ResourceHelpers.StringTable.Get(5750), infoEntity.phonenum);
				dic.Add(ResourceHelpers.StringTable.Get(5770), ZALDANONetWork.AESUtil.GetMd5Hash(infoEntity.password).ToUpper());
				dic.Add(ResourceHelpers.StringTable.Get(7338), infoEntity.nickName);
				dic.Add(ResourceHelpers.StringTable.Get(7358), infoEntity.ucontext);
				dic.Add(ResourceHelpers.StringTable.Get(7378), infoEntity.skype);
				dic.Add(ResourceHelpers.StringTable.Get(6300), infoEntity.email);
				dic.Add(ResourceHelpers.StringTable.Get(4736), ResourceHelpers.StringTable.Get(5916));
			}));


			string resultMsg = "";
			ZALDANONetWorkManager.UpdateStatus status = ZALDANONetWorkManager.httpPostForApp(RegisterUrl, DataType.ZALDANOJsonManager.SwitchToJSON(dic), ref resultMsg);
			switch (status)
			{
				case ZALDANONetWorkManager.UpdateStatus.SUCCESS:
					RegisterEntity register = new RegisterEntity();
					register = ZALDANOJsonManager.ParseJSON<RegisterEntity>(resultMsg, register);
					// Only status 1 is treated as a readable reply; any other status shows the
					// registration error with the numeric error_code.
					if (register.status == 1)
					{
						if (register.error_code == ZALDANOErrorCode.USER_REGISTER_SUCCESS)
						{
							BranoVik.MessageDialogManager.Instance.ShowDialogSingle(langString.registerSuccese);
							if (mHandleFunc != null)
								mHandleFunc(register);

							// The login uses the plain password, and any exception from it is
							// swallowed so the window still closes.
							try
							{
								ZALDANONetWorkManager.ReLoginZALDANO(infoEntity.phonenum == null ? "" : infoEntity.phonenum,
									infoEntity.password == null ? "" : infoEntity.password);
							}
							catch
							{
							}

							Thread.Sleep(300);
							// Close must run on the UI thread; it raises Window_Closed, which
							// invokes the cancel callback.
							this.Dispatcher.Invoke(new Action(delegate
							{
								this.Close();

							}));
						}
						else if (register.error_code == ZALDANOErrorCode.USER_REGISTER_EXIST)
						{
							this.Dispatcher.Invoke(new Action(delegate
							{

								LB_error.Content = langString.havePhone + ResourceHelpers.StringTable.Get(5484);
								button.IsEnabled = true;
							}));
						}
						else if (register.error_code == ZALDANOErrorCode.USER_REGISTER_CODE_ERROR)
						{
							this.Dispatcher.Invoke(new Action(delegate
							{

								LB_error.Content = langString.codeError;
								button.IsEnabled = true;
								BTN_GET_CODE.IsEnabled = true;
							}));
						}
						else if ((int)register.error_code == 1219)
						{
							this.Dispatcher.Invoke(new Action(delegate
							{

								LB_error.Content = ResourceHelpers.StringTable.Get(5546);
								button.IsEnabled = true;
							}));
						}
						else if ((int)register.error_code == 1220)
						{
							// Code 1220 shows the same message as USER_REGISTER_EXIST.
							this.Dispatcher.Invoke(new Action(delegate
							{

								LB_error.Content = langString.havePhone + ResourceHelpers.StringTable.Get(5484);
								button.IsEnabled = true;
							}));
						}
						else
						{
							this.Dispatcher.Invoke(new Action(delegate
							{

								// Any other code is shown as the registration error with the
								// number between two string entries.
								LB_error.Content = langString.regiisterError + ResourceHelpers.StringTable.Get(7392) + register.error_code + ResourceHelpers.StringTable.Get(7256);
								button.IsEnabled = true;
							}));
						}
					}
					else
					{
						this.Dispatcher.Invoke(new Action(delegate
						{

							LB_error.Content = langString.regiisterError + ResourceHelpers.StringTable.Get(7392) + register.error_code + ResourceHelpers.StringTable.Get(7256);
							button.IsEnabled = true;
						}));
					}

					break;
				default:
					this.Dispatcher.Invoke(new Action(delegate
					{

						LB_error.Content = langString.msgNetError;
						button.IsEnabled = true;
					}));
					break;
			}



		}




		/// <summary>
		/// A phone number needs only 6 characters here, while button_Click requires 7, so "123456"
		/// can get a code but cannot submit. An email must be longer than 5 characters, start with
		/// a character matching pattern 5034, not contain entry 328, and match pattern 5220.
		/// </summary>
		private void BTN_GET_CODE_Click(object sender, RoutedEventArgs e)
		{
			if (loginType == 0)
			{
				if (TB_phone.Text == null || TB_phone.Text.Length <= 5 || TB_phone.Text.Equals(""))
				{
					LB_error.Content = langString.phoneError;
					BTN_GET_CODE.IsEnabled = true;
					return;
				}
			}
			else
			{
				if (TB_EMAIL.Text == null || TB_EMAIL.Text.Length <= 5)
				{
					LB_error.Content = ResourceHelpers.StringTable.Get(4928);
					BTN_GET_CODE.IsEnabled = true;
					return;
				}
				if (!Regex.IsMatch(TB_EMAIL.Text.Substring(0, 1), ResourceHelpers.StringTable.Get(5034)))
				{
					LB_error.Content = ResourceHelpers.StringTable.Get(5060);
					BTN_GET_CODE.IsEnabled = true;
					return;
				}
				if (TB_EMAIL.Text.Contains(ResourceHelpers.StringTable.Get(328)))
				{
					LB_error.Content = ResourceHelpers.StringTable.Get(5148);
					return;
				}
				if (!Regex.IsMatch(TB_EMAIL.Text, ResourceHelpers.StringTable.Get(5220)))
				{
					LB_error.Content = ResourceHelpers.StringTable.Get(5252);
					BTN_GET_CODE.IsEnabled = true;
					return;
				}
			}

			// Disabled before the worker starts; GetCode re-enables it only on the retry outcomes.
			BTN_GET_CODE.IsEnabled = false;
			string phone = TB_area.Text + TB_phone.Text;
			if (loginType == 0)
			{
				infoEntity.phonenum = phone.Replace(ResourceHelpers.StringTable.Get(366), "");
			}
			else
			{
				infoEntity.phonenum = TB_EMAIL.Text;

			}
			new System.Threading.Thread(GetCode).Start();
		}

		/// <summary>
		/// Setting IsChecked raises the radio button's Checked handler, which calls back here with
		/// the same value. In that second call IsChecked is already true, so no further event fires
		/// and the calls stop.
		/// </summary>
		private void isEmailView(bool showEmail)
		{
			if (showEmail)
			{
				loginType = 1;
				GD_EMAIL.Visibility = Visibility.Visible;
				GD_MOBILE.Visibility = Visibility.Hidden;
				RBTN_EMAIL.IsChecked = true;
			}
			else
			{
				loginType = 0;
				GD_EMAIL.Visibility = Visibility.Hidden;
				GD_MOBILE.Visibility = Visibility.Visible;
				RBTN_MOBLIE.IsChecked = true;
			}
		}

		private void RBTN_EMAIL_Checked(object sender, RoutedEventArgs e)
		{
			isEmailView(true);
		}

		private void RBTN_MOBLIE_Checked(object sender, RoutedEventArgs e)
		{
			isEmailView(false);
		}
	}
}
