/*
 * Builds the box gacha top list and loads its banner. Init adds a header, then stock rows, a
 * detail body, two scout items, a coach item and a notes item to the grid. The stock rows are
 * leader cards in view_priority order, then rarity rows, skipping any rarity whose maximum stock
 * is 0. All stock rows and the body are kept in bodyList, start hidden and are shown or hidden
 * together through DidTapOpen. The banner download is tagged NET_TAG. Any net command started
 * through YTSNetManager cancels downloads with that tag, and SetImage waits each frame until the
 * texture arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MeldavelMC.Unity.Net;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ガチャ画面のトップ.
/// </summary>
public class View_BoxGachaTop : MCView
{
	/// <summary>
	/// 通信用タグ.
	/// </summary>
	private const string NET_TAG = "BoxGachaBanner";

	/// <summary>
	/// インスタンス.
	/// </summary>
	public static View_BoxGachaTop SharedInstance = null;

	/// <summary>
	/// ボディのリストアイテム.
	/// </summary>
	private List<GameObject> bodyList = null;

	/// <summary>
	/// 入手可能なレアリティリスト.
	/// </summary>
	private List<int> stockRarity = null;

	/// <summary>
	/// リスト.
	/// </summary>
	private UIList m_grid = null;

	/// <summary>
	/// バナーの画像.
	/// </summary>
	private Texture2D m_texture = null;

	/// <summary>
	/// 旧デザインにする.
	/// </summary>
	private bool m_bDispOldDesign = false;

	/// <summary>
	/// 破棄.
	/// </summary>
	protected override void OnDestroy()
	{
		// The handler is removed only while the manager still exists, which keeps the shared
		// manager from calling back into a destroyed view.
		if (YTSNetManager.SharedInstance != null)
		{
			YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent -= WillConnectStartNetCommand;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		// Awake runs before Init, so the static instance and the stop-on-command hook are in place
		// before the banner download starts.
		SharedInstance = this;
		YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent += WillConnectStartNetCommand;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		InitInternalLabel();
		InitInternalButton();
		// The design flag must be read before any item is created, because every create helper
		// picks the old or new prefab from it.
		m_bDispOldDesign = Screen_BoxGacha.SharedInstance.IsDispOldDesign;
		InitStockRarity();

		m_grid = this.transform
			.Find("_BodyList/grid")
			.GetComponent<UIList>();

		// The header prefab also follows the old or new design.
		string path;
		if (m_bDispOldDesign)
		{
			path = "_BoxGacha/ListItem_BoxGachaStockHead";
		}
		else
		{
			path = "_BoxGacha/ListItem_BoxGachaStockHeadNew";
		}
		m_grid.CreateItem(Resources.Load(path) as GameObject);

		// bodyList has to exist before the Add helpers below, since they append to it.
		bodyList = new List<GameObject>();

		AddItemStockLeader();
		// The call order sets the row order, from rarity 15 down to 0. Any rarity whose maximum
		// stock is 0 adds no row.
		AddItemStockRarity(15);
		AddItemStockRarity(10);
		AddItemStockRarity(4);
		AddItemStockRarity(3);
		AddItemStockRarity(2);
		AddItemStockRarity(1);
		AddItemStockRarity(0);

		AddItemStockBody();

		GameObject prefabScout = Resources.Load("_BoxGacha/ListItem_BoxGachaScout") as GameObject;
		// The two scout items differ only by the index passed to Init, 0 and 1.
		m_grid.CreateItem(prefabScout).gameObject.AddComponent<ListItem_BoxGachaScout>().Init(0);
		m_grid.CreateItem(prefabScout).gameObject.AddComponent<ListItem_BoxGachaScout>().Init(1);
		m_grid.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaCoach") as GameObject).gameObject.AddComponent<ListItem_BoxGachaCoach>().Init();
		m_grid.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaNotes") as GameObject);
		// Stock rows start hidden, and Reposition lays out the grid with them left out.
		ListItemStockActive(false);
		m_grid.Reposition(true);

		// ボックスガチャのバナーを取得したい.
		DownloadImg(Screen_BoxGacha.SharedInstance.TmBoxGachaManagement().banner_url);
		// The coroutine polls until the texture is set. When the download fails or is stopped, the
		// banner texture is never assigned.
		StartCoroutine(SetImage());

		// ボタンの初期化.
		Buttons["Banner"].target = this.gameObject;
		// The banner button calls DidTapBanner by name on this object, so renaming that method
		// breaks the tap.
		Buttons["Banner"].functionName = "DidTapBanner";
	}

	/// <summary>
	/// 通信を止めるぞ.
	/// </summary>
	private void WillConnectStartNetCommand(PELDETRO.Net.NetRequest r)
	{
		// Starting any net command stops the banner download by its tag, so it doesn't compete
		// with the request.
		if (MCNetManager.SharedInstance != null)
		{
			MCNetManager.SharedInstance.StopForTag(NET_TAG);
		}
	}

	/// <summary>
	/// 入手可能な1位の追加.
	/// </summary>
	private void AddItemStockLeader()
	{
		// The items are copied into a new list, so sorting doesn't reorder the parameter data
		// itself.
		List<Tm_box_gacha_get_special_card_list_0_list> list = new List<Tm_box_gacha_get_special_card_list_0_list>(YTSApp.SharedInstance.ParamManager.GetParam<Tm_box_gacha_get_special_card_list_0>().items);
		list.Sort((Tm_box_gacha_get_special_card_list_0_list i, Tm_box_gacha_get_special_card_list_0_list j) =>
		{
			// Items are sorted ascending by view_priority. For example, priorities 1 and 3 give
			// -2, so 1 comes first.
			return i.view_priority - j.view_priority;
		}
		);
		foreach (Tm_box_gacha_get_special_card_list_0_list item in list)
		{
			bodyList.Add(CreateListItemLeaderStock(item));
		}
	}

	/// <summary>
	/// 入手可能な1位の作成.
	/// </summary>
	private GameObject CreateListItemLeaderStock(Tm_box_gacha_get_special_card_list_0_list info)
	{
		GameObject ret;
		if (m_bDispOldDesign)
		{
			ret = m_grid
				.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaStockList") as GameObject)
				.gameObject;
			ret.AddComponent<ListItem_BoxGachaStockList>().InitPlayer(info);
		}
		else
		{
			ret = m_grid
				.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaStockListNew") as GameObject)
				.gameObject;
			ret.AddComponent<ListItem_BoxGachaStockListNew>().InitPlayer(info);
		}
		return ret;
	}

	/// <summary>
	/// 入手可能なレアリティの追加.
	/// </summary>
	private void AddItemStockRarity(int rarity)
	{
		// A rarity whose maximum stock is 0 gets no row and isn't added to bodyList.
		if (Screen_BoxGacha.SharedInstance.GetCardStockMAX(rarity) == 0)
		{
			return;
		}
		bodyList.Add(CreateListItemRarityStock(rarity));
	}

	/// <summary>
	/// 入手可能なレアリティの追加.
	/// </summary>
	private GameObject CreateListItemRarityStock(int rarity)
	{
		GameObject ret;
		if (m_bDispOldDesign)
		{
			ret = m_grid
					.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaStockList") as GameObject)
					.gameObject;
			ret.AddComponent<ListItem_BoxGachaStockList>().InitRarity(rarity);
		}
		else
		{
			ret = m_grid
					.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaStockListNew") as GameObject)
					.gameObject;
			ret.AddComponent<ListItem_BoxGachaStockListNew>().InitRarity(rarity);
		}
		return ret;
	}

	/// <summary>
	/// 詳しくを追加.
	/// </summary>
	private void AddItemStockBody()
	{
		// The detail body goes into bodyList too, so it opens and closes with the stock rows.
		GameObject obj = m_grid.CreateItem(Resources.Load("_BoxGacha/ListItem_BoxGachaStockBody") as GameObject).gameObject;
		obj.AddComponent<ListItem_BoxGachaStockBody>().Init();
		bodyList.Add(obj);
	}

	/// <summary>
	/// 入手可能なレアリティの初期化.
	/// </summary>
	private void InitStockRarity()
	{
		stockRarity = new List<int>();
		// Rarities 0 through 6 with a nonzero maximum stock are collected in ascending order.
		for (int rarity = 0; rarity < 7; rarity++)
		{
			if (Screen_BoxGacha.SharedInstance.GetCardStockMAX(rarity) == 0)
			{
				continue;
			}
			stockRarity.Add(rarity);
		}
	}

	/// <summary>
	/// ダウンロードする.
	/// </summary>
	private void DownloadImg(string url)
	{
		YTSNetConnectInfo send = new YTSNetConnectInfo(url, d =>
		{
			// The reply can arrive after the view is destroyed, so it is ignored in that case.
			if (IsDestroyed)
			{
				return;
			}

			if (d.IsError)
			{
				return;
			}

			// リソース
			m_texture = d.WWW.texture;
		});
		send.Tag = NET_TAG;
		send.Priority = MCDownloadDataType.Image.GetNetPriority();
		send.DataType = MCDownloadDataType.Image.ToString();
		// Errors show no dialog. They just leave m_texture null.
		send.IsDispErrorDialog = false;
		MCNetManager.SharedInstance.StartConnect(send);
	}

	/// <summary>
	/// 画像をセットする.
	/// </summary>
	private IEnumerator SetImage()
	{
		// 終わるまで待つぞ.
		while (m_texture == null)
		{
			yield return null;
		}

		// 画像のセット.
		UITexture ui = this.transform.Find("Front/Banner/Texture").GetComponent<UITexture>();
		ui.mainTexture = m_texture;
	}

	/// <summary>
	/// リストのリビルド.
	/// </summary>
	public void ListItemReposition()
	{
		m_grid.Reposition(true);
	}

	/// <summary>
	/// 入手可能なレアリティをセットする.
	/// </summary>
	public void ListItemStockActive(bool bActive)
	{
		// Every row in bodyList is shown or hidden together. Callers follow this with a reposition
		// so the grid closes up.
		foreach (GameObject obj in bodyList)
		{
			obj.SetActive(bActive);
		}
	}

	/// <summary>
	/// 開くボタンが押された.
	/// </summary>
	public void DidTapOpen(bool bFlag)
	{
		ListItemStockActive(bFlag);
		ListItemReposition();
	}

	/// <summary>
	/// バナーが押された.
	/// </summary>
	public void DidTapBanner()
	{
		// webviewへのURLを取る.
		string url = Screen_BoxGacha.SharedInstance.m_management.url;
		// 開くな.
		if (url == "0")
		{
			// A url of exactly "0" means no page is opened.
			return;
		}
		// Webを開く.
		Screen_WebView.Open(url, "お知らせ", null);
	}

	/// <summary>
	/// ガチャが押された.
	/// </summary>
	public void DidTapGacha(int version, int gacha_id, int price)
	{
		var player = YTSApp.SharedInstance.MyUser.Info;
		GameObject obj = MCUIManager.CreateChild(null, Resources.Load("_BoxGacha/Dialog_BoxGachaConfiguration") as GameObject);
		// The dialog shows current Ep and Ep after paying the price. The first callback sends the
		// draw request, and the second does nothing.
		obj.AddComponent<Dialog_BoxGachaConfiguration>().Init(player.Static.Ep, player.Static.Ep - price, () =>
		{
			// Buttons stay disabled while the request runs and come back on any reply, error or
			// not. Only a successful draw moves to the result screen.
			IsEnableButton = false;
			ReqApiBoxGachaDrawLots request = NetCommand.REQ_API_BOX_GACHA_DRAW_LOTS.ToRequest() as ReqApiBoxGachaDrawLots;
			request.version = version;
			request.gacha_id = gacha_id;
			request.use_type = 1;
			request.ConnectToServer(res =>
			{
				IsEnableButton = true;
				if (res.IsError)
				{
					return;
				}
				Screen_BoxGacha.SharedInstance.GoToResult();
			});
		}, () =>
		{
			return;
		});
	}
}
