namespace PELDETRO.Net
{
	/// <summary>
	/// サーバーエラーからの復帰方法(ServerResultCode.ToRecoverType の値).
	/// 復帰方法の表は ServerDefine の数値で書かれているので、同じ数値の ServerDefine として持つ.
	/// </summary>
	public static class RecoverType
	{
		/// <summary>復帰不要</summary>
		public const ServerDefine None = (ServerDefine)0;

		/// <summary>タイトル画面へ戻る</summary>
		public const ServerDefine Title = (ServerDefine)1;

		/// <summary>そのまま続ける(成功・結果通知)</summary>
		public const ServerDefine Retry = (ServerDefine)2;

		/// <summary>再起動(致命的な失敗・通信エラー)</summary>
		public const ServerDefine Reboot = (ServerDefine)3;

		/// <summary>メンテナンス中</summary>
		public const ServerDefine Maintenance = (ServerDefine)4;

		/// <summary>アプリの更新が必要</summary>
		public const ServerDefine AppUpdate = (ServerDefine)5;
	}
}
