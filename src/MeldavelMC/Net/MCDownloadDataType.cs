/*
 * Lists the data types the network layer downloads and maps each one to a queue priority. Both
 * values feed each connection's DataType and Priority, and MCNetConnectInfo uses File for both by
 * default.
 */
namespace MeldavelMC.Unity.Net
{
	/// <summary>
	/// 通信で取るデータの種類. MCNetConnectInfo.DataType には ToString() した名前を入れる.
	/// </summary>
	public enum MCDownloadDataType
	{
		Command,
		Version,
		File,
		EULA,
		STRING_DATA,
		cardpack,
		ImageData,
		SUPERVISOR_CARD,
		SecretaryExplain,
		LOGINNEWS,
		Banner,
		AdBanner,
		GachaImage,
		Image,
		OtherImage,
		Voice,
		Movie,
	}

	public static class DownloadDataTypeExtension
	{
		/// <summary>
		/// 通信待ちの優先度(大きいほど先に通信する).
		/// API(コマンド) > バージョン > データファイル > カード画像 > 画面の画像 > 音声・動画.
		/// </summary>
		public static int GetNetPriority(this MCDownloadDataType type)
		{
			// Grouped cases share one value, for example Banner and Image both give 40. Voice,
			// Movie and any member without a case fall to the default of 10.
			switch (type)
			{
			case MCDownloadDataType.Command:
				return 100;
			case MCDownloadDataType.Version:
				return 90;
			case MCDownloadDataType.File:
			case MCDownloadDataType.EULA:
			case MCDownloadDataType.STRING_DATA:
				return 80;
			case MCDownloadDataType.cardpack:
			case MCDownloadDataType.ImageData:
			case MCDownloadDataType.SUPERVISOR_CARD:
			case MCDownloadDataType.SecretaryExplain:
				return 60;
			case MCDownloadDataType.LOGINNEWS:
			case MCDownloadDataType.Banner:
			case MCDownloadDataType.AdBanner:
			case MCDownloadDataType.GachaImage:
			case MCDownloadDataType.Image:
				return 40;
			case MCDownloadDataType.OtherImage:
				return 30;
			default:
				return 10;
			}
		}
	}
}
