using UnityEngine;

/// <summary>
/// ミッションミニビュー オープンゲーム 負け
/// </summary>
public class View_MissionMiniViewOpenGameLose : MonoBehaviour {
	public UIButtonMessage CardMixButton;

	//--------------------------------------------------------
	/// <summary>
	/// カード合成遷移イベント
	/// </summary>
	//--------------------------------------------------------
	private void DidTapCardMix()
	{
		//カード合成画面へ遷移
		YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixNormal, null, null);
	}
}
