using System;
using System.Text;

namespace PELDETRO.Net
{
	public class RocTeamRecord : IMsgPack
	{
		#region Properties
		/// <summary>
		/// 順位
		/// </summary>
		public int Rank { get; protected set;}
		/// <summary>
		/// 試合数
		/// </summary>
		public int GamesPlayed { get; protected set;}
		/// <summary>
		/// 勝
		/// </summary>
		public int Wins { get; protected set;}
		/// <summary>
		/// 敗
		/// </summary>
		public int Losses { get; protected set;}
		/// <summary>
		/// 勝率
		/// </summary>
		public int WinningPercentage { get; protected set;}
		/// <summary>
		/// 連勝数(人用)
		/// </summary>
		public int WinningStreak { get; protected set;}
		/// <summary>
		/// 得点
		/// </summary>
		public int RunsScored { get; protected set;}
		/// <summary>
		/// 失点
		/// </summary>
		public int RunsAgainst { get; protected set;}
		/// <summary>
		/// 打率
		/// </summary>
		public int BattingAverage { get; protected set;}
		/// <summary>
		/// 本塁打
		/// </summary>
		public int HomeRuns { get; protected set;}
		/// <summary>
		/// 犠打
		/// </summary>
		public int SacrificeHits { get; protected set;}
		/// <summary>
		/// 盗塁
		/// </summary>
		public int StolenBases { get; protected set;}
		/// <summary>
		/// 失策
		/// </summary>
		public int Errors { get; protected set;}
		/// <summary>
		/// 安打
		/// </summary>
		public int Hits { get; protected set;}
		/// <summary>
		/// 四球・死球
		/// </summary>
		public int BbHbp { get; protected set;}
		/// <summary>
		/// 守備率
		/// </summary>
		public int FieldingPercentage { get; protected set;}
		/// <summary>
		/// 打数
		/// </summary>
		public int AtBats { get; protected set;}
		/// <summary>
		/// 補殺
		/// </summary>
		public int Assists { get; protected set;}
		/// <summary>
		/// 刺殺
		/// </summary>
		public int Putouts { get; protected set;}
		/// <summary>
		/// 防御率
		/// </summary>
		public int EarnedRunAverage { get; protected set;}
		/// <summary>
		/// 奪三振
		/// </summary>
		public int Strikeouts { get; protected set;}
		/// <summary>
		/// 被本塁打
		/// </summary>
		public int HomeRunsAllowed { get; protected set;}
		/// <summary>
		/// 被安打
		/// </summary>
		public int ByHits { get; protected set;}
		/// <summary>
		/// 与四球・与死球
		/// </summary>
		public int BbHb { get; protected set;}
		/// <summary>
		/// 投球回数
		/// </summary>
		public int InningsPitched { get; protected set;}
		/// <summary>
		/// 自責点
		/// </summary>
		public int EarnedRuns { get; protected set;}
		/// <summary>
		/// 盗塁刺
		/// </summary>
		public int OutStolenBases { get; protected set;}
		/// <summary>
		/// 盗塁阻止率
		/// </summary>
		public int CaughtStealing { get; protected set;}
		/// <summary>
		/// 失敗盗塁
		/// </summary>
		public int FailSteal { get; protected set;}
		/// <summary>
		/// 併殺
		/// </summary>
		public int DoublePlay { get; protected set;}
		/// <summary>
		/// 対戦成績週
		/// </summary>
		public string RankingWeek { get; protected set;}
		#endregion


		#region Methods

		/// <summary>
		/// 解析処理メソッド
		/// </summary>
		/// <exception cref="System.ArgumentNullException">必須パラメータがnullの場合に呼ばれる例外です。</exception>
		/// <param name="obj">格納データ</param>
		public void Parse( object[] obj )
		{
			if (obj == null) {
				throw new System.ArgumentNullException();
			}
			// There are thirty-one positional fields: thirty integers at indices 0 to 29, then
			// RankingWeek at 30. The order must match the sender exactly, because inserting a
			// field shifts every later one.
			int i = 0;
			// A null element converts to 0. Values outside the int range throw OverflowException.
			this.Rank					= System.Convert.ToInt32(obj[i++]);
			this.GamesPlayed					= System.Convert.ToInt32(obj[i++]);
			this.Wins					= System.Convert.ToInt32(obj[i++]);
			this.Losses					= System.Convert.ToInt32(obj[i++]);
			// Rate stats such as this one, BattingAverage and EarnedRunAverage are stored as
			// integers. Convert.ToInt32 rounds a floating-point element to the nearest integer,
			// with ties going to even, rather than truncating: 2.5 becomes 2 and 3.5 becomes 4.
			this.WinningPercentage					= System.Convert.ToInt32(obj[i++]);
			this.WinningStreak					= System.Convert.ToInt32(obj[i++]);
			this.RunsScored					= System.Convert.ToInt32(obj[i++]);
			this.RunsAgainst					= System.Convert.ToInt32(obj[i++]);
			this.BattingAverage					= System.Convert.ToInt32(obj[i++]);
			this.HomeRuns					= System.Convert.ToInt32(obj[i++]);
			this.SacrificeHits					= System.Convert.ToInt32(obj[i++]);
			this.StolenBases					= System.Convert.ToInt32(obj[i++]);
			this.Errors					= System.Convert.ToInt32(obj[i++]);
			this.Hits					= System.Convert.ToInt32(obj[i++]);
			this.BbHbp					= System.Convert.ToInt32(obj[i++]);
			this.FieldingPercentage					= System.Convert.ToInt32(obj[i++]);
			this.AtBats					= System.Convert.ToInt32(obj[i++]);
			this.Assists					= System.Convert.ToInt32(obj[i++]);
			this.Putouts					= System.Convert.ToInt32(obj[i++]);
			this.EarnedRunAverage					= System.Convert.ToInt32(obj[i++]);
			this.Strikeouts					= System.Convert.ToInt32(obj[i++]);
			this.HomeRunsAllowed					= System.Convert.ToInt32(obj[i++]);
			// ByHits at index 22 counts hits allowed, unlike Hits at 13. Likewise, BbHb at 23 is
			// walks and hit batters allowed, unlike BbHbp at 14.
			this.ByHits					= System.Convert.ToInt32(obj[i++]);
			this.BbHb					= System.Convert.ToInt32(obj[i++]);
			this.InningsPitched					= System.Convert.ToInt32(obj[i++]);
			this.EarnedRuns					= System.Convert.ToInt32(obj[i++]);
			this.OutStolenBases					= System.Convert.ToInt32(obj[i++]);
			this.CaughtStealing					= System.Convert.ToInt32(obj[i++]);
			this.FailSteal					= System.Convert.ToInt32(obj[i++]);
			this.DoublePlay					= System.Convert.ToInt32(obj[i++]);
			// The last element must be a byte array. Anything else becomes null through the as
			// cast, and Encoding.UTF8.GetString then throws ArgumentNullException. Invalid UTF-8
			// sequences decode to replacement characters instead of throwing.
			this.RankingWeek				= Encoding.UTF8.GetString(obj[i++] as byte[]);
		}

		#endregion
	}
}
