/*
 * Holds one game's scoreboard, with most values kept in pairs for the side batting first (Fast)
 * and the side batting second (Last). Parse fills the fields from a positional object array. The
 * Reset methods then overwrite team names, leader burst flags, side assignment or records from the
 * pennant cache, the local user or owner-versus result data. The tutorial methods build a
 * scoreboard from parameter tables instead. The burst flags are set only by the Reset methods, so
 * after Parse alone they stay false. IsMyTeamFast decides which side's special-effect gains
 * IsDispSpecialEffect and SpecialEffectDispStr show to the local player.
 */
using System;
using System.Text;
using System.Collections.Generic;
using PELDETRO.OwnerVersus.Result;

namespace PELDETRO.Net
{
	/// <summary>
	/// Fields have protected setters, so outside subclasses only Parse, the Reset methods and the
	/// tutorial builders change them once the object exists.
	/// </summary>
	public class GameScore : IMsgPack
	{
		#region Properties

		//	リーグID
		public int PennantId { get; protected set; }
		//	試合番号
		public int GamesPlayed { get; protected set; }
		//	ホーム選手ID
		public int HomePlayerId { get; protected set; }
		//	先攻NPC区分
		public int FastNpcFlag { get; protected set; }
		//	先攻選手ID
		public int FastPlayerId { get; protected set; }
		//	先攻チーム名
		public string FastTeamName { get; protected set; }
		//	先攻チーム名省略
		public string FastAbbreviatedTeamName { get; protected set; }
		//	先攻団ID
		public int FastFunTeamId { get; protected set; }
		//	先攻キャプテンカードID
		public ulong FastLeaderCardId { get; protected set; }
		//	後攻NPC区分
		public int LastNpcFlag { get; protected set; }
		//	後攻選手ID
		public int LastPlayerId { get; protected set; }
		//	後攻チーム名
		public string LastTeamName { get; protected set; }
		//	後攻チーム名省略
		public string LastAbbreviatedTeamName { get; protected set; }
		//	後攻団ID
		public int LasstFunTeamId { get; protected set; }
		//	後攻キャプテンカードID
		public ulong LastLeaderCardId { get; protected set; }
		//	先攻得点
		public string FastScore { get; protected set; }
		//	後攻得点
		public string LastScore { get; protected set; }
		//	先攻安打
		public string FastHit { get; protected set; }
		//	後攻安打
		public string LastHit { get; protected set; }
		//	先攻エラー
		public string FastError { get; protected set; }
		//	後攻エラー
		public string LastError { get; protected set; }
		//	先攻イニング別YP
		public string FastInningYp { get; protected set; }
		//	後攻イニング別YP
		public string LastInningYp { get; protected set; }
		//	先攻総得点
		public int FastPoint { get; protected set; }
		//	後攻総得点
		public int LastPoint { get; protected set; }
		//	先攻戦績
		public string FastRecord { get; protected set; }
		//	後攻戦績
		public string LastRecord { get; protected set; }
		//	勝ち投手
		public string WinPlayersTemplateId { get; protected set; }
		//	セーブ投手
		public string SavesPlayersTemplateId { get; protected set; }
		//	負け投手
		public string LossesPlayersTemplateId { get; protected set; }
		//	先攻本塁打
		public string FastHomeRuns { get; protected set; }
		//	後攻本塁打
		public string LastHomeRuns { get; protected set; }
		//	先攻投手
		public string FastPitcher { get; protected set; }
		//	後攻投手
		public string LastPitcher { get; protected set; }
		//	先攻獲得YP
		public string FastGainYp { get; protected set; }
		//	後攻獲得YP
		public string LastGainYp { get; protected set; }
		//	先攻カラー
		public string FastTeamColor { get; protected set; }
		//	後攻カラー
		public string LastTeamColor { get; protected set; }
		//	先攻獲得YP（特訓の効果加算：特訓しなかった場合は`0`）
		public int FastSpecialEffectGainYp { get; protected set; }
		//	後攻獲得YP（特訓の効果加算：特訓しなかった場合は`0`）
		public int LastSpecialEffectGainYp { get; protected set; }
		//	先攻獲得SP（特訓の効果加算：特訓しなかった場合は`0`）
		public int FastSpecialEffectGainSp { get; protected set; }
		//	後攻獲得SP（特訓の効果加算：特訓しなかった場合は`0`）
		public int LastSpecialEffectGainSp { get; protected set; }
		//	先攻獲得EP（特訓の効果加算：特訓しなかった場合は`0`）
		public int FastSpecialEffectGainEp { get; protected set; }
		//	後攻獲得EP（特訓の効果加算：特訓しなかった場合は`0`）
		public int LastSpecialEffectGainEp { get; protected set; }
		//	先攻獲得応援団（特訓の効果加算：特訓しなかった場合は`0`）
		public int FastSpecialEffectGainFan { get; protected set; }
		//	後攻獲得応援団（特訓の効果加算：特訓しなかった場合は`0`）
		public int LastSpecialEffectGainFan { get; protected set; }
		//	先攻獲得メダル（特訓の効果加算：特訓しなかった場合は`0`）
		public int FastSpecialEffectGainMedal { get; protected set; }
		//	後攻獲得メダル（特訓の効果加算：特訓しなかった場合は`0`）
		public int LastSpecialEffectGainMedal { get; protected set; }
		//	先攻のリーダーが覚醒か
		public bool IsBurstFastLeader { get; private set; }
		//	後攻のリーダーが覚醒か
		public bool IsBurstLastLeader { get; private set; }
		//	先攻が自チームか
		public bool IsMyTeamFast { get { return FastNpcFlag  == 0 && FastPlayerId == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId; } }

