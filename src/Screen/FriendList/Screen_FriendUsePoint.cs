/*
 * Shows the player's cheer points and one row per cheer-point item entry, and spends points on a
 * tapped row through a server request. Create first runs the daily-reset cache update and builds
 * the view only when that succeeds. Each successful use rebuilds the rows from the refreshed
 * player info and opens a result dialog, whose retry repeats the same request.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 応援ポイントを使ってポイント(行動/試合/対戦)を回復する画面.
/// 回復できるアイテムは Tm_cheer_point_use_item_list の並び.
/// </summary>
public class Screen_FriendUsePoint : MCView
{
	public UIList List;

	private Action m_didClose;
	/// <summary>
	/// Set while a use request is waiting for its reply, so repeated taps send nothing until the
	/// reply arrives.
	/// </summary>
	private bool m_bButtonLock;

	/// <summary>
	/// 生成する. 応援ポイントの日替わりリセットを反映してから didCreate(成功したか, 画面) を呼ぶ.
	/// </summary>
	public static void Create(Action<bool, Screen_FriendUsePoint> didCreate, Action didClose)
	{
		PELDETRO.Raid.RaidHelper.RequestUpdateCacheDailyReset((bSuccess) =>
		{
			if (!bSuccess)
			{
				// On failure no view is created and didCreate receives null.
				didCreate(false, null);
				return;
			}
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load("_FriendList/Screen_FriendUsePoint") as GameObject) as GameObject;
			Screen_FriendUsePoint view = go.GetComponent<Screen_FriendUsePoint>();
			view.Init(didClose);
			didCreate(true, view);
		});
	}

	protected override void OnDestroy()
	{
		m_didClose = null;
		base.OnDestroy();
	}

	private void Init(Action didClose)
	{
		m_didClose = didClose;
		InitInternalLabel();
		InitInternalButton();
		UpdateDisp();
	}

	private void UpdateDisp()
	{
		RocPlayerSync info = YTSApp.SharedInstance.MyUser.Info.Static;
		Labels["PGM_CheerPoint"].text = info.CheerPoint.ToString() + "/" + info.CheerPointMax.ToString();
		Labels["PGM_Remaining"].text = string.Format(Localization.instance["MISSION_EMPTY_POINT_LEFT"], info.NumUsesCheerPoint);

		// Rows are rebuilt from scratch on every call, which is how a finished use refreshes each
		// row's enabled state.
		List.ClearItems(true);
		GameObject prefab = Resources.Load("_FriendList/ListItem_FriendUsePoint") as GameObject;
		foreach (Tm_cheer_point_use_item_list_list param in YTSApp.SharedInstance.ParamManager.GetParam<Tm_cheer_point_use_item_list>().items)
		{
			// Per-iteration copy, so each tap handler keeps its own entry.
			var target = param;
			var item = new Item(param.item_template_id);
			// E.g. 30 points against a cost of 50 disables the row; the value stays fixed until
			// the next rebuild.
			bool bEnable = !info.IsLimitUseCheerPoint && info.CheerPoint >= param.use_cheer_point;

			UIListItem listItem = List.CreateItem(prefab);
			MCSimpleView view = listItem.GetComponent<MCSimpleView>();
			view.InitLabel();
			view.InitSprite();
			view.InitButton();
			view.Labels["PGM_ItemName"].text = item.Name;
			view.Labels["PGM_UsePoint"].text = param.use_cheer_point.ToString();
			view.Sprites["ItemIcon"].spriteName = Item.GetSpriteName(param.item_template_id);
			view.Buttons["UseButton"].SetEnable(bEnable);
			listItem.DidTapEvent = (tapped, bPressed) =>
			{
				// Acts on release only.
				if (!bPressed && bEnable)
				{
					Use(target);
				}
			};
		}
		List.Reposition();
	}

	/// <summary>応援ポイントを使う</summary>
	private void Use(Tm_cheer_point_use_item_list_list param)
	{
		if (m_bButtonLock)
		{
			return;
		}
		m_bButtonLock = true;

		var req = NetCommand.REQ_API_USE_CHEER_POINT.ToRequest() as ReqApiUseCheerPoint;
		req.use_item_id = param.item_template_id;
		req.ConnectToServer((res) =>
		{
			// A reply that arrives after the view is gone is dropped.
			if (IsDestroyed)
			{
				return;
			}
			// Released before the error check, so a failed request can be tapped again.
			m_bButtonLock = false;
			if (res.IsError)
			{
				return;
			}

			UpdateDisp();
			Dialog_FriendList_UsePointResult.Open(new Item(param.item_template_id), (bRetry) =>
			{
				if (bRetry && !IsDestroyed)
				{
					// A retry passes through the lock and sends the same request again.
					Use(param);
				}
			});
		});
	}

	private void DidTapClose()
	{
		if (m_didClose != null)
		{
			m_didClose();
		}
		Destroy(gameObject);
	}
}
