using System;

namespace MeldavelMC.Unity.Net
{
	/// <summary>
	/// 1つの通信の内容(URL、POSTデータ、種類、タグ、優先度、タイムアウト)と終了時コールバック.
	/// </summary>
	public class MCNetConnectInfo
	{
		/// <summary>
		/// タイムアウトの既定秒数.
		/// </summary>
		public const float DefaultTimeoutDuration = 30f;

		public string Url { get; private set; }

		/// <summary>
		/// POST するデータ. null なら GET.
		/// </summary>
		public byte[] PostData { get; private set; }

		/// <summary>
		/// データの種類(MCDownloadDataType の名前).
		/// </summary>
		public string DataType { get; set; }

		/// <summary>
		/// StopForTag で止めるためのタグ.
		/// </summary>
		public string Tag { get; set; }

		/// <summary>
		/// 通信待ちの優先度(大きいほど先).
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// タイムアウト秒数(通信開始から).
		/// </summary>
		public float TimeoutDuration { get; set; }

		/// <summary>
		/// 通信終了時に呼ばれる.
		/// </summary>
		public Action<MCNetConnection> DidLoad { get; private set; }

		public MCNetConnectInfo(string url, Action<MCNetConnection> didLoad)
			: this(url, null, didLoad)
		{
		}

		public MCNetConnectInfo(string url, byte[] postData, Action<MCNetConnection> didLoad)
		{
			Url = url;
			PostData = postData;
			DidLoad = didLoad;
			DataType = MCDownloadDataType.File.ToString();
			Priority = MCDownloadDataType.File.GetNetPriority();
			Tag = string.Empty;
			TimeoutDuration = DefaultTimeoutDuration;
		}
	}
}
