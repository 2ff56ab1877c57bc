/*
 * Asks with a yes/no system dialog whether to open the secretary wish scene, but only when
 * SecretaryWishHelper.IsExistNotAchievedQuest is true. didEnd runs right away when that flag is
 * false, after No, or when the scene move reports failure. A successful move leaves didEnd
 * uncalled.
 */
using System;
using PELDETRO;
using PELDETRO.SecretaryWish;

/// <summary>
/// 秘書のお願い(クエスト)を達成した時のお知らせ.
/// 達成通知(IconNoticeKind.QuestClear)が立っていれば、お願い画面へ行くかを聞く.
/// </summary>
public static class Dialog_SecretaryWishAchievement
{
	/// <summary>
	/// 達成したお願いがあればダイアログを出す. 出さない時・「いいえ」の時に didEnd を呼ぶ.
	/// </summary>
	public static void DispIfNecessary(Action didEnd)
	{
		if (!SecretaryWishHelper.IsExistNotAchievedQuest)
		{
			didEnd();
			return;
		}

		View_DialogYesNo dialog = CommonDialogFactory.CreateSystemWithYesNo();
		dialog.Init(Localization.instance["SECRETARY_WISH_ACHIEVEMENT"]);
		dialog.DidTapYesEvent += () =>
		{
			UnityEngine.Object.Destroy(dialog.gameObject);
			YTSScreenNavigator.SharedInstance.GoToSceneSecretaryWish((bSuccess) =>
			{
				if (!bSuccess)
				{
					didEnd();
				}
			});
		};
		dialog.DidTapNoEvent += () =>
		{
			UnityEngine.Object.Destroy(dialog.gameObject);
			didEnd();
		};
	}
}
