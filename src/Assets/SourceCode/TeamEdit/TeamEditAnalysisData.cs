/*
 * Builds the figures for the team analysis screen from a team set. The constructor copies the
 * member array and fills one value per `AnalysisParams`, each clamped to the chart range from the
 * management info. It also records summary figures: total power, top skill level, the
 * top-combination player and value, and the user's max cost. `GetAnalysisValue` reads these
 * values. `GetAdvice` picks advice text from a table by comparing a value against ranges, then
 * fills its placeholders with the summary figures. The helper class supplies per-parameter limits
 * and maps parameters to advice types.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.TeamEdit {
	/// <summary>
	/// 戦力分析画面データ
	/// </summary>
	public class TeamEditAnalysisData {
		/// <summary>
		/// Indexed by `(int)AnalysisParams`, sized to the enum's value count.
		/// </summary>
		private int[]				paramArray			=	null;
		private int					totalPower			=	0;			// 戦力
		private int					topSkillLevel		=	0;			// 特殊能力レベル最大値
		private int					topCombinationValue	=	0;			// コンビネーション最大値
		private string				topCombinationPlayerName	=	"";		// コンビネーションが最大の選手の苗字
		private int					maxCost				=	0;			// 編成コスト最大値
		private OwnPlayerCard[]		memberList			=	null;

		/// <summary>
		/// 分析データコンストラクタ
		/// </summary>
		/// <param name="team">編成データ</param>
		public TeamEditAnalysisData( TeamSet team ) {
			// Must be set before `InitParam`, which sizes `paramArray` from it. Every
			// `(int)AnalysisParams` used as an index must be below this count.
			ParamNum	=	Enum.GetValues( typeof(AnalysisParams) ).Length;
			memberList	=	new OwnPlayerCard[ team.MemberList.Length ];
			// Copying the references into a new array lets later sorting reorder `memberList`
			// without reordering `team.MemberList`.
			team.MemberList.CopyTo( memberList, 0 );

			InitParam( team );

			totalPower					=	team.TotalPower;
			topSkillLevel				=	GetTopSkillLevel( memberList );
			// `GetPlayerOfTopCombination` sorts `memberList` in place. The parameter values are
			// already computed by then, and the skill lookup orders by ID itself.
			OwnPlayerCard tempPlayer	=	GetPlayerOfTopCombination( memberList );
			topCombinationValue			=	tempPlayer.Combination;
			topCombinationPlayerName	=	tempPlayer.FullName;
			maxCost						=	YTSApp.SharedInstance.MyUser.Info.Static.MaxTeamCost;
		}

		/// <summary>
		/// パラメータの数
		/// </summary>
		public int ParamNum {
			get;
			private set;
		}

		/// <summary>
		/// パラメータ配列を初期化
		/// </summary>
		/// <param name="team">編成データ</param>
		private void InitParam( TeamSet team ) {
			paramArray									=	new int[ ParamNum ];
			// Each raw figure is passed through `Round`, so stored values always lie within that
			// parameter's chart limits.
			paramArray[ (int)AnalysisParams.FielderPower ]		=	Round( team.FielderPower, AnalysisParams.FielderPower );
			paramArray[ (int)AnalysisParams.PitcherPower ]		=	Round( team.PitcherPower, AnalysisParams.PitcherPower );

			paramArray[ (int)AnalysisParams.ProperBattingOrder ]= GetTotalProperBattingOrder( memberList );
			paramArray[ (int)AnalysisParams.Skills ]			=	GetTotalSkillLevel( memberList );
			paramArray[ (int)AnalysisParams.Combination ]		=	GetTotalCombination( memberList );
			// Team colour is scored by how many colour items the team has.
			paramArray[ (int)AnalysisParams.TeamColor ]			=	Round( team.Color.Items.Length, AnalysisParams.TeamColor );
			paramArray[ (int)AnalysisParams.Condition ]			=	GetTotalCondition( memberList );
			paramArray[ (int)AnalysisParams.BatteryEvaluation ]	=	GetBatteryEvaluationTotalValue( memberList );
			paramArray[ (int)AnalysisParams.BurstCount ]		=	GetTotalBurstCount( memberList );
			paramArray[ (int)AnalysisParams.Cost ]				=	Round( team.TotalCost, AnalysisParams.Cost );
		}

		/// <summary>
		/// 分析値を取得する
		/// </summary>
		/// <param name="param">取得したいパラメータ</param>
		/// <returns>分析値</returns>
		public int GetAnalysisValue( AnalysisParams param ) {
			return	paramArray[ (int)param ];
		}
		
		/// <summary>
		/// コンビネーションが最も高い選手を取得する
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>コンビネーションが最も高い選手</returns>
		private OwnPlayerCard GetPlayerOfTopCombination( OwnPlayerCard[] playerList ) {
			// Sorts by combination descending, with ties broken by higher ID first. For
			// combinations 5 (ID 3) and 5 (ID 7), ID 7 comes first and is returned.
			System.Array.Sort( playerList, ( i , j ) => {
				if ( i.Combination == j.Combination ) {
					return	j.ID.CompareTo( i.ID );
				}
				
				return	j.Combination - i.Combination;
			} );
			
			return	playerList[ 0 ];
		}
		
		/// <summary>
		/// 最高の特殊能力レベルを取得する
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>最高の特殊能力レベル</returns>
		private int GetTopSkillLevel( OwnPlayerCard[] playerList ) {
			OwnPlayerCard	bestLevelPlayer		=	GetPlayerOfBestSkillLevel( playerList );
			// Null means no member has any non-null skill, which gives level 0.
			if ( bestLevelPlayer == null ) {
				return 0;
			}
			
			Skill			bestLevelSkill		=	GetSkillOfBestLevel( bestLevelPlayer );
			return			bestLevelSkill.Level;
		}
		
		/// <summary>
		/// 特殊能力レベルが最も高い選手
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>特殊能力レベルが最も高い選手</returns>
		private OwnPlayerCard GetPlayerOfBestSkillLevel( OwnPlayerCard[] playerList ) {
			// Players are scanned in ascending ID order. The `<=` comparison lets a later player
			// with an equal level take over, so ties go to the highest ID.
			var	sortedPlayerList	=	playerList.OrderBy( i => i.ID );
			int topLevel			=	-1;
			OwnPlayerCard			bestPlayer			=	null;
			foreach ( OwnPlayerCard curPlayer in sortedPlayerList ) {
				foreach ( Skill curSkill in curPlayer.SkillList.List.Where( i => i != null ) ) {
					if ( topLevel <= curSkill.Level ) {
						topLevel	=	curSkill.Level;
						bestPlayer	=	curPlayer;
						continue;
					}
				}
			}
			
			return	bestPlayer;
		}
		
		/// <summary>
		/// レベルが最も高い特殊能力を取得
		/// </summary>
		/// <returns>レベルが最も高い特殊能力</returns>
		private Skill GetSkillOfBestLevel( OwnPlayerCard player ) {
			Skill[]			skillArray	=	player.SkillList.List.Where( i => i != null ).ToArray();
			// Orders by level descending, then by higher ID on ties, so element 0 is the top
			// skill. Among levels 4 (ID 2) and 4 (ID 9), ID 9 wins.
			System.Array.Sort( skillArray, ( i , j ) => {
				if ( i.Level == j.Level ) {
					return	j.ID - i.ID;
				}
				return	j.Level - i.Level;
			} );
			
			return	skillArray[ 0 ];
		}
		
		/// <summary>
		/// 正しい打順分析値の合計を返す
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>正しい打順分析値の合計</returns>
		private int GetTotalProperBattingOrder( OwnPlayerCard[] playerList ) {
			// Only fielders with a batting order above 0 count, sorted so that batting order 1
			// sits first.
			OwnPlayerCard[]		batterList		=	playerList.Where( i => {
				return	i.Position.IsFielder() && i.BattingOrder > 0;
			} ).OrderBy( i => i.BattingOrder ).ToArray();
			
			int					total			=	batterList.Select( i => {
				// Each batter passes the whole sorted list and its own order minus one. Batting
				// order 1 gives index 0, and the per-batter values are summed.
				return	TeamSet.GetBattingOrderAnalyzeValue( batterList.ToArray(), i.BattingOrder - 1 );
			} ).Sum();
			
			return	Round( total, AnalysisParams.ProperBattingOrder );
		}
		
		/// <summary>
		/// 全選手の特殊能力レベルの合計
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>全選手の特殊能力レベルの合計</returns>
		private int GetTotalSkillLevel( OwnPlayerCard[] playerList ) {
			int		total		=	0;
			foreach ( OwnPlayerCard cur in playerList ) {
				// Null skill entries are skipped, and the levels of all remaining skills are added
				// across every member.
				total			+=	cur.SkillList.List.Where( i => i != null ).Select( i => i.Level ).Sum();
			}
			
			return	Round( total, AnalysisParams.Skills );
		}
		
		/// <summary>
		/// コンビネーションの合計
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>コンビネーションの合計</returns>
		private int GetTotalCombination( OwnPlayerCard[] playerList ) {
			int		total		=	playerList.Select( i => i.Combination ).Sum();
			return	Round( total, AnalysisParams.Combination );
		}
		
		/// <summary>
		/// コンディションの合計
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>コンディションの合計</returns>
		private int GetTotalCondition( OwnPlayerCard[] playerList ) {
			// Condition is summed via its integer enum value.
			int		total		=	playerList.Select( i => (int)i.Condition ).Sum();
			return	Round( total, AnalysisParams.Condition );
		}
		
		/// <summary>
		/// バッテリー評価合計値を返す
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>バッテリー評価合計値</returns>
		private int GetBatteryEvaluationTotalValue( OwnPlayerCard[] playerList ) {
			var		pitcherList		=	playerList.Select( i => i ).Where( i => i.Position.IsPitcher() );
			// The catcher is the first member whose position is `Catcher`, or null if none. The
			// same catcher is paired with every pitcher.
			OwnPlayerCard			catcher		=	System.Array.Find( playerList, ( i ) => {
				return	i.Position == TeamSet.Position.Catcher;
			} );
			
			int		total		=	pitcherList.Select( i => TeamSet.GetBatteryAnalyzeValue( i, catcher ) ).Sum();
			
			return	Round( total, AnalysisParams.BatteryEvaluation );
		}
		
		/// <summary>
		/// 一定確率で3打数分発揮できる回数の合計を返す
		/// </summary>
		/// <param name="playerList">編成選手情報配列</param>
		/// <returns>一定確率で3打数分発揮できる回数の合計</returns>
		private int GetTotalBurstCount( OwnPlayerCard[] playerList ) {
			// Sums each member's burst count before clamping.
			int		total		=	playerList.Select( i => i.BurstAbility.BurstCount ).Sum();
			
			return	Round( total, AnalysisParams.BurstCount );
		}
		
		/// <summary>
		/// 入力された値を規定の値に丸めて返す
		/// </summary>
		/// <param name="val">丸め込みたい値</param>
		/// <param name="param">判定パラメータ</param>
		/// <returns>丸められた数値</returns>
		private int Round( int val, AnalysisParams param ) {
			// Clamps into the configured range. With lower 0 and upper 100, a total of 130 becomes
			// 100. When the management info is null both limits are 0, so every value becomes 0.
			int					upper		=	param.ToUpperLimit();
			int					lower		=	param.ToLowerLimit();
			
			return	Mathf.Clamp( val, lower, upper );
		}

		/// <summary>
		/// 特徴文言を取得する
		/// </summary>
		/// <param name="type">アドバイスタイプ</param>
		/// <returns>特徴文言</returns>
		public string GetAdvice( AdviceType type ) {
			// Returns an empty string when no advice table exists for the type.
			Tm_advice_analyze_list_list[] infoArr	=	YTSParams.GetAnalysisAdviceInfo( (int)type );
			if ( infoArr == null ) {
				return string.Empty;
			}

			switch ( type ) {
			case AdviceType.FielderPower:
				return	GetFielderPowerMessage( infoArr );

			case AdviceType.PitcherPower:
				return	GetPitcherPowerMessage( infoArr );
				
			case AdviceType.ProperBattingOrder:
				return	GetProperBattingOrderMessage( infoArr );
				
			case AdviceType.Skills:
				return	GetSkillsMessage( infoArr );

			case AdviceType.Combination:
				return	GetCombinationMessage( infoArr );

			case AdviceType.TeamColor:
				return	GetTeamColorMessage( infoArr );

			case AdviceType.Condition:
				return	GetConditionMessage( infoArr );

			case AdviceType.BatteryEvaluation:
				return	GetBatteryEvaluationMessage( infoArr );

			case AdviceType.BurstCount:
				return	GetBurstCountMessage( infoArr );

			case AdviceType.Cost:
				return	GetCostMessage( infoArr );
				
			// `Default` and any unlisted type both return the first table entry without range
			// checks.
			case AdviceType.Default:
				return	GetDefaultMessage( infoArr );
				
			default:
				return	GetDefaultMessage( infoArr );
			}
		}
		
		/// <summary>
		/// 野手メッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetFielderPowerMessage( Tm_advice_analyze_list_list[] infoArr ) {
			// Every per-parameter message keeps only category 0 entries, picks text by the stored
			// value, then formats it.
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.FielderPower ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// 投手力のメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetPitcherPowerMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.PitcherPower ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// 打線のメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetProperBattingOrderMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.ProperBattingOrder ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// 特殊能力のメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetSkillsMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.Skills ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// コンビネーションのアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetCombinationMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.Combination ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// チームカラーのアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetTeamColorMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.TeamColor ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// コンディションのアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetConditionMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.Condition ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// バッテリー評価のアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetBatteryEvaluationMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.BatteryEvaluation ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// 爆発力のアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetBurstCountMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			string			msg			=	GetAdviceText( typeInfoArray, paramArray[ (int)AnalysisParams.BurstCount ] );

			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// 編成コストのアドバイスメッセージを取得
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>編成コストのアドバイスメッセージ</returns>
		private string GetCostMessage( Tm_advice_analyze_list_list[] infoArr ) {
			Tm_advice_analyze_list_list[]	typeInfoArray	=	Array.FindAll( infoArr, ( i ) => {
				return i.category_id == 0;
			} );
			
			// Uses remaining cost rather than used cost, floored at 0. With max 500 and cost 480,
			// the advice is chosen for 20.
			int				diff		=	maxCost - paramArray[ (int)AnalysisParams.Cost ];
			diff						=	diff < 0 ? 0 : diff;
			string			msg			=	GetAdviceText( typeInfoArray, diff );
			
			return			ToFormedStr( msg );
		}
		
		/// <summary>
		/// デフォルトのアドバイスメッセージを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <returns>メッセージ</returns>
		private string GetDefaultMessage( Tm_advice_analyze_list_list[] infoArr ) {
			// Uses the first entry of the unfiltered table.
			return	ToFormedStr( infoArr[ 0 ].advice_text );
		}
		
		/// <summary>
		/// アドバイステキストを取得する
		/// </summary>
		/// <param name="infoArr">情報配列</param>
		/// <param name="criteriaVal">判定基準となる数値</param>
		/// <returns>アドバイステキスト</returns>
		private string GetAdviceText( Tm_advice_analyze_list_list[] infoArr, int criteriaVal ) {
			string		text		=	string.Empty;
			
			// Returns an empty string when nothing matched the category filter.
			if ( infoArr == null || infoArr.Length == 0 ) {
				return text;
			}

			// With several entries, the first whose inclusive min–max range contains the value is
			// used. If no range matches, the text stays empty. A single entry is returned without
			// checking its range.
			if ( infoArr.Length > 1 ) {
				Tm_advice_analyze_list_list	info	=	Array.Find( infoArr, ( i ) => {
					return i.value_min <= criteriaVal && criteriaVal <= i.value_max;
				} );
				
				if ( info != null ) {
					text	=	info.advice_text;
				}
			}
			else {
				// カテゴリが0の場合は下限しかないので、無条件で返す
				text		=	infoArr[ 0 ].advice_text;
			}
			
			return		text;
		}

		/// <summary>
		/// 文字列を合成する
		/// </summary>
		/// <param name="formatedStr">合成させる文字列</param>
		/// <returns>合成された文字列</returns>
		private string ToFormedStr( string formatedStr ) {
			// Placeholder mapping: {0} total power, {1} empty, {2} top skill level, {3}
			// top-combination player name, {4} that player's combination, {5} team colour value,
			// {6} cost value, {7} max cost.
			return		string.Format( formatedStr, totalPower,
			                              	string.Empty,
			                              	topSkillLevel,
			 									topCombinationPlayerName,
			 									topCombinationValue,
			                              	GetAnalysisValue( AnalysisParams.TeamColor ),
			                              	GetAnalysisValue( AnalysisParams.Cost ),
			                              	maxCost );
		}
	}

	/// <summary>
	/// 戦力分析ヘルパークラス
	/// </summary>
	public static class TeamEditAnalysisHelper {
		/// <summary>
		/// パラメータ上限値を返す
		/// </summary>
		/// <param name="param">上限を知りたいパラメータ</param>
		/// <returns>パラメータ上限値</returns>
		public static int ToUpperLimit( this AnalysisParams param ) {
			// Returns 0 when the management info is missing, as does any parameter without its own
			// case.
			Tm_advice_analyze_value_list		info		=	YTSParams.GetAnalysisManagementInfo();
			if ( info == null ) {
				return 0;
			}

			switch ( param ) {
			case AnalysisParams.FielderPower:
				return info.chart_max_1;

			case AnalysisParams.PitcherPower:
				return info.chart_max_2;

			case AnalysisParams.ProperBattingOrder:
				return info.chart_max_3;

			case AnalysisParams.Skills:
				return info.chart_max_4;

			case AnalysisParams.Combination:
				return info.chart_max_5;

			case AnalysisParams.TeamColor:
				return info.chart_max_6;

			case AnalysisParams.Condition:
				return info.chart_max_7;

			case AnalysisParams.BatteryEvaluation:
				return info.chart_max_9;

			case AnalysisParams.BurstCount:
				return info.chart_max_10;

			case AnalysisParams.Cost:
				return info.chart_max_11;

			default:
				return	0;
			}
		}

		/// <summary>
		/// パラメータ下限値を返す
		/// </summary>
		/// <param name="param">下限を知りたいパラメータ</param>
		/// <returns>パラメータ下限値</returns>
		public static int ToLowerLimit( this AnalysisParams param ) {
			// Mirrors `ToUpperLimit`, reading the `chart_min` field for each parameter.
			Tm_advice_analyze_value_list		info		=	YTSParams.GetAnalysisManagementInfo();
			if ( info == null ) {
				return 0;
			}

			switch ( param ) {
			case AnalysisParams.FielderPower:
				return info.chart_min_1;

			case AnalysisParams.PitcherPower:
				return info.chart_min_2;

			case AnalysisParams.ProperBattingOrder:
				return info.chart_min_3;

			case AnalysisParams.Skills:
				return info.chart_min_4;

			case AnalysisParams.Combination:
				return info.chart_min_5;

			case AnalysisParams.TeamColor:
				return info.chart_min_6;

			case AnalysisParams.Condition:
				return info.chart_min_7;

			case AnalysisParams.BatteryEvaluation:
				return info.chart_min_9;

			case AnalysisParams.BurstCount:
				return info.chart_min_10;

			case AnalysisParams.Cost:
				return info.chart_min_11;

			default:
				return	0;
			}
		}

		/// <summary>
		/// アドバイスタイプに変換
		/// </summary>
		/// <param name="param">分析画面パラメータ</param>
		/// <returns>アドバイスタイプ</returns>
		public static AdviceType ToAdviceType( this AnalysisParams param ) {
			// Maps each analysis parameter to the advice type of the same name, falling back to
			// `Default`.
			switch ( param ) {
			case AnalysisParams.FielderPower:
				return	AdviceType.FielderPower;

			case AnalysisParams.PitcherPower:
				return	AdviceType.PitcherPower;

			case AnalysisParams.ProperBattingOrder:
				return	AdviceType.ProperBattingOrder;

			case AnalysisParams.Skills:
				return	AdviceType.Skills;

			case AnalysisParams.Combination:
				return	AdviceType.Combination;

			case AnalysisParams.TeamColor:
				return	AdviceType.TeamColor;

			case AnalysisParams.Condition:
				return	AdviceType.Condition;

			case AnalysisParams.BatteryEvaluation:
				return	AdviceType.BatteryEvaluation;

			case AnalysisParams.BurstCount:
				return	AdviceType.BurstCount;

			case AnalysisParams.Cost:
				return	AdviceType.Cost;

			default:
				return	AdviceType.Default;
			}
		}
	}
}
