/*
 * Parses a pennant game's scoreboard reply. It reads a class code, then seven nested lists, each
 * handed to MsgPackHelper.ParseArrayList for its element type, including the GameScore entries.
 * ResetPlayersBaseInfo then has each GameScore refresh its team names and burst flags from the
 * cached pennant team info. It therefore needs Parse to have filled GameScoreList first.
 */
using System;

namespace PELDETRO.Net
{
	public class RocPennantGameScoreboard : IMsgPack
	{
		#region Properties
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set;}
		/// <summary>
		/// インテグレーションアイテムリスト
		/// </summary>
		public RocItem[] ItemList { get; protected set;}
		/// <summary>
		/// スコアボードのリスト
		/// </summary>
		public GameScore[] GameScoreList { get; protected set;}
		/// <summary>
		/// 先攻野手成績リスト
		/// </summary>
		public FielderRecord[] FastFielderRecord { get; protected set;}
		/// <summary>
		/// 後攻野手成績リスト
		/// </summary>
		public FielderRecord[] LastFielderRecord { get; protected set;}
		/// <summary>
		/// 先攻投手成績リスト
		/// </summary>
		public PitcherRecord[] FastPitcherRecord { get; protected set;}
		/// <summary>
		/// 後攻投手成績リスト
		/// </summary>
		public PitcherRecord[] LastPitcherRecord { get; protected set;}
		/// <summary>
		/// プレイバイプレイリスト
		/// </summary>
		public PlayByPlay[] Playbyplay { get; protected set;}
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
			// Position fixes each list's meaning. For fielders and pitchers, the fast list comes
			// before the last list.
			int i = 0;
			this.ClassCode					= System.Convert.ToInt32(obj[i++]);
			this.ItemList					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocItem>( obj[i++] as object[] );
			this.GameScoreList				= MsgPackHelper.ParseArrayList<PELDETRO.Net.GameScore>( obj[i++] as object[] );
			this.FastFielderRecord			= MsgPackHelper.ParseArrayList<PELDETRO.Net.FielderRecord>( obj[i++] as object[] );
			this.LastFielderRecord			= MsgPackHelper.ParseArrayList<PELDETRO.Net.FielderRecord>( obj[i++] as object[] );
			this.FastPitcherRecord			= MsgPackHelper.ParseArrayList<PELDETRO.Net.PitcherRecord>( obj[i++] as object[] );
			this.LastPitcherRecord			= MsgPackHelper.ParseArrayList<PELDETRO.Net.PitcherRecord>( obj[i++] as object[] );
			this.Playbyplay					= MsgPackHelper.ParseArrayList<PELDETRO.Net.PlayByPlay>( obj[i++] as object[] );
		}

		/// <summary>
		/// マスタから取った時用に、スコアボードのチーム情報などを上書き。
		/// </summary>
		public void ResetPlayersBaseInfo()
		{
			// Each score looks up the cache with its own PennantId and player ids. A score whose
			// fast side is not cached keeps its parsed values.
			foreach ( GameScore item in GameScoreList ) {
				item.ResetPlayersBaseInfo();
			}
		}

		#endregion
	}
}
