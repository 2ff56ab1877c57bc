/*
 * Holds client-wide constants: per-category folders under Unity's Application.persistentDataPath,
 * an encryption key for parameter files, keychain key names, a mail-address pattern, text colors
 * for valid and invalid input, and external-service settings. Each folder path is a getter that
 * concatenates strings on every read. Nothing here creates the folders. The mail pattern needs a
 * local part of letters, digits or `_.+-`, an `@`, and then at least two domain labels separated
 * by dots.
 */
using UnityEngine;

/// <summary>
/// クライアント共通の定義.
/// 端末内の保存先フォルダ(Application.persistentDataPath 以下)、色、正規表現、キーチェーンのキーなど.
/// </summary>
public static class ClientDefine
{
	#region 保存先フォルダ(末尾は必ず'/')

	/// <summary>端末内データのルート</summary>
	static string RootDirectoryPath
	{
		// Ends with '/', so every folder path built from it also ends with '/', and callers can
		// append a file name directly, e.g. SaveDataDirectoryPath + name.
		get { return Application.persistentDataPath + "/"; }
	}

	/// <summary>セーブデータ</summary>
	public static string SaveDataDirectoryPath { get { return RootDirectoryPath + "save/"; } }

	/// <summary>マスターデータ・バージョンファイル</summary>
	public static string ParameterDirectoryPath { get { return RootDirectoryPath + "param/"; } }

	/// <summary>ローカライズ文言</summary>
	public static string LocalizeDirectoryPath { get { return RootDirectoryPath + "localize/"; } }

	/// <summary>カード画像パック・カードフレーム</summary>
	public static string CardDirectoryPath { get { return RootDirectoryPath + "card/"; } }

	/// <summary>監督カード画像</summary>
	public static string SVCardDirectoryPath { get { return RootDirectoryPath + "svcard/"; } }

	/// <summary>画面部品アセットバンドル</summary>
	public static string PartsDirectoryPath { get { return RootDirectoryPath + "parts/"; } }

	/// <summary>説明画像アセットバンドル</summary>
	public static string SecretaryExplainDirectoryPath { get { return RootDirectoryPath + "explain/"; } }

	/// <summary>広告バナー画像</summary>
	public static string AdvertiseDirectoryPath { get { return RootDirectoryPath + "adv/"; } }

	/// <summary>ガチャ画像</summary>
	public static string GachaDirectoryPath { get { return RootDirectoryPath + "gacha/"; } }

	/// <summary>ペナントの受信データ</summary>
	public static string PennantRODirectoryPath { get { return RootDirectoryPath + "pennant/"; } }

	/// <summary>表示済みクエスト</summary>
	public static string DisplayedQuestDirectoryPath { get { return RootDirectoryPath + "quest/"; } }

	/// <summary>アプリログ</summary>
	public static string LogDirectoryPath { get { return RootDirectoryPath + "log/"; } }

	#endregion

	#region 暗号化・キーチェーン

	/// <summary>マスターデータ・バージョンファイルの暗号化キー</summary>
	public const string ParameterEncryptKey = "PELDETRO_PARAM";

	/// <summary>
	/// Each string is a lookup name for one stored value. A value saved under one name is not found
	/// under another, so changing a string cuts it off from anything already stored under the old
	/// name.
	/// </summary>
	public const string KeyAccountState = "AccountState";
	public const string KeyAccountID = "AccountID";
	public const string KeyPassword = "Password";
	public const string KeyChangeAccountID = "ChangeAccountID";
	public const string KeyChangePassword = "ChangePassword";

	#endregion

	#region 入力チェック

	/// <summary>メールアドレスの書式</summary>
	public const string MAIL_ADRESS_REGEX_STR = @"^[a-zA-Z0-9_.+\-]+@[a-zA-Z0-9\-]+(\.[a-zA-Z0-9\-]+)+$";

	/// <summary>入力内容が有効な時の文字色</summary>
	public static readonly Color VALID_EDIT_COLOR = new Color(1f, 1f, 1f, 1f);

	/// <summary>入力内容が無効な時の文字色</summary>
	public static readonly Color INVALID_EDIT_COLOR = new Color(1f, 0.2f, 0.2f, 1f);

	#endregion

	#region 外部サービス(リリースビルドで設定する。このリポジトリには含まない)

	public const string FACEBOOK_APP_ID = "";
	public const string TWITTER_CONSUMAR_KEY = "";
	public const string TWITTER_CONSUMAR_SECRET = "";
	public const string TWITTER_CALLBACK_URL = "peldetro://twitter";
	public const string GCM_REGISTER_ID = "";
	public const string PNOTE_APP_ID = "";
	public const string PNOTE_CONSUMER_SECRET = "";

	#endregion
}
