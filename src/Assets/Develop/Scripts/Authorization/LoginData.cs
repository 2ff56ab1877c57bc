/*
 * Holds the login account ID and password, a second "change" pair and an account state, all kept
 * in the device key chain rather than in the MessagePack payload. Create builds an instance and
 * fills it from the key chain, generating a UUID and using a fixed first password when nothing is
 * stored. The UpdateFrom overloads apply server login, registration and change responses and move
 * the state through ChangeState, unless the server answered with a dummy response. Pack writes
 * everything back to the key chain and Unpack reloads it.
 */
using System;

namespace PELDETRO
{
	public class LoginData : IMsgPackSerializable
	{
		private const string FIRST_PASSWARD = "FirstPass";

		private LoginData() 
		{
			// Placeholder values only; ReadFromKeyChain overwrites every one of them before Create
			// returns.
			ChangePassword = ChangeAccountID = Password = AccountID = string.Empty;
		}

		// アカウントID
		public string AccountID { get; private set; }

		// パスワード
		public string Password { get; private set; }

		// アカウントID
		public string EncryptedAccountID { get { return ToEncryptStr(AccountID); } }

		// パスワード
		public string EncryptedPassword { get { return ToEncryptStr(Password); } }

		// 暗号化文字列を取得
		public static string ToEncryptStr(string str)
		{
			return str;
		}

		// 変更アカウントID
		public string ChangeAccountID { get; private set; }

		// 変更パスワード
		public string ChangePassword { get; private set; }

		// アカウントのステート
		public State NowState { get; private set; }

		// ダミーか？
		public bool IsDummy { get { return NowState < State.Registered; } }

		// 状態
		public enum State
		{
			New,	// 新規
			Dummy,	// ダミーアカウント
			NowRegistering,	// 登録中

			/// <summary>
			/// ChangeState and IsDummy compare the integer values, so members before Registered
			/// count as unregistered; reordering or inserting members changes both checks and the
			/// numbers stored in the key chain.
			/// </summary>
			Registered,		// 本登録済み
			ChangingMailAddres,	// メールアドレス変更中
			ChangingPassword,	// パスワード変更中
		}

		/// <summary>
		/// The constructor is private, so instances come from here, already filled from the key
		/// chain.
		/// </summary>
		public static LoginData Create()
		{
			AppLogger.Write("[LoginData] Create");
			LoginData ld = new LoginData();
			ld.ReadFromKeyChain();

			return ld;
		}

		/// <summary>
		/// Before registration the state can only move forward: a lower request is ignored while
		/// the current state is below Registered. E.g. NowRegistering (2) asked for Dummy (1) stays
		/// NowRegistering, while Registered (3) asked for Dummy (1) is accepted.
		/// </summary>
		private void ChangeState(State state)
		{
			var current = (int)NowState;
			if(current < (int)State.Registered && current > (int)state)
			{
				return;
			}
			NowState = state;
		}

		/// <summary>
		/// Both the master pair and the change pair take the entered credentials, and Registered is
		/// accepted from any state.
		/// </summary>
		public void UpdateFromLoginDialog( string accID, string password )
		{
			AppLogger.Write("[LoginData] UpdateFromLoginDialog : Account = " + accID + ", Pass = ****");
			AccountID = accID;
			Password = password;
			
			ChangeAccountID = accID;
			ChangePassword = password;
			
			ChangeState(State.Registered);
		}

		public void UpdateFrom(Net.RocScmDummyLogin ro)
		{
			if(YTSNetManager.SharedInstance.IsServerDummyResponse)
			{
				// サーバー側が何らかの理由でダミーでログインする事があります
				return;
			}

			// Only an interim account changes anything; an empty server password keeps the current
			// one, and Dummy is ignored by ChangeState once registration has started.
			if(ro.IsInterim > 0)
			{
				if(!string.IsNullOrEmpty(ro.Password))
				{
					Password = ro.Password;
					ChangePassword = Password;
				}

				ChangeState(State.Dummy);
			}
		}

		public void UpdateFromCreatePlayer()
		{
			// ユーザ名変更等、特に処理なし
		}

		public void UpdateFrom(Net.RocScmRegistrationInfo ro)
		{
			if(YTSNetManager.SharedInstance.IsServerDummyResponse)
			{
				// サーバー側が何らかの理由でダミーでログインする事があります
				return;
			}

			// An ID that is not a mail address, such as the generated UUID, is saved into the
			// change pair before the server's credentials replace the master pair; a mail-address
			// ID leaves the change pair as it was.
			if(!System.Text.RegularExpressions.Regex.IsMatch(AccountID, ClientDefine.MAIL_ADRESS_REGEX_STR))
			{
				ChangeAccountID = AccountID;
				ChangePassword = Password;
			}
			AccountID = ro.AccId;
			Password = ro.AccPw;

			ChangeState(State.NowRegistering);
		}

		public void UpdateFrom(Net.RocScmRegularLogin ro)
		{
			if(YTSNetManager.SharedInstance.IsServerDummyResponse)
			{
				// サーバー側が何らかの理由でダミーでログインする事があります
				return;
			}

			// After a regular login the change pair is synced to the master pair.
			ChangeState(State.Registered);
			ChangeAccountID = AccountID;
			ChangePassword = Password;
		}


