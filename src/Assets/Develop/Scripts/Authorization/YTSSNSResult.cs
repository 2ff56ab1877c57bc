namespace PELDETRO
{
	/// <summary>
	/// SNS 連携の結果. 投稿先ごとの記録(SNSData)の添字に使う.
	/// </summary>
	public static class YTSSNSResult
	{
		/// <summary>投稿先</summary>
		public enum Type
		{
			Twitter,
			Facebook,
			Max,
		}
	}
}
