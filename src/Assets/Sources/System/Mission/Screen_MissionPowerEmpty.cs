/*
 * Shows the stamina-empty screen. It has four recovery-item rows and a fifth row that spends cheer
 * points, and each row's use button is enabled or disabled from the player's current state. Create
 * loads and instantiates the prefab, then runs Init, which fills the label, sprite and button
 * lookups before it builds the item list and draws. UpdateDisp redraws every row and runs again
 * whenever RocPlayerSync.DidChangeEvent fires; OnDestroy detaches that handler. A confirmed use
 * dialog or the mission button destroys the screen.
 */
using PELDETRO;
using UnityEngine;

public class Screen_MissionPowerEmpty : MCView
{
	// Constants.

	// ボタン数.
	private const int ITEM_LIST_NUM = 4;

	// Members.

	// アイテム情報配列.
	private PELDETRO.Item[] m_itemList;
	// 応援ポイント使用アイテム情報.
	private PELDETRO.Net.Tm_cheer_point_use_item_list_list m_param;

	/**
	 * 外部から呼び出されるメソッド.
	 */

	/** Create.
	 */
	public static Screen_MissionPowerEmpty Create()
	{
		GameObject prefab = Resources.Load("_Mission/Screen_MissionPowerEmpty") as GameObject;
		GameObject obj = Instantiate(prefab) as GameObject;

		// Init is called here rather than from a Unity callback, so the setup happens before
		// Create returns the instance.
		Screen_MissionPowerEmpty screen = obj.GetComponent<Screen_MissionPowerEmpty>();
		screen.Init();

		return screen;
	}

