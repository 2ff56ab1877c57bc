/*
 * Holds the display data for owner-versus card workouts. WorkoutPlayerData reads one slot, Index,
 * from the parallel arrays of a RocOwnerTrainingCardList, works out the card it becomes, and picks
 * level-background sprite names; UpdateFrom re-reads the same slot from a newer response.
 * WorkoutResultData takes the chosen card and the workout response, classifies the step from the
 * base rarity and the result's evolution state, and packs the bonuses into a bit mask.
 * WorkoutHelper maps rarities to icon names and single bonus flags to localized text.
 */
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus.Workout
{
	/// <summary>
	/// ワークアウトの対象になるプレイヤーデータを管理するクラス
	/// </summary>
	public class WorkoutPlayerData
	{
		public OwnPlayerCard Player{ get; private set; }
		public int WorkoutCount{ get; private set; }
		public int AfterLevel{ get; private set; }
		public int AfterPower{ get; private set; }
		public int Index{ get; private set; }
		public PlayerCard AfterPlayer{ get; private set; }
		/// <summary>
		/// Master row for this slot: the constructor looks up its owner_vs_id, and its
		/// players_template_id_us gives the post-workout card for SuperStar and UltraStar cards.
		/// </summary>
		private Tm_training_players_management_list info;
		/// <summary>
		/// Workout count at which a card counts as complete; InitBonusType's ToMax check uses the
		/// same 15.
		/// </summary>
		private readonly int MaxWorkoutCount = 15;
		
		public WorkoutPlayerData( RocOwnerTrainingCardList ro, int index, Tm_training_players_management_list info ){
			this.info = info;
			this.Index = index;
			
			// With no management list for this owner_vs_id the constructor returns here, leaving
			// Player, AfterPlayer and the counts unset until UpdateFrom runs, while IsUltra,
			// IsReceived and the sprite methods all read Player.
			Tm_training_players_management_list[] list = YTSParams.GetTrainingPlayersManagementInfoList( this.info.owner_vs_id );
			if( list == null ){
				return;
			}
			
			InitValues( ro );
		}
		
		public bool IsUltra{
			get{
				return Player.RarityRaw == CardRarityRaw.UltraStar;
			}
		}
		
		public bool IsReceived{
			get{
				return YTSApp.SharedInstance.MyUser.CardList.ListAll.Any( i=>(i.ID == Player.ID) );
			}
		}
		
		public bool IsComplete{
			get{
				return IsUltra && Player.IsLevelEvoMax;
			}
		}
		
		public void UpdateFrom( RocOwnerTrainingCardList ro ){
			InitValues( ro );
		}
		
		private void InitValues( RocOwnerTrainingCardList ro ){
			// CardList, TrainingStage, AfterLevel and AfterPower are parallel arrays, so all four
			// must hold this card at the same Index.
			Player = new OwnPlayerCard( ro.CardList[Index] );
			WorkoutCount = ro.TrainingStage[Index];
			AfterLevel = ro.AfterLevel[Index];
			AfterPower = ro.AfterPower[Index];
			//後のキャラクターIDを決定
			ulong afterID = GetAfterEvolutionID();
			// GetAfterEvolutionID reads Player, so it has to run after Player is assigned above.
			AfterPlayer= new PlayerCard( afterID );
		}
		
		/// <summary>
		/// ワークアウト後のキャラクターIDを取得
		/// </summary>
		/// <returns>
		/// キャラクターID
		/// </returns>
		private ulong GetAfterEvolutionID(){
			// SuperStar and UltraStar take the template ID from the master row; every other rarity
			// follows the card's own AfterEvolutionID.
			bool bSS = Player.RarityRaw == CardRarityRaw.SuperStar;
			return (IsUltra || bSS)? info.players_template_id_us : Player.AfterEvolutionID;
		}
		
		/// <summary>
		/// A count of 14 gives false; 15 or more gives true.
		/// </summary>
		public bool IsCompleteAfter( int workoutCount ){
			return workoutCount >= MaxWorkoutCount;
		}
		
		public string GetNowAbilitySpriteName(){
			// Complete is tested first because a complete card is always UltraStar: complete gives
			// LevelBg03, other UltraStar LevelBg02, anything else LevelBg01.
			string name = "LevelBg";
			//名前を決定
			if( IsComplete ){
				name += "03";
			}else if( IsUltra ){
				name += "02";
			}else{
				name += "01";
			}
			return name;
		}
		
		public string GetAfterAbilitySpriteName(){
			string name= "LevelBg";
			
			// Looks one workout ahead: with WorkoutCount 14, 14 + 1 reaches 15 and gives
			// LevelBg03; otherwise the suffix follows AfterPlayer's rarity, not the current
			// card's.
			if( IsCompleteAfter( this.WorkoutCount + 1 ) ){
				name += "03";
			}else if( AfterPlayer.RarityRaw == CardRarityRaw.UltraStar ){
				name += "02";
			}else{
				name += "01";
			}
			return name;
		}
	}
	
	/// <summary>
	/// ワークアウト終了時のデータを管理する
	/// </summary>
	public class WorkoutResultData
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="basePlayer">
		/// 選択したプレイヤー
		/// </param>
		/// <param name="resultRO">
		/// ワークアウトのレスポンスオブジェクト
		/// </param>
		public WorkoutResultData( OwnPlayerCard basePlayer, RocExecOwnerTraining resultRO ){
			BasePlayer = basePlayer;
			ResultPlayer = new OwnPlayerCard( resultRO.CardList );
			// Order matters: DecideWorkoutType reads BasePlayer and ResultPlayer, and
			// CreateMaterial needs the type it returns.
			Type = DecideWorkoutType();
			MaterialPlayers = CreateMaterial( Type );
			InitBonusType( resultRO );
		}
		
		/// <summary>
		/// 種類
		/// </summary>
		public WorkoutType Type{ get; private set; }
		
		/// <summary>
		/// 前
		/// </summary>
		public OwnPlayerCard BasePlayer{ get; private set; }
		
		/// <summary>
		/// 素材
		/// </summary>
		public OwnPlayerCard[] MaterialPlayers{ get; private set; }
		
		/// <summary>
		/// 後
		/// </summary>
		public OwnPlayerCard ResultPlayer{ get; private set; }
		
		public int BonusTypeValues { get; private set; }
		
		/// <summary>
		/// 種類を決定
		/// </summary>
		/// <returns>
		/// 種類
		/// </returns>
		private WorkoutType DecideWorkoutType(){
			
			//1段階
			if( BasePlayer.RarityRaw <= CardRarityRaw.Star ){
				// Every rarity comparing at or below Star takes the first rarity-up step.
				return WorkoutType.RarityUp;
			}
			//2段階
			if( BasePlayer.RarityRaw == CardRarityRaw.SuperStar ){
				return WorkoutType.RarityUpToUS;
			}
			//3段階
			if( ResultPlayer.IsLevelEvoMax == false ){
				// Past SuperStar, a result not yet at maximum level evolution is LimitOver;
				// reaching the maximum makes it LimitOverFinal.
				return WorkoutType.LimitOver;
			}
			
			//4段階
			return WorkoutType.LimitOverFinal;
		}
		
		/// <summary>
		/// 種類によってマテリアルを決定する
		/// </summary>
		/// <param name="type">
		/// 種類
		/// </param>
		/// <returns>
		/// マテリアル
		/// </returns>
		private OwnPlayerCard[] CreateMaterial( WorkoutType type ){
			// Rarity-up steps show ten material cards and limit-over steps one; every entry is the
			// base card repeated, not cards from the response.
			int count = 0;
			switch( type ){
			case WorkoutType.RarityUp:
			case WorkoutType.RarityUpToUS:
				count = 10;
				break;
				
			case WorkoutType.LimitOver:
			case WorkoutType.LimitOverFinal:
				count = 1;
				break;
				
			default:
				count = 1;
				break;
			}
			
			return System.Linq.Enumerable.Repeat( BasePlayer, count ).ToArray();
		}
		
		private void InitBonusType( RocExecOwnerTraining resultRO ){
			BonusTypeValues = 0;
			// The mask restarts from zero on each call; a positive IsBonus sets WoekoutAchievement
			// (0x01).
			BonusTypeValues |= (resultRO.IsBonus > 0)? (int)BonusType.WoekoutAchievement: 0;
			
			// Stage 5 adds ToUS with OR, but stage 15 assigns ToMax outright: IsBonus 1 at stage 5
			// gives 0x03, at stage 15 gives 0x04.
			if( resultRO.TrainingStage == 5 ){
				BonusTypeValues |= (int)BonusType.ToUS;
			}else if( resultRO.TrainingStage == 15 ){
				BonusTypeValues   = (int)BonusType.ToMax;
			}
		}
		
		public bool IsBonus(BonusType type){
			// True when any bit of type is set, so a combined flag value matches if either part is
			// present.
			return (BonusTypeValues & (int)type) != 0;
		}
		
		public enum BonusType{
			WoekoutAchievement	= 0x01,
			ToUS					= 0x02,
			ToMax					= 0x04,
		}
		
		public enum WorkoutType{
			RarityUp = 0,
			RarityUpToUS,
			LimitOver,
			LimitOverFinal,
		}
	}
	
	public static class WorkoutHelper
	{
		/// <summary>
		/// Rarities outside the six listed fall back to the normal icon.
		/// </summary>
		public static string RarityToIconName(CardRarityRaw rarity){
			switch (rarity) {
			case CardRarityRaw.Normal: return "icon_n2";
			case CardRarityRaw.Regular: return "icon_r2";
			case CardRarityRaw.Great: return "icon_g2";
			case CardRarityRaw.Star: return "icon_s2";
			case CardRarityRaw.SuperStar: return "icon_ss2";
			case CardRarityRaw.UltraStar: return "icon_us2";
			default: return "icon_n2";
			}
			
		}
		
		/// <summary>
		/// Only a single flag has a title; zero or a combined value hits default and returns an
		/// empty string without a localization lookup.
		/// </summary>
		public static string ToBonusTitle(this WorkoutResultData.BonusType type){
			string codeName="";
			switch(type){
			case WorkoutResultData.BonusType.WoekoutAchievement:
				codeName = "OWNERVS_WORKOUT_BONUS_TITLE_1";
				break;
				
			case WorkoutResultData.BonusType.ToUS:
				codeName = "OWNERVS_WORKOUT_BONUS_TITLE_2";
				break;
				
			case WorkoutResultData.BonusType.ToMax:
				codeName = "OWNERVS_WORKOUT_BONUS_TITLE_3";
				break;
			default:
				return string.Empty;
			}
			
			return Localization.instance[codeName];
		}
		
		public static string ToBonusText(this WorkoutResultData.BonusType type){
			string codeName="";
			switch(type){
			case WorkoutResultData.BonusType.WoekoutAchievement:
				codeName = "OWNERVS_WORKOUT_BONUS_TEXT_1";
				break;
				
			case WorkoutResultData.BonusType.ToUS:
				codeName = "OWNERVS_WORKOUT_BONUS_TEXT_2";
				break;
				
			case WorkoutResultData.BonusType.ToMax:
				codeName = "OWNERVS_WORKOUT_BONUS_TEXT_3";
				break;
			default:
				return string.Empty;
			}
			
			return Localization.instance[codeName];
		}
	}
} //YTS.OwnerVersus.Workout
