/*
 * Shows the leader card and the visitor logo for an open game. It also keeps the card camera off
 * while the Dock navigates or its sub menu is open. `Init` supplies the mission data, and `Start`
 * waits for it. `Start` then hooks the Dock's delegate and events and loads the card 0.8 s later.
 * `OnDestroy` removes those hooks again.
 */
using UnityEngine;
using System.Collections;
using System;
using PELDETRO;

/// <summary>
/// ミッションミニビュー オープンゲーム表示用のプレビュー
/// </summary>
public class View_MissionMiniViewPreviewOpenGame : MCView
{
	public GameObject CardAnchor;
	public Camera CardCamera;
	
	private PELDETRO.Net.RocMission m_missionData;
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		Dock dock = Dock.SharedInstance;
		if (dock != null) {
			// The Dock delegate is cleared here no matter who set it last.
			dock.IsValidGoToDelegate = null;
			dock.DidGoToErrorEvent -= DidDockGoToError;
			dock.WillChangeSubMenuOpenEvent -= WillChangeDockSubMenuOpenEvent;
		}

		base.OnDestroy ();
	}

	/// <summary>
	/// Start()
	/// </summary>
	IEnumerator Start()
	{
		// `Start` waits here until `Init` has run. Without `Init`, the Dock is never hooked and
		// the card never loads.
		while (m_missionData == null) {
			yield return null;
		}
		
		// Dockを表示するとき、カードカメラは無効にする処理を追加
		Dock dock = Dock.SharedInstance;
		dock.IsValidGoToDelegate = IsValidGoToScene;
		dock.DidGoToErrorEvent += DidDockGoToError;
		dock.WillChangeSubMenuOpenEvent += WillChangeDockSubMenuOpenEvent;

        // The leader card is loaded 0.8 s after the hooks are set, through `Invoke` by method
        // name.
        this.Invoke("LoadCard", 0.8f);
	}

    private void LoadCard()
    {
		// 選手カード(エース)獲得予定情報 YPとYC
		PELDETRO.OwnPlayerCard leaderCard = YTSApp.SharedInstance.MyUser.CardList.LeaderCard;

		// If the view has been destroyed before the asynchronous card arrives, the card is
		// destroyed instead of attached.
		CardLarge.Create(leaderCard, (CardLarge obj) => {
			if (IsDestroyed) {
				GameObject.Destroy(obj.gameObject);
				return;
			}

			MCUIManager.AddChild(CardAnchor, obj.gameObject);
		});
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(PELDETRO.Net.RocMission data)
	{
		m_missionData = data;

		InitInternalSprite();
		// The tutorial uses a fixed visitor logo sprite and skips `ParamInfo`.
		if (YTSApp.SharedInstance.IsTutorial == true) {
			this.Sprites["PetmarkVisitor"].spriteName = "Logo_19";
		} else {
			int visitorTeamId = m_missionData.ParamInfo.vs_v;
			this.Sprites["PetmarkVisitor"].spriteName = ((PELDETRO.TeamID)visitorTeamId).ToSpriteNameOfLogoS();
		}
	}

	/// <summary>
	/// カードと同時に表示されているフォーメーション画像のカメラの有効化設定
	/// </summary>
	public void SetCameraEnable(bool enable) {
		if (this.CardCamera != null) {
			this.CardCamera.camera.enabled = enable;
		}
	}

	void DidDockGoToError() {
		SetCameraEnable(true);
	}

	void WillChangeDockSubMenuOpenEvent(bool bOpen) {
		SetCameraEnable(!bOpen);
	}

	/// <summary>
	/// The camera is disabled before navigation is approved, so the card view is hidden during the
	/// scene change. `DidDockGoToError` turns it back on.
	/// </summary>
	void IsValidGoToScene(Action<bool> callback) {
		SetCameraEnable(false);
		callback(true);
	}
}
