using PELDETRO.Net;

namespace PELDETRO
{
	/// <summary>
	/// プレイヤーのペナントレース記録を管理するコンテナ。
	/// </summary>
	public class PlayerPennantRecord
	{
		/// <summary>
		/// Every field starts at 0 until UpdateFrom is called.
		/// </summary>
		public PlayerPennantRecord(){
			SeasonNum = 0;
			GameNum = 0;
			Record_0 = 0;
			Record_1 = 0;
			Record_2 = 0;
			Record_3 = 0;
			Record_4 = 0;
			Record_5 = 0;
			Title_0 = 0;
			Title_1 = 0;
			Title_2 = 0;
			Title_3 = 0;

		}
		/// <summary>
		/// 作成済みのペナントの識別id
		/// </summary>
		public int SeasonNum { get; private set; }
		
		/// <summary>
		/// 出場した試合数
		/// </summary>
		public int GameNum { get; private set; }
		
		/// <summary>
		/// 打者:打点(RBI), 投手:勝利数(Win)
		/// </summary>
		public int Title_0 { get; private set; }

		/// <summary>
		/// 打者:盗塁数(Steals), 投手:奪三振(Strikeouts)
		/// </summary>
		public int Title_2 { get; private set; }

		/// <summary>
		/// 打者:打率(Batting), 投手:防御率(ERA)
		/// </summary>
		public int Title_1 { get; private set; }

		/// <summary>
		/// 打者: OPS(On-base plus slugging), 投手:WHIP("Walks plus Hits") divided by "Innings Pitched"
		/// </summary>
		public int Title_3 { get; private set; }

	
		/// <summary>
		/// 打者: 本塁打(Homeruns), 投手: 最高球速(MaxSpeed)
		/// </summary>
		public int Record_0 { get; private set; }

		/// <summary>
		/// 打者: 安打数(Hit), 投手: 救援(Save)
		/// </summary>
		public int Record_1 { get; private set; }

		/// <summary>
		/// 打者: 得点数(Run), 投手: ホールド(HLD)
		/// </summary>
		public int Record_2 { get; private set; }

		/// <summary>
		/// 打者: 打席数(Plate Appearances), 投手: 投球回数(Innings Pitched)
		/// </summary>
		public int Record_3 { get; private set; }

		/// <summary>
		/// 打者: 三振数, 投手: 被本塁打(HR Conceded)
		/// </summary>
		public int Record_4 { get; private set; }

		/// <summary>
		/// 打者: 四球数(Base on balls), 投手: 球数(Pitches)
		/// </summary>
		public int Record_5 { get; private set; }

		
		public void UpdateFrom(PennantCardList ro)
		{
			SeasonNum = ro.PennantNum;
			GameNum = ro.GamesPlayed;
			Record_0 = ro.Value0;
			Record_1 = ro.Value1;
			Record_2 = ro.Value2;
			Record_3 = ro.Value3;
			Record_4 = ro.Value4;
			Record_5 = ro.Value5;
			// Server fields are not mapped in order: Value7 goes to Title_2 and Value8 to Title_1.
			Title_0 = ro.Value6;
			Title_1 = ro.Value8;
			Title_2 = ro.Value7;
			Title_3 = ro.Value9;
		}

		/// <summary>
		/// Copies every field. A new record field must be added here and to the server overload to
		/// stay in sync.
		/// </summary>
		public void UpdateFrom(PlayerPennantRecord srcRecord)
		{
			SeasonNum = srcRecord.SeasonNum;
			GameNum = srcRecord.GameNum;
			Record_0 = srcRecord.Record_0;
			Record_1 = srcRecord.Record_1;
			Record_2 = srcRecord.Record_2;
			Record_3 = srcRecord.Record_3;
			Record_4 = srcRecord.Record_4;
			Record_5 = srcRecord.Record_5;
			Title_0 = srcRecord.Title_0;
			Title_1 = srcRecord.Title_1;
			Title_2 = srcRecord.Title_2;
			Title_3 = srcRecord.Title_3;
		}
	}
}