		#endregion


		#region Methods

		/// <summary>
		/// マスタ情報で初期化。
		/// </summary>
		/// <param name="obj">オブジェクト配列。</param>
		public void Parse( object[] obj )
		{
			// A null array is rejected at once. A shorter array fails later with an index error,
			// because Parse reads 48 entries by position.
			if (obj == null) {
				throw new ArgumentNullException();
			}
			// index walks the array in wire order, so adding, removing or reordering any line
			// below shifts every later field. Numbers go through Convert, and text arrives as
			// UTF-8 byte arrays.
			Int32 index = 0;
			this.PennantId				= Convert.ToInt32(obj[index++]);
			this.GamesPlayed			= Convert.ToInt32(obj[index++]);
			this.HomePlayerId			= Convert.ToInt32(obj[index++]);
			this.FastNpcFlag			= Convert.ToInt32(obj[index++]);
			this.FastPlayerId			= Convert.ToInt32(obj[index++]);
			// Text fields use `as byte[]`, so an entry of another type becomes null, and
			// Encoding.GetString throws on null.
			this.FastTeamName			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastAbbreviatedTeamName = Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastFunTeamId			= Convert.ToInt32(obj[index++]);
			// Leader card ids are 64-bit unsigned and are read with Convert.ToUInt64, unlike the
			// other ids.
			this.FastLeaderCardId		= Convert.ToUInt64(obj[index++]);
			this.LastNpcFlag			= Convert.ToInt32(obj[index++]);
			this.LastPlayerId			= Convert.ToInt32(obj[index++]);
			this.LastTeamName			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastAbbreviatedTeamName = Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LasstFunTeamId			= Convert.ToInt32(obj[index++]);
			this.LastLeaderCardId		= Convert.ToUInt64(obj[index++]);
			// Scores, hits, errors and inning YP stay as the raw strings sent. Only the two totals
			// that follow are numeric.
			this.FastScore				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastScore				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastHit				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastHit				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastError				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastError				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastInningYp			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastInningYp			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastPoint				= Convert.ToInt32(obj[index++]);
			this.LastPoint				= Convert.ToInt32(obj[index++]);
			this.FastRecord				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastRecord				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.WinPlayersTemplateId	= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.SavesPlayersTemplateId	= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LossesPlayersTemplateId = Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastHomeRuns			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastHomeRuns			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastPitcher			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastPitcher			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastGainYp				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastGainYp				= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.FastTeamColor			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			this.LastTeamColor			= Encoding.UTF8.GetString(obj[index++] as byte[]);
			// The ten special-effect gains come last, fast then last for each kind. The private
			// SpecialEffect properties choose between each pair.
			this.FastSpecialEffectGainYp = Convert.ToInt32(obj[index++]);
			this.LastSpecialEffectGainYp = Convert.ToInt32(obj[index++]);
			this.FastSpecialEffectGainSp = Convert.ToInt32(obj[index++]);
			this.LastSpecialEffectGainSp = Convert.ToInt32(obj[index++]);
			this.FastSpecialEffectGainEp = Convert.ToInt32(obj[index++]);
			this.LastSpecialEffectGainEp = Convert.ToInt32(obj[index++]);
			this.FastSpecialEffectGainFan = Convert.ToInt32(obj[index++]);
			this.LastSpecialEffectGainFan = Convert.ToInt32(obj[index++]);
			this.FastSpecialEffectGainMedal = Convert.ToInt32(obj[index++]);
			this.LastSpecialEffectGainMedal = Convert.ToInt32(obj[index++]);
		}

