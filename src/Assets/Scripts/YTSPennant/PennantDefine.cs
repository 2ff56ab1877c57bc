/*
 * Holds constants shared by the pennant screens: game counts for the post-season stages, list
 * display settings, score colours and the colour tags put into play-by-play result text. The
 * play-by-play table is built once by a static initializer. CreatePbpColorTable sizes it to cover
 * every PBP code up to PBP_B_SqueezeNG and asks GetPbpColor for each code's base colour.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
	/// <summary>ペナント共通の定義</summary>
	public static class PennantDefine
	{
		#region 試合
		/// <summary>1日の中の節の最大数(1日25試合を5試合ずつ. 節番号 paragraph = 節 + (日 - 1) * この値)</summary>
		public const int MaxSectionNumInDay = 5;

		/// <summary>クライマックス ファーストステージの最大試合数(145～147試合目)</summary>
		public const int MAX_GAME_NUM_CT_FIRST = 3;
		/// <summary>クライマックス ファイナルステージの最大試合数(148～153試合目)</summary>
		public const int MAX_GAME_NUM_CT_FINAL = 6;
		/// <summary>日本一決定戦の最大試合数(154～160試合目)</summary>
		public const int MAX_GAME_NUM_CS = 7;

		/// <summary>クライマックスに進出するチーム数(リーグ毎)</summary>
		public const int ClimaxAdvanceTeamNum = 3;

		/// <summary>試合一覧でまとめずに個別に表示する直近の試合数</summary>
		public const int PACKED_GAME_NUM = 6;
		#endregion

		#region 表示
		/// <summary>個人タイトルの初期表示人数</summary>
		public const int DEFAULT_DISP_INVID_TITLE_NUM = 5;

		/// <summary>自チームの行の背景スプライト名</summary>
		public const string BG_NAME_MYSELF = "Pennant_ListBg_MyTeam";

		/// <summary>勝った側のスコアの色</summary>
		public static readonly Color WINNERS_SCORE_COLOR = new Color(230 / 255f, 0f, 18 / 255f, 1f);
		/// <summary>スコアの通常の色</summary>
		public static readonly Color DEFAULT_SCORE_COLOR = new Color(51 / 255f, 51 / 255f, 51 / 255f, 1f);
		#endregion

		#region 一球速報(PlayByPlay)の結果文字色
		/// <summary>凡退・アウトの色</summary>
		const string PBP_COLOR_OUT = "[333333]";
		/// <summary>安打の色</summary>
		const string PBP_COLOR_HIT = "[0068B7]";
		/// <summary>本塁打の色</summary>
		const string PBP_COLOR_HOMERUN = "[E60012]";
		/// <summary>四死球・失策など出塁の色</summary>
		const string PBP_COLOR_ON_BASE = "[009944]";
		/// <summary>打点が付いた時の色</summary>
		const string PBP_COLOR_RBI = "[E60012]";

		/// <summary>
		/// PBP_RESULT_nnn の {0} に入れる色 [pbp番号, 打点有無(0:なし 1:あり)].
		/// </summary>
		public static readonly string[,] PBP_COLOR_VALUE_STR_TABLE = CreatePbpColorTable();

		static string[,] CreatePbpColorTable()
		{
			// The table has one row for each code from 0 through PBP_B_SqueezeNG, so a code above
			// that value falls outside it.
			int num = (int)ServerDefine.PBP_B_SqueezeNG + 1;
			var table = new string[num, 2];
			for (int pbp = 0; pbp < num; pbp++)
			{
				table[pbp, 0] = GetPbpColor(pbp);
				// The second column does not depend on the code: every row uses the RBI colour for
				// a result that drove in a run.
				table[pbp, 1] = PBP_COLOR_RBI;
			}
			return table;
		}

		static string GetPbpColor(int pbp)
		{
			// The tests run in order, home run first, then hit, then on-base; a code that matches
			// none of them gets the out colour.
			if (pbp >= (int)ServerDefine.PBP_B_HR_LeftLine && pbp <= (int)ServerDefine.PBP_B_RunningHR)
			{
				return PBP_COLOR_HOMERUN;
			}
			if ((pbp >= (int)ServerDefine.PBP_B_1BH_Pitcher && pbp <= (int)ServerDefine.PBP_B_3BH_RightLine) ||
				(pbp >= (int)ServerDefine.PBP_B_E2B_LeftLine && pbp <= (int)ServerDefine.PBP_B_E2B_RightLine))
			{
				return PBP_COLOR_HIT;
			}
			if ((pbp >= (int)ServerDefine.PBP_B_E_Pitcher && pbp <= (int)ServerDefine.PBP_B_E_Right) ||
				pbp == (int)ServerDefine.PBP_B_WALK || pbp == (int)ServerDefine.PBP_B_HitByPitch ||
				pbp == (int)ServerDefine.PBP_B_IBB || pbp == (int)ServerDefine.PBP_B_FieldersChoice ||
				pbp == (int)ServerDefine.PBP_R_StealingOK ||
				(pbp >= (int)ServerDefine.PBP_R_RunOK && pbp <= (int)ServerDefine.PBP_R_RunOK_HOME))
			{
				return PBP_COLOR_ON_BASE;
			}
			return PBP_COLOR_OUT;
		}
		#endregion
	}
}
