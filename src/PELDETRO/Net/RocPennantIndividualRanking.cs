/*
 * Parses a pennant's individual leaderboards: a class code followed by ten ranking lists, one per
 * statistic. MsgPackHelper.ParseArrayList turns each list into RocIndividualRanking rows.
 */
using System;

namespace PELDETRO.Net
{
	public class RocPennantIndividualRanking : IMsgPack
	{
		#region Properties
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set;}
		/// <summary>
		/// 打率
		/// </summary>
		public RocIndividualRanking[] BattingAverage { get; protected set;}
		/// <summary>
		/// 本塁打
		/// </summary>
		public RocIndividualRanking[] Homeruns { get; protected set;}
		/// <summary>
		/// 打点
		/// </summary>
		public RocIndividualRanking[] RunsBatted { get; protected set;}
		/// <summary>
		/// 盗塁
		/// </summary>
		public RocIndividualRanking[] StolenBases { get; protected set;}
		/// <summary>
		/// 安打
		/// </summary>
		public RocIndividualRanking[] Hits { get; protected set;}
		/// <summary>
		/// 防御率
		/// </summary>
		public RocIndividualRanking[] EarnedRunAverage { get; protected set;}
		/// <summary>
		/// 勝利
		/// </summary>
		public RocIndividualRanking[] Wins { get; protected set;}
		/// <summary>
		/// 奪三振
		/// </summary>
		public RocIndividualRanking[] Strikeouts { get; protected set;}
		/// <summary>
		/// ホールド
		/// </summary>
		public RocIndividualRanking[] Hold { get; protected set;}
		/// <summary>
		/// セーブ
		/// </summary>
		public RocIndividualRanking[] Saves { get; protected set;}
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
			// The ten lists are fixed by position. Batting average, home runs, runs batted in,
			// stolen bases and hits come first, then earned run average, wins, strikeouts, holds
			// and saves.
			int i = 0;
			this.ClassCode					= System.Convert.ToInt32(obj[i++]);
			this.BattingAverage				= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Homeruns					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.RunsBatted					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.StolenBases				= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Hits						= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.EarnedRunAverage			= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Wins						= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Strikeouts					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Hold						= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
			this.Saves						= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocIndividualRanking>( obj[i++] as object[] );
		}

		#endregion
	}
}
