/*
 * Holds the state that every burst challenge phase shares, and runs the server call that performs
 * the challenge. The constructor works out the attempt count, the Ixceed cash cost, the ticket
 * cost and the spare ticket count from master parameters and the user's ticket total.
 * GoNextSequence is the only way NowSequence changes. Each successful move raises
 * GoNextScreenEvent, so a listener can rebuild the screen for the new sequence. Moving into Effect
 * sends the request first and stores the outcome in IsSuccess and AwakenPlayerInfo. Cost settings
 * are looked up once per instance and cached in m_costInfo.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO.BurstChallenge
{
	/// <summary>
	/// バーストチャレンジの各フェーズで共有するデータ
	/// </summary>
	public class BurstChallengeData
	{
		/// <summary>
		/// 催脳回数の上限
		/// </summary>
		public const int MAX_CHALLENGE_COUNT = 5;

		/// <summary>
		/// 利用する催脳コスト設定.
		/// </summary>
		private Tm_challenge_cost_control_list m_costInfo;

		/// <summary>
		/// 競技API実行完了時に実行するデリゲート.
		/// </summary>
		public event Action GoNextScreenEvent;

		/// <summary>
		/// 現在表示中のシーケンス
		/// </summary>
		public Sequence NowSequence { get; private set; }

		/// <summary>
		/// 催脳の実行モード
		/// </summary>
		public ExecMode Mode { get; set; }

		/// <summary>
		/// 催脳にチケットを使うかどうか
		/// </summary>
		public bool IsUseTicket { get; set; }

		/// <summary>
		/// 催脳対象の選手情報
		/// </summary>
		public OwnPlayerCard TargetPlayerInfo { get; private set; }

		/// <summary>
		/// アビリティ取得した選手の情報
		/// </summary>
		public OwnPlayerCard AwakenPlayerInfo { get; private set; }

		/// <summary>
		/// 使用するイクシードキャッシュ数量
		/// </summary>
		public int UseYCPoint { get; private set; }

		/// <summary>
		/// 使用するチケット数量
		/// </summary>
		public int UseTicketValue { get; private set; }

		/// <summary>
		/// 現在参加権のチケット所有数量
		/// </summary>
		public int HaveNowTicketValue { get; private set; }

		/// <summary>
		/// 何回目のバーストかを保存する場所
		/// </summary>
		public int Count { get; private set; }

		/// <summary>
		/// 催脳できる回数上限
		/// </summary>
		public int MaxArousalNum
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// 催脳が成功したかどうか
		/// </summary>
		public bool IsSuccess { get; private set; }

		/// <summary>
		/// ミッションから起動したかどうか
		/// </summary>
		public bool IsBootFromMission { get; private set; }

		/// <summary>
		/// チケットが有効に使用できるか
		/// </summary>
		public bool IsValidUseTicket { get; private set; }

		/// <summary>
		/// チケットが足りるか
		/// </summary>
		public bool IsEnoughTicket { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BurstChallengeData(YTSScene bootScene, OwnPlayerCard target, int now, int max)
		{
			// 起動方法
			IsBootFromMission = (bootScene == YTSScene.Mission);

			// チケット初期化
			IsUseTicket = false;

			// ターゲットの選手情報
			TargetPlayerInfo = target;

			// 結果として入手した選手の情報
			AwakenPlayerInfo = null;

			// 催脳回数
			Count = now;
			// When the caller reports the current count equal to its maximum, Count is forced to
			// MAX_CHALLENGE_COUNT. For example, now 3 and max 3 give Count 5. Count has to be
			// final before the cost lookups below, because they are keyed by it.
			if (now == max)
			{
				Count = MAX_CHALLENGE_COUNT; // 最大催脳回数は5のため、最大値の場合は値を引き上げる
			}

			// イクシードキャッシュの消費数量
			UseYCPoint = GetUseYCValue();

			// チケットの消費数量
			Tm_challenge_use_item_control_list itemControl = PELDETRO.Net.YTSParams.GetChallengeUseItemControl(TargetPlayerInfo.RarityRaw, Count);
			// A missing item-control row is marked with -1, so IsValidUseTicket on the next line
			// becomes false and tickets can't be chosen.
			UseTicketValue = (itemControl != null) ? itemControl.count : -1;
			IsValidUseTicket = (UseTicketValue == -1) ? false : true;

			// チケットの所持数
			int priceOfTotal = YTSApp.SharedInstance.MyUser.Info.Static.SpecialCoachingTicketCount;
			// The tickets reserved for mission participation are subtracted from the total owned.
			// For example, 8 owned and 3 reserved give HaveNowTicketValue 5.
			int priceOfUseForMission = GetParticipationTicketValue();
			HaveNowTicketValue = priceOfTotal - priceOfUseForMission;
			// With 5 spare tickets and a cost of 4, this is true. Whenever tickets aren't valid it
			// is false, whatever the count.
			IsEnoughTicket = IsValidUseTicket ? (HaveNowTicketValue >= UseTicketValue) : false;

			// 催脳の成否
			IsSuccess = false;
		}

		/// <summary>
		/// 次のシーケンスに遷移する.
		/// </summary>
		/// <param name="nextSequence">遷移先のシーケンス.</param>
		/// @retval true  成功
		/// @retval false 失敗
		public void GoNextSequence(Sequence nextSequence, Action<bool> didEnd = null)
		{
			// On success NowSequence is updated and GoNextScreenEvent is raised before didEnd
			// runs. On failure only didEnd runs, and the sequence is left as it was.
			WillGoNextSequence(nextSequence, bSuccess =>
			{
				if (bSuccess)
				{
					NowSequence = nextSequence;
					if (GoNextScreenEvent != null)
					{
						GoNextScreenEvent();
					}
				}

				if (didEnd != null)
				{
					didEnd.Invoke(bSuccess);
				}
			});
		}

		/// <summary>
		/// 次のシーケンスに遷移する.
		/// </summary>
		private void WillGoNextSequence(Sequence nextSequence, Action<bool> didEnd)
		{
			// Top, Result, Share and Finish succeed at once. Effect waits for the server. Any
			// other value fails without changing anything.
			switch (nextSequence)
			{
				case Sequence.Top:
				case Sequence.Result:
				case Sequence.Share:
				case Sequence.Finish:
					didEnd.Invoke(true);
					break;

				case Sequence.Effect:
					ExecBurstChallenge(didEnd); // 催脳実行
					break;

				default:
					didEnd.Invoke(false);
					break;
			}
		}

		/// <summary>
		/// 催脳を実行する.
		/// </summary>
		private void ExecBurstChallenge(Action<bool> didEnd)
		{
			ReqApiExecAbilityExplosion request = NetCommand.REQ_API_EXEC_ABILITY_EXPLOSION.ToRequest() as ReqApiExecAbilityExplosion;
			request.type = (int)Mode;
			request.exec_type = IsBootFromMission ? 0 : 1;  // 0：ミッション、1：ミッション以外
			request.card_index = TargetPlayerInfo.Index;
			// Tickets are sent only when the user chose to use them. Otherwise the count sent is
			// 0.
			request.need_ticket_count = IsUseTicket ? UseTicketValue : 0;

			request.ConnectToServer(res =>
			{
				bool bSuccess = !res.IsError; // 成功判定
				// アイテム使用エラー処理
				if (!bSuccess)
				{
					// For these two item errors, a new controller and a new BurstChallengeData are
					// built, so the ticket choice starts over. The screen reopens with a return
					// path to the mission or the burst main screen. The mission path goes through
					// InitFromMission, which uses the default count of 1.
					if (res.ResultCode == ServerResultCode.ERR_ABILITY_EXPLOSION_NOT_TIME_ITEM_SUCCESS ||
						res.ResultCode == ServerResultCode.ERR_ABILITY_EXPLOSION_ITEM_SUCCESS_NEED_COUNT)
					{
						// 催脳設定を初期化して再度画面を開く
						BurstChallengeSController sc = MCScreenController.Create<BurstChallengeSController>();
						if (IsBootFromMission)
						{
							sc.InitFromMission(TargetPlayerInfo);
							YTSScreenNavigator.SharedInstance
								.GoToSceneBurstChallenge(
									sc,
									callback => { YTSScreenNavigator.SharedInstance.GoToSceneMission(true, callback); });
						}
						else
						{
							sc.InitFromBurstMain(TargetPlayerInfo, Count, MAX_CHALLENGE_COUNT);
							YTSScreenNavigator.SharedInstance
								.GoToSceneBurstChallenge(
									sc,
									callback =>
									{
										YTSScreenNavigator.SharedInstance
											.GoToSceneBurstMain(callback, PELDETRO.Burst.BurstMainScreen.Mode.Top);
									});
						}
					}

					// 催脳失敗
					didEnd.Invoke(false);
					return;
				}

				// The result object is looked up by its class code. A missing object gives a null
				// data value, which is handled below.
				RocCardAbilityExplosion data =
					res.ResultObjects.Find(i => i.Key == ServerClassCode.RocCardAbilityExplosion).Value as
					RocCardAbilityExplosion;
				// ROが空になる事が稀にあり、起きた場合はエラーダイアログを表示
				if (data == null)
				{
					YTSNetManager.DispInvalidROErrorDialog(() =>
						{
							didEnd.Invoke(false);
						});
					return;
				}

				// 催脳の判定
				IsSuccess = (data.Result != 0);

				// アビリティの取得が成功した場合　新しい選手情報作成
				if (IsSuccess)
				{
					AwakenPlayerInfo = new OwnPlayerCard(data.CardList[0]);
				}

				// bSuccess is true here even when the challenge itself failed, because it only
				// reports that the request went through. IsSuccess carries the outcome. The ticket
				// flag is cleared after the callback, so the callback still sees it set.
				didEnd.Invoke(bSuccess);

				// チケットの利用をリセットする.
				IsUseTicket = false;
			});
		}

		/// <summary>
		/// 催脳に使用するイクシードキャッシュ量を取得する.
		/// </summary>
		/// @retval 催脳に使用するイクシードキャッシュ量.
		/// @retval エラーの場合は200.
		private int GetUseYCValue()
		{
			Tm_challenge_cost_control_list costInfo = GetCostInfo();
			if (costInfo == null)
			{
				// 200 is returned when no cost setting can be found.
				return 200;
			}

			// Mission launches and burst-main launches read different cost columns from the same
			// setting.
			return IsBootFromMission ? costInfo.use_value_yc_mission : costInfo.use_value_yc_ab_explosion;
		}

		/// <summary>
		/// 催脳に使用する参加権数を取得する.
		/// </summary>
		/// @retval 催脳に使用する参加権数.
		/// @retval エラーの場合は0.
		private int GetParticipationTicketValue()
		{
			Tm_challenge_cost_control_list costInfo = GetCostInfo();
			if (costInfo == null)
			{
				// With no setting found, nothing is reserved, so every owned ticket counts as
				// spare.
				return 0;
			}
			return costInfo.use_value_special_guidance_tickets;
		}

		/// <summary>
		/// 催脳コスト設定を作成する.
		/// </summary>
		/// @retval 催脳コスト設定.
		/// @retval エラーの場合はnull.
		private Tm_challenge_cost_control_list GetCostInfo()
		{
			// 作成済み
			if (m_costInfo != null)
			{
				return m_costInfo;
			}

			// 期間外の場合は再起動
			Tm_ab_explosion_control_list next = YTSParams.GetNowAbExplosionControl();
			// With no active period, a system dialog appears and the app reboots when it is
			// closed. Null is returned at once, so callers fall back to their defaults.
			if (next == null)
			{
				CommonDialogFactory
					.CreateSystemWithClose()
					.Init(Localization.instance["BURST_CHALLENGE_ERROR_OUT_OF_TERM"], () => { YTSApp.SharedInstance.Reboot(); });
				return null;
			}

			// The setting is keyed by the active period's id and the current Count.
			Tm_challenge_cost_control_list ret = YTSParams.GetChallnegeCostControl(next.ab_explosion_id, Count);
			if (ret == null)
			{
				return null;
			}
			m_costInfo = ret;

			return m_costInfo;
		}
	}
}
