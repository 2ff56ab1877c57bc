using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// SCM会員ログイン
	/// </summary>
	public class RocScmRegularLogin : IMsgPack, IRocScmLogin
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// プレイヤー作成フラグ
		/// </summary>
		public int IsCreatePlayer { get; protected set; }

		/// <summary>
		/// チュートリアル未完了フラグ
		/// </summary>
		public int TutorialCount { get; protected set; }

		/// <summary>
		/// 特典取得対象フラグ
		/// </summary>
		public int IsInterim { get; protected set; }

		/// <summary>
		/// サーバー時間
		/// </summary>
		public ulong ServerTime { get; protected set; }

		/// <summary>
		/// 年齢認証必要フラグ
		/// </summary>
		public int IsJustAge { get; protected set; }

		/// <summary>
		/// 累計YC
		/// </summary>
		public int TotalYc { get; protected set; }

		/// <summary>
		/// 購入制限状態
		/// </summary>
		public int PurchaseLimit { get; protected set; }

		// -------------------------------------------------------------------------
		// implements IMsgPackable
		
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			// Positions differ from RocScmDummyLogin, so the two replies cannot share a parser.
			ClassCode = Convert.ToInt32(obj[0]);
			IsCreatePlayer = Convert.ToInt32(obj[1]);
			TutorialCount = Convert.ToInt32(obj[2]);
			IsInterim = Convert.ToInt32(obj[3]);
			// Read as unsigned 64-bit; a negative value throws OverflowException.
			ServerTime = Convert.ToUInt64(obj[4]);
			IsJustAge = Convert.ToInt32(obj[5]);
			TotalYc = Convert.ToInt32(obj[6]);
			PurchaseLimit = Convert.ToInt32(obj[7]);
		}
	}

	/// <summary>
	/// SCM仮登録ログイン
	/// </summary>
	public class RocScmDummyLogin : IMsgPack, IRocScmLogin
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// パスワード
		/// </summary>
		public string Password { get; protected set; }

		/// <summary>
		/// プレイヤー作成フラグ
		/// </summary>
		public int IsCreatePlayer { get; protected set; }

		/// <summary>
		/// チュートリアル未完了フラグ
		/// </summary>
		public int TutorialCount { get; protected set; }

		/// <summary>
		/// 特典取得対象フラグ
		/// </summary>
		public int IsInterim { get; protected set; }

		/// <summary>
		/// サーバー時間
		/// </summary>
		public ulong ServerTime { get; protected set; }

		// -------------------------------------------------------------------------
		// implements IMsgPackable
		
		public void Parse(object[] obj) {	
			if (obj == null) {
				throw new ArgumentNullException();
			}
			ClassCode = Convert.ToInt32(obj[0]);
			// The password sits at position 1, which moves every later field one place right of
			// RocScmRegularLogin. Missing or non-byte input makes GetString throw.
			Password = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			IsCreatePlayer = Convert.ToInt32(obj[2]);
			TutorialCount = Convert.ToInt32(obj[3]);
			IsInterim = Convert.ToInt32(obj[4]);
			ServerTime = Convert.ToUInt64(obj[5]);
		}
	}
}
