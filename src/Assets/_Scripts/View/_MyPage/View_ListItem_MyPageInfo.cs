/*
 * Handles a tap on one my-page info button, choosing the action by NowType. Screen_MyPage creates
 * the button, calls Init with itself and subscribes ChangeSceneEvent, so raising it with true
 * hides the leader card and with false shows it again. The button is disabled on tap. It is
 * re-enabled when the navigation or request fails, when the login-bonus flow completes, or at once
 * for a type with no case.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.MyPage;
using PELDETRO.OwnerVersus;
using PELDETRO.Raid;


public class View_ListItem_MyPageInfo : MCView 
{
	//=================================================================================================
	//【定数】
	public enum Type
	{
		None					= 0,
		Friend					= 1,			// 友達
		Message					= 2,			// メッセージ
		PresentBox				= 3,			// プレゼントボックス
		Quiz					= 4,			// クイズ
		SecretaryWish			= 5,			// 秘書クエスト
		OwnerVersus				= 6,			// オーナーバトル
		Raid					= 7,
		LoginBonus				= 8,
	}

	//=================================================================================================
	//【Unity上設定】
	public View_ListItem_MyPageInfo.Type NowType = Type.None;



	//=================================================================================================
	//【メンバー】
	public System.Action<bool> ChangeSceneEvent;
	/// <summary>
	/// Set by Init; only the login-bonus case uses it directly.
	/// </summary>
	private Screen_MyPage m_screen;
	/////////////////////////////////////

	//=================================================================================================
	//【制御用関数】
	public void Init(Screen_MyPage screen)
	{
		m_screen = screen;
		InitInternalButton();
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnDestroy()
	{
		ChangeSceneEvent = null;
		base.OnDestroy ();
	}

	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////
	private void DidTap()
	{
		// Disabled first so a second tap cannot start another action while this one is pending.
		IsEnableButton = false;

		switch ( NowType )
		{
		// 	友達
		case Type.Friend:	
			// Each scene case follows the same pattern: announce leaving, navigate, and on failure
			// undo the announcement and re-enable the button. The IsDestroyed check stops a late
			// callback from touching this object.
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToSceneFriendList(bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			}, FriendListData.Mode.ReceiveRequest);
			break;

		//	メッセージ
		case Type.Message:
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToSceneUserPageSelf(UserPageData.Mode.MessageBoard, bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			});
			break;

		// プレゼントボックス
		case Type.PresentBox:
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToScenePresentBox(bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			});
			break;

		// クイズ
		case Type.Quiz:
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToSceneQuiz(bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			});
			break;

		// 秘書クエスト
		case Type.SecretaryWish:
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToSceneSecretaryWish(bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			});
			break;

		// オーナーバトル
		case Type.OwnerVersus:
			ChangeSceneEvent(true);
			YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			}, OwnerVersusScreen.Mode.Top);
			break;

		// レイドリザルト
		case Type.Raid:
			ChangeSceneEvent(true);
			// The raid scene gets a controller booted in result-list mode.
			var controller = MCScreenController.Create<RaidMainSController>();
			controller.BootMode = RaidScreen.Mode.ResultList;
			YTSScreenNavigator.SharedInstance.GoToSceneRaid(controller, bSuccess => {
				if (IsDestroyed) return;
				if (!bSuccess) {
					ChangeSceneEvent(false);
					IsEnableButton = true;
				}
			});
			break;

		// ログインボーナス
		case Type.LoginBonus:
			// There is no scene change here. The card is hidden directly through the screen while
			// bonus info is fetched with is_limited_day 0.
			m_screen.SetDispLeaderCard(false);
			var request = NetCommand.REQ_API_LOGIN_BONUS_GET_INFO.ToRequest() as ReqApiLoginBonusGetInfo;
			request.is_limited_day = 0;
			request.ConnectToServer(
				res => {
					if (IsDestroyed) return;

					// On error the card returns and the button can be tapped again.
					if (res.IsError) {
						m_screen.SetDispLeaderCard(true);
						IsEnableButton = true;
						return;
					}

					// The bonus flow runs on a controller added to the screen's object; its
					// completion callback restores the card and the button.
					var bonusController = m_screen.gameObject.AddComponent<LoginBonusSController>();
					bonusController.StartConfirmMyPageLoginFlow(() => {
						m_screen.SetDispLeaderCard(true);
						IsEnableButton = true;
					});
				});
			break;

		// None, and any value without a case, has no action, so the button is re-enabled at once.
		default:
			IsEnableButton = true;
			break;
		}
    }
}