	/** OnDestroy.
	 */
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Removing a handler that was never added has no effect on a C# event, so this also works
		// when Init returned early without subscribing.
		PELDETRO.Net.RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
	}
	
	/**
	 * プライベートメソッド.
	 */

	//初期化.
	private void Init()
	{
		// These fill the Labels, Sprites and Buttons lookups that every later display call indexes
		// by name, so they must run first.
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		// アイテム一覧.
		int[] itemIdList =
		{
			(int)PELDETRO.ItemID.ACTION_RECOVERY_1,
			(int)PELDETRO.ItemID.ACTION_RECOVERY_M,
			(int)PELDETRO.ItemID.GP_RECOVERY_M,
			(int)PELDETRO.ItemID.REMATCH_M
		};
		
		PELDETRO.Item[] haveList = YTSApp.SharedInstance.MyUser.ItemList.List;
		// Each fixed ID maps to the player's owned Item, or to a new Item built from the ID when
		// none is held, so m_itemList always has four non-null entries in the order of itemIdList.
		m_itemList = System.Array.ConvertAll<int, PELDETRO.Item>(itemIdList,
		                                                    (ItemId) => 
		                                                    System.Array.Find<PELDETRO.Item>(haveList, (item)=>item.ID == ItemId) ?? new PELDETRO.Item(ItemId));
		
		// 応援ポイント情報.
		m_param = PELDETRO.Net.YTSParams.GetCheerPointItem(PELDETRO.ItemUseType.RecoveryActionPt);
		// Without cheer-point settings the screen is neither drawn nor subscribed to player
		// updates.
		if(m_param == null)
		{
			return;
		}
		
		// 初回表示.
		UpdateDisp();
		
		// Listener.
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
	}

	// プレイヤー情報が変更された時.
	private void DidChangePlayerSync(PELDETRO.Net.RocPlayerSync ro)
	{
		// 表示更新.
		UpdateDisp();
	}

	/**
	 *  回復アイテム使用のリストを更新する.
	 */
	private void UpdateDisp()
	{
		PELDETRO.Net.RocPlayerSync re = YTSApp.SharedInstance.MyUser.Info.Static;
		
		// csvに登録されているスタミナ最大値を表示.
		Labels["PGM_AP"].text = re.ActionPointWithRecovery + "/" + re.MaxActionPoint;
		
		// アイテムリスト更新.
		for(int i=0; i<ITEM_LIST_NUM; i++)
		{
			// Rows 0 to 3 are the items; row 4, which uses ITEM_LIST_NUM as its index, is the
			// cheer-point row.
			UpdateDispListItemForItem(i, m_itemList[i]);
		}
		
		// 応援ポイントによるスタミナ回復リスト更新.
		UpdateDispListItemForCheerPoint();
	}
	
	/**
	 *  回復アイテム使用のリストアイテムを更新する.
	 */
	private void UpdateDispListItemForItem(int i, PELDETRO.Item item)
	{
		PELDETRO.MyUserInfo local = YTSApp.SharedInstance.MyUser;

		// アイテム名.
		Labels["PGM_ItemName" + i].text = item.Name;
		
		// アイテム数.
		Labels["PGM_ItemNum" + i].text = local.ItemList.GetHaveCount(item.ID).ToString();
		
		// アイテム画像.
		Sprites["ItemIcon" + i].spriteName = item.SpriteName;
		
		// 使用ボタン.	
		if(item.IsOneDayLimit)
		{
			// 日に1つ限定のアイテムを使用済み.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + i], false);

			// A once-a-day item disables its button and shows the reset caption in place of the
			// use caption, whatever the held count.
			Labels["PGM_UseBtn" + i].text = Localization.instance["MISSION_EMPTY_BUTTON_RESET"];
		}
		else if(local.ItemList.GetHaveCount(item.ID) <= 0 || local.Info.Static.IsFullRecoveryOfActionPoint) 
		{
			// 所持数が0か、スタミナがMAXの場合.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + i], false);

			// Holding none, or already having full stamina, disables the button but keeps the use
			// caption.
			Labels["PGM_UseBtn" + i].text = Localization.instance["MISSION_EMPTY_BUTTON_USE"];
		}
		else
		{
			// それ以外のの場合.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + i], true);
			
			Labels["PGM_UseBtn" + i].text = Localization.instance["MISSION_EMPTY_BUTTON_USE"];
		}
	}

	/**
	 *  応援ポイント使用のリストアイテムを更新する.
	 */
	private void UpdateDispListItemForCheerPoint()
	{
		PELDETRO.MyUserInfo local = YTSApp.SharedInstance.MyUser;
		int num = ITEM_LIST_NUM;
		// Only Value0 is read from this Item, as the first argument of the localized name format;
		// the second argument is the cheer-point cost.
		PELDETRO.Item item = new PELDETRO.Item(m_param.item_template_id);

		// ポイント名.
		Labels["PGM_ItemName" + num].text = string.Format(Localization.instance["MISSION_EMPTY_CHEERPT"], item.Value0, m_param.use_cheer_point);

		// ポイント数.
		Labels["PGM_ItemNum" + num].text = local.Info.Static.CheerPoint.ToString();

		// 使用ボタン.
		if(local.Info.Static.IsLimitUseCheerPoint)
		{
			// 日に1回のみのアイテム.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + num], false);
			
			// As with the items, the daily-limit check comes before the point and full-stamina
			// checks. For example, with a cost of 10 and 8 points held, the next branch disables
			// the button.
			Labels["PGM_UseBtn" + num].text = Localization.instance["MISSION_EMPTY_BUTTON_RESET"];
		}
        else if ((local.Info.Static.CheerPoint < m_param.use_cheer_point) || (local.Info.Static.IsFullRecoveryOfActionPoint))
		{
			// 応援ポイントがたりなかったり、スタミナがMAXの場合.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + num], false);
			
			Labels["PGM_UseBtn" + num].text = Localization.instance["MISSION_EMPTY_BUTTON_USE"];
		}
		else
		{
			// それ以外のの場合.
			UIButtonExtension.SetEnable(Buttons["ItemUseButton" + num], true);
			
			Labels["PGM_UseBtn" + num].text = Localization.instance["MISSION_EMPTY_BUTTON_USE"];
		}
	}
	
	// タップ : 回復アイテム で使用
	private void DidTapItem0()
	{
		// Each DidTapItemN handler passes the item in slot N of m_itemList, matching the row index
		// that UpdateDispListItemForItem draws.
		DidTapItemUse(m_itemList[0]);
	}
	// タップ : 回復アイテム で使用
	private void DidTapItem1()
	{
		DidTapItemUse(m_itemList[1]);
	}
	// タップ : 回復アイテム で使用
	private void DidTapItem2()
	{
		DidTapItemUse(m_itemList[2]);
	}
	// タップ : 回復アイテム で使用
	private void DidTapItem3()
	{
		DidTapItemUse(m_itemList[3]);
	}
	// タップ : アイテム で使用.
	private void DidTapItemUse(PELDETRO.Item item)
	{
		// Only a true bClose destroys this screen; otherwise the screen stays open and keeps
		// refreshing through the player-sync handler.
		Dialog_MissionItemUse.Create(item.ID, (bClose) =>
		{
			if (bClose)
			{
				Destroy(gameObject);
			}
		});
	}

	// タップ : 応援ポイント で使用.
	private void DidTapCheerPoint()
	{
		Dialog_MissionPointUse.Create(m_param, (bClose) => {

			if(bClose)
			{
				Destroy(gameObject);
			}
		});
	}
	
	// タップ : ショップボタンタップ.
	private void DidTapShop()
	{
		// The completion callback is empty, so nothing here reacts to the navigation result.
		YTSScreenNavigator.SharedInstance.GoToSceneShop((bSuccess)=>{}, ShopData.Mode.YCShop);
	}

	// タップ : ミッションボタンタップ.
	private void DidTapMission()
	{
		// Destroying the screen runs OnDestroy, which detaches the player-sync handler.
		Destroy(gameObject);
	}
}