		/// <summary>
		/// 指定した特訓演出タイプを表示すべきかどうか。
		/// </summary>
		/// <param name="seType">特訓演出の種類。</param>
		/// <returns>表示すべき時はtrue。</returns>
		public bool IsDispSpecialEffect(SpecialEffectType seType)
		{
			// Each case defers to the matching IsDisp property. That property is true only when
			// the selected side's gain is above zero, so zero or negative gains hide the effect.
			// Any enum value outside the five known kinds yields false.
			switch (seType) {
			case SpecialEffectType.YP:
				return this.IsDispSpecialEffectYP;
			case SpecialEffectType.SP:
				return this.IsDispSpecialEffectSP;
			case SpecialEffectType.EP:
				return this.IsDispSpecialEffectEP;
			case SpecialEffectType.Fan:
				return this.IsDispSpecialEffectFan;
			case SpecialEffectType.Medal:
				return this.IsDispSpecialEffectMedal;
			default:
				return false;
			}
		}

		/// <summary>
		/// 指定した特訓演出の表示文字列を返す。
		/// </summary>
		/// <param name="seType">特訓演出の種類。</param>
		/// <returns>表示文字列。</returns>
		public string SpecialEffectDispStr(SpecialEffectType seType)
		{
			// For YP, SP, EP and Fan the amount is followed by a localized unit, e.g. a YP gain of
			// 30 gives "30" plus the YP unit text. Medal instead uses its localized text as a
			// format string with the amount in {0}.
			switch (seType) {
			case SpecialEffectType.YP:
				return string.Format("{0}{1}", this.SpecialEffectYP, Localization.instance["SCOREBOARD_SPECIAL_EFFECT_UNIT_YP"]);
			case SpecialEffectType.SP:
				return string.Format("{0}{1}", this.SpecialEffectSP, Localization.instance["SCOREBOARD_SPECIAL_EFFECT_UNIT_SP"]);
			case SpecialEffectType.EP:
				return string.Format("{0}{1}", this.SpecialEffectEP, Localization.instance["SCOREBOARD_SPECIAL_EFFECT_UNIT_EP"]);
			case SpecialEffectType.Fan:
				return string.Format("{0}{1}", this.SpecialEffectFan, Localization.instance["SCOREBOARD_SPECIAL_EFFECT_UNIT_FAN"]);
			case SpecialEffectType.Medal:
				return string.Format(Localization.instance["SCOREBOARD_SPECIAL_EFFECT_MEDAL"], this.SpecialEffectMedal);
			// An unknown kind gives an empty string rather than an exception.
			default:
				return string.Empty;
			}
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// YPの特訓演出を表示するかどうか。
		/// </summary>
		bool IsDispSpecialEffectYP { get { return (this.SpecialEffectYP > 0); } }
		/// <summary>
		/// YPの特訓増加分。
		/// </summary>
		int SpecialEffectYP { get { return IsMyTeamFast ? FastSpecialEffectGainYp : LastSpecialEffectGainYp; } }
		/// <summary>
		/// SPの特訓演出を表示するかどうか。
		/// </summary>
		bool IsDispSpecialEffectSP { get { return (this.SpecialEffectSP > 0); } }
		/// <summary>
		/// SPの特訓増加分。
		/// </summary>
		int SpecialEffectSP { get { return IsMyTeamFast ? FastSpecialEffectGainSp : LastSpecialEffectGainSp; } }
		/// <summary>
		/// EPの特訓演出を表示するかどうか。
		/// </summary>
		bool IsDispSpecialEffectEP { get { return (this.SpecialEffectEP > 0); } }
		/// <summary>
		/// EPの特訓増加分。
		/// </summary>
		int SpecialEffectEP { get { return IsMyTeamFast ? FastSpecialEffectGainEp : LastSpecialEffectGainEp; } }
		/// <summary>
		/// ファンの特訓演出を表示するかどうか。
		/// </summary>
		bool IsDispSpecialEffectFan { get { return (this.SpecialEffectFan > 0); } }
		/// <summary>
		/// ファンの特訓増加分。
		/// </summary>
		int SpecialEffectFan { get { return IsMyTeamFast ? FastSpecialEffectGainFan : LastSpecialEffectGainFan; } }
		/// <summary>
		/// メダルの特訓演出を表示するかどうか。
		/// </summary>
		bool IsDispSpecialEffectMedal { get { return (this.SpecialEffectMedal > 0); } }
		/// <summary>
		/// メダルの特訓増加分。
		/// </summary>
		int SpecialEffectMedal { get { return IsMyTeamFast ? FastSpecialEffectGainMedal : LastSpecialEffectGainMedal; } }
		/// <summary>
		/// 先行と後攻のチーム基本情報をリセットする。
		/// ペナントレースの時に呼ぶと不整合が起きるのでマスタになっていた時のみ。
		/// </summary>
		public void ResetPlayersBaseInfo()
		{
			// 先攻処理
			RocPennantTeamInfo fie = PennantHelper.GetTeamInfoFromCache(this.PennantId, this.FastPlayerId, this.FastNpcFlag);
			// If the cache has no entry for the fast side, the method returns at once and neither
			// side is updated.
			if (fie == null) {
				return;
			}
			
			this.FastTeamName = fie.TeamName;
			this.FastFunTeamId = fie.FunTeamId;
			this.FastAbbreviatedTeamName = fie.AbbreviatedTeamName;
			// A leader counts as burst when the cached team's AbExpCount is above zero.
			this.IsBurstFastLeader = fie.AbExpCount > 0;

			// 後攻処理
			fie = PennantHelper.GetTeamInfoFromCache(this.PennantId, this.LastPlayerId, this.LastNpcFlag);
			// If only the last side is missing, the fast side keeps its new values and the last
			// side keeps what Parse set.
			if (fie == null) {
				return;
			}
			
			this.LastTeamName = fie.TeamName;
			this.LasstFunTeamId = fie.FunTeamId;
			this.LastAbbreviatedTeamName = fie.AbbreviatedTeamName;
			this.IsBurstLastLeader = fie.AbExpCount > 0;
		}

		/// <summary>
		/// ミッション進行で使われた時のみ、先行か後攻のスコアボード基本情報をリセット。
		/// </summary>
		public void ResetPlayersBaseInfoFromMission()
		{
			// Both flags are cleared first, so a side that is not the local player never keeps an
			// earlier burst state.
			IsBurstFastLeader = false;
			IsBurstLastLeader = false;
			MyUserInfo mui = YTSApp.SharedInstance.MyUser;
			int pid = mui.Info.Static.PlayerId;
			bool isBurst = mui.CardList.LeaderCard.IsBurst;
			// Only a non-NPC side whose player id equals the local player's takes the leader
			// card's burst state. The fast side is checked first. If the player is on neither
			// side, both flags stay false.
			if (pid == FastPlayerId && FastNpcFlag == 0) {
				IsBurstFastLeader = isBurst;
			} else if (pid == LastPlayerId && LastNpcFlag == 0) {
				IsBurstLastLeader = isBurst;
			}
		}

		/// <summary>
		/// RAID Battle Result画面で使われた時のみ、先行か後攻のスコアボード基本情報をリセット。
		/// </summary>
		public void ResetPlayersBaseInfoFromRaid()
		{
			// Same steps as the mission variant: both flags are cleared, then at most one side,
			// fast first, takes the local leader card's burst state.
			IsBurstFastLeader = false;
			IsBurstLastLeader = false;
			MyUserInfo mui = YTSApp.SharedInstance.MyUser;
			int pid = mui.Info.Static.PlayerId;
			bool isBurst = mui.CardList.LeaderCard.IsBurst;
			if (pid == FastPlayerId && FastNpcFlag == 0) {
				IsBurstFastLeader = isBurst;
			} else if (pid == LastPlayerId && LastNpcFlag == 0) {
				IsBurstLastLeader = isBurst;
			}
		}

		/// <summary>
		/// スコアボード先行後攻の「先行」を自選手にする。
		/// </summary>
		public void ResetFastLast()
		{
			// The fast side becomes the local non-NPC player, so IsMyTeamFast turns true. The last
			// side gets player id 0 and NPC flag 0. Names, scores and the other fields keep their
			// current values.
			int notNpcFlag = 0;
			RocPlayerSync pSync = YTSApp.SharedInstance.MyUser.Info.Static;
			HomePlayerId = 0;
			FastNpcFlag = notNpcFlag;
			FastPlayerId = pSync.PlayerId;
			LastNpcFlag = 0;
			LastPlayerId = 0;
		}

		/// <summary>
		/// 先行と後攻のチーム基本情報をリセットする。
		/// </summary>
		/// <param name="data">オーナーバーサス結果画面用データ</param>
		public void ResetPlayersBaseInfo(OwnerVersusResultData data)
		{
			// 先行処理
			this.FastTeamName			 = data.MyTeamName;
			// The fast side is always filled from the My fields and the last side from the
			// Opponent fields, whatever the current ids say. Player ids and NPC flags are not
			// changed.
			this.FastFunTeamId			 = data.MyFunTeamID;
			this.FastAbbreviatedTeamName = data.MyAbbreviatedTeamName;
			this.FastLeaderCardId		 = data.MyLeaderCardID;
			this.IsBurstFastLeader		 = data.IsBurstMyLeader;

			// 後攻処理
			this.LastTeamName			 = data.OpponentTeamName;
			this.LasstFunTeamId			 = data.OpponentFunTeamID;
			this.LastAbbreviatedTeamName = data.OpponentAbbreviatedTeamName;
			this.LastLeaderCardId		 = data.OpponentLeaderCardID;
			this.IsBurstLastLeader		 = data.IsBurstOpponentLeader;

			// 戦績設定
			int gameCount = data.GameCount;
			// FastRecord counts all gameCount games, and LastRecord counts one fewer. E.g. with
			// gameCount 3, MyScore 3,1,2 and OpponentScore 1,1,4, FastRecord is "1,1,1".
			// LastRecord, over the first two games, is "1,0,1".
			this.FastRecord = GetRecordStr(data, gameCount);
			this.LastRecord = GetRecordStr(data, gameCount-1);
		}

		/// <summary>
		/// Builds "wins,losses,draws" by comparing MyScore with OpponentScore game by game over the
		/// first gameCount entries, always from the My side's view.
		/// </summary>
		private string GetRecordStr(OwnerVersusResultData data, int gameCount)
		{
			int win = 0;
			int lost = 0;
			int draw = 0;
			// A count of zero or less, or above MaxGameNum, skips the loop and gives "0,0,0". So
			// gameCount 1 makes LastRecord "0,0,0". Within range, both score arrays must hold at
			// least gameCount entries.
			if (0 < gameCount && gameCount <= OwnerVersusResultData.MaxGameNum) {
				for (int i = 0; i < gameCount; i++) {
					// A higher My score counts as a win, a lower one as a loss, and equal scores
					// as a draw.
					if (data.MyScore[i] > data.OpponentScore[i]) {
						win++;
					}
					else if (data.MyScore[i] < data.OpponentScore[i]) {
						lost++;
					}
					else {
						draw++;
					}
				}
			}

			StringBuilder sb = new StringBuilder();
			return sb.Append(win).Append(",").Append(lost).Append(",").Append(draw).ToString();
		}

		// チュートリアル用
		public void UpdateTutorialDataFromTemplate_1()
		{
			// The first tutorial uses the first game-control row and the scoreboard row whose
			// scoreboard_id is 1. That row must exist, since Array.Find returns the default value
			// when nothing matches.
			Tm_game_control_list gameInfo = YTSApp.SharedInstance.ParamManager.GetParam<Tm_game_control>().items[ 0 ];
			Tm_scoreboard_control_list scoreboardInfo = Array.Find( YTSApp.SharedInstance.ParamManager.GetParam<Tm_scoreboard_control>().items,
																	( i ) => i.scoreboard_id == 1 );

			this.UpdateTutorialDataFromTemplate( gameInfo, scoreboardInfo );
		}

		// チュートリアル用
		public void UpdateTutorialDataFromTemplate_2()
		{
			// Same as the first tutorial, but with the second game-control row and scoreboard_id
			// 2.
			Tm_game_control_list gameInfo = YTSApp.SharedInstance.ParamManager.GetParam<Tm_game_control>().items[ 1 ];
			Tm_scoreboard_control_list scoreboardInfo = Array.Find( YTSApp.SharedInstance.ParamManager.GetParam<Tm_scoreboard_control>().items,
																	( i ) => i.scoreboard_id == 2 );			
			
			this.UpdateTutorialDataFromTemplate( gameInfo, scoreboardInfo );
		}


		// チュートリアル用
		private void UpdateTutorialDataFromTemplate( Tm_game_control_list gameInfo, Tm_scoreboard_control_list scoreboardInfo )
		{
			// 基本情報
			bool ownTeamIsFast						= gameInfo.IsMyTeamFast;
			// ownTeamIsFast picks which side gets the local player's id, names, fan team and
			// leader card. The other side gets id 0 and the secretary values from gameInfo. Both
			// NPC flags are 0, so IsMyTeamFast follows ownTeamIsFast whenever the local player id
			// is nonzero.
			RocPlayerSync mySync					= YTSApp.SharedInstance.MyUser.Info.Static;
			this.FastNpcFlag						= 0;
			this.FastPlayerId						= ownTeamIsFast ?	mySync.PlayerId				: 0;
			this.FastTeamName						= ownTeamIsFast ?	mySync.TeamName				: gameInfo.secretary_team_name;
			this.FastAbbreviatedTeamName			= ownTeamIsFast ?	mySync.AbbreviatedTeamName	: gameInfo.short_team_name;
			this.FastFunTeamId						= ownTeamIsFast ?	mySync.FunTeamId			: gameInfo.secretary_team_id;
			this.FastLeaderCardId					= ownTeamIsFast ?	mySync.LeaderCardId			: gameInfo.secretary_leader_card_id;
			this.LastNpcFlag						= 0;
			this.LastPlayerId						= ownTeamIsFast ?	0							: mySync.PlayerId;
			this.LastTeamName						= ownTeamIsFast ?	gameInfo.secretary_team_name: mySync.TeamName;
			this.LastAbbreviatedTeamName			= ownTeamIsFast ?	gameInfo.short_team_name	: mySync.AbbreviatedTeamName;
			this.LasstFunTeamId						= ownTeamIsFast ?	gameInfo.secretary_team_id	: mySync.FunTeamId;
			this.LastLeaderCardId					= ownTeamIsFast ?	gameInfo.secretary_leader_card_id : mySync.LeaderCardId;			
			// 勝敗
			this.FastScore							= ownTeamIsFast ?	scoreboardInfo.my_ining_score : scoreboardInfo.secretary_ining_score;
			// The total is derived from the per-inning score string just chosen, so FastScore must
			// be set before this line, as LastScore must be before the LastPoint line.
			this.FastPoint							= scoreboardInfo.GetTotalScoreFromScoreStr( this.FastScore );
			this.FastHit							= ownTeamIsFast ?	scoreboardInfo.my_ining_hit : scoreboardInfo.secretary_ining_hit;
			this.FastError							= ownTeamIsFast ?	scoreboardInfo.my_ining_error : scoreboardInfo.secretary_ining_error;
			this.LastScore							= ownTeamIsFast ?	scoreboardInfo.secretary_ining_score : scoreboardInfo.my_ining_score;
			this.LastPoint							= scoreboardInfo.GetTotalScoreFromScoreStr( this.LastScore );
			this.LastHit							= ownTeamIsFast ?	scoreboardInfo.secretary_ining_hit : scoreboardInfo.my_ining_hit;
			this.LastError							= ownTeamIsFast ?	scoreboardInfo.secretary_ining_error : scoreboardInfo.my_ining_error;
			// Win, save and loss pitcher strings do not depend on which side the player is on.
			this.WinPlayersTemplateId				= scoreboardInfo.WinPitcherInfoStr;
			this.SavesPlayersTemplateId				= scoreboardInfo.SavePitcherInfoStr;
			this.LossesPlayersTemplateId			= scoreboardInfo.LosePitcherInfoStr;
			// Home-run and pitcher strings are swapped by side in the same way as the team fields.
			if ( ownTeamIsFast ) {
				this.FastHomeRuns					= scoreboardInfo.GetMyTeamHomerInfoStr();
				this.FastPitcher					= scoreboardInfo.GetMyTeamPitcherRelayIDStr();
				this.LastHomeRuns					= scoreboardInfo.GetSecretaryTeamHomerInfoStr();
				this.LastPitcher					= scoreboardInfo.GetSecretaryTeamPitcherRelayStr();
			} else {
				this.FastHomeRuns					= scoreboardInfo.GetSecretaryTeamHomerInfoStr();
				this.FastPitcher					= scoreboardInfo.GetSecretaryTeamPitcherRelayStr();
				this.LastHomeRuns					= scoreboardInfo.GetMyTeamHomerInfoStr();
				this.LastPitcher					= scoreboardInfo.GetMyTeamPitcherRelayIDStr();
			}
			// 色
			string fastTeamColor					= ownTeamIsFast ? gameInfo.my_team_color : gameInfo.secretary_team_color;
			// Both colors pass through EliminateZeroOfTeamColor, which drops zero components.
			this.FastTeamColor						= EliminateZeroOfTeamColor( fastTeamColor );
			string lastTeamColor					= ownTeamIsFast ? gameInfo.secretary_team_color : gameInfo.my_team_color;
			this.LastTeamColor						= EliminateZeroOfTeamColor( lastTeamColor );
			// 未使用
			this.PennantId							= 0;
			// Fields with no tutorial source get fixed values: ids 0, nine zero inning YPs per
			// side, empty records and a gain YP of "0". The special-effect gains and burst flags
			// are not touched and keep whatever they held.
			this.GamesPlayed						= 0;
			this.HomePlayerId						= 0;
			this.FastInningYp						= "0,0,0,0,0,0,0,0,0";
			this.FastRecord							= string.Empty;
			this.LastInningYp						= "0,0,0,0,0,0,0,0,0";
			this.LastRecord							= string.Empty;
			this.FastGainYp							= "0";
			this.LastGainYp							= "0";
		}
		
		// チュートリアル用
		private string EliminateZeroOfTeamColor( string teamColor )
		{
			List<string> colorList = new List<string>();
			// teamColor must be non-null, since it is split on commas directly.
			string[] rgb = teamColor.Split( ',' );
			foreach ( string item in rgb ) {
				int number;
				// Entries that are not integers and entries equal to 0 are skipped. E.g.
				// "255,0,128" becomes "255,128", and "0,0,0" becomes an empty string.
				if ( int.TryParse( item, out number ) ) {
					if ( number != 0 ) {
						colorList.Add( number.ToString() );
					}
				}
			}			
			return string.Join( ",", colorList.ToArray() );
		}

		#endregion


		/// <summary>
		/// Each value selects which pair of special-effect gain fields IsDispSpecialEffect and
		/// SpecialEffectDispStr read.
		/// </summary>
		public enum SpecialEffectType
		{
			/// <summary>
			/// YP
			/// </summary>
			YP,
			/// <summary>
			/// SP
			/// </summary>
			SP,
			/// <summary>
			/// EP
			/// </summary>
			EP,
			/// <summary>
			/// ファン
			/// </summary>
			Fan,
			/// <summary>
			/// メダル
			/// </summary>
			Medal,
		}
	}
}