		public void UpdateFrom(Net.RocScmChangeMail ro)
		{
			if(YTSNetManager.SharedInstance.IsServerDummyResponse)
			{
				// サーバー側が何らかの理由でダミーでログインする事があります
				return;
			}

			if(AccountID == ChangeAccountID)
			{
				ChangeAccountID = AccountID;
			}
			// ChangeAccountID is not modified here; only the master ID takes the server's new
			// value.
			AccountID = ro.AccId;

			ChangeState(State.ChangingMailAddres);
		}

		public void UpdateFrom(Net.RocScmChangePassword ro)
		{

			if(YTSNetManager.SharedInstance.IsServerDummyResponse)
			{
				// サーバー側が何らかの理由でダミーでログインする事があります
				return;
			}

			if(Password == ChangePassword)
			{
				ChangePassword = Password;
			}
			// ChangePassword is not modified here; only the master password takes the server's
			// value.
			Password = ro.AccPw;

			ChangeState(State.ChangingPassword);
		}

		#region IMsgPackSerializable
		public object[] Pack()
		{
			// Credentials go to the key chain; the returned array carries a single null element.
			WriteToKeyChain();

			return new object[1];
		}

		public void Unpack(object[] list)
		{
			// list is not read; every value is reloaded from the key chain.
			ReadFromKeyChain();
		}
		#endregion

		private void WriteToKeyChain()
		{
			AppLogger.Write("[LoginData] WriteToKeyChain : State = " + this.NowState.ToString() + " : Master = " + this.AccountID + ", **** : Change = " + this.ChangeAccountID + ", ****" + "\n" + new System.Diagnostics.StackTrace().ToString() + "\n");
			bool[] result = new bool[4];
			// The state is stored as its integer text, and its success is not recorded in result,
			// which covers only the four credential entries.
			KeyChainBinding.SetItem(ClientDefine.KeyAccountState, ((int)NowState).ToString());
			result[0] = KeyChainBinding.SetItem(ClientDefine.KeyAccountID, AccountID);
			result[1] = KeyChainBinding.SetItem(ClientDefine.KeyPassword, Password);
			result[2] = KeyChainBinding.SetItem(ClientDefine.KeyChangeAccountID, ChangeAccountID);
			result[3] = KeyChainBinding.SetItem(ClientDefine.KeyChangePassword, ChangePassword);

			AppLogger.Write("[LoginData] WriteToKeyChain result : Master = " + result[0] + ", " + result[1] 
		    			+ " : Change = " + result[2] + ", " + result[3]);
		}

		private void ReadFromKeyChain()
		{
			AppLogger.Write("[LoginData] ReadFromKeyChain" + "\n" + new System.Diagnostics.StackTrace().ToString() + "\n");

			var state = KeyChainBinding.GetItem(ClientDefine.KeyAccountState);
			AppLogger.Write("\tread NowState = 「" + state + "」");

			// No stored state means the account starts as New; a non-numeric stored value makes
			// Convert.ToInt32 throw.
			if(string.IsNullOrEmpty(state))
			{
				NowState = State.New;
			}
			else
			{
				NowState = (State)Convert.ToInt32(state);
			}
			
			AccountID = KeyChainBinding.GetItem(ClientDefine.KeyAccountID);
			AppLogger.Write("\tread AccountID = 「" + AccountID + "」");
			// With no stored ID a new UUID is generated and the change ID follows it; otherwise an
			// empty stored change ID falls back to the master ID.
			if(string.IsNullOrEmpty(AccountID))
			{
				AccountID = CreateUUID();
				ChangeAccountID = AccountID;
				AppLogger.Write("\t\t CreateUUID() = " + AccountID);
			}
			else
			{
				var changeAccountID = KeyChainBinding.GetItem(ClientDefine.KeyChangeAccountID);
				ChangeAccountID = !string.IsNullOrEmpty(changeAccountID) ? changeAccountID : AccountID;
			}
			
			Password = KeyChainBinding.GetItem(ClientDefine.KeyPassword);
			AppLogger.Write("\tread Password = 「" + (string.IsNullOrEmpty(Password) ? string.Empty : "****") + "」");
			// Same fallback for the password: FIRST_PASSWARD when none is stored, and the master
			// password when no change password is stored.
			if(string.IsNullOrEmpty(Password))
			{
				Password = FIRST_PASSWARD;
				ChangePassword = Password;
			}
			else
			{
				var changePass = KeyChainBinding.GetItem(ClientDefine.KeyChangePassword);
				ChangePassword = !string.IsNullOrEmpty(changePass) ? changePass : Password;
			}

			AppLogger.Write("[LoginData] ReadFromKeyChain : State = " + this.NowState.ToString() + " : Master = " + this.AccountID + ", **** : Change = " + this.ChangeAccountID + ", ****");
		}

		private static string CreateUUID()
		{
			return MeldavelMC.Unity.MCSystem.GenerateUUID();
		}
	}

	public static class LoginDataExtension
	{
		/// <summary>
		/// Looks up the label by enum name, e.g. State.Dummy reads key LOGIN_STATE_Dummy.
		/// </summary>
		public static string ToDispStr(this LoginData.State s)
		{
			return Localization.instance["LOGIN_STATE_" + s];
		}
	}
}
