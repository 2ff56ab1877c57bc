/*
 * Implements one ad banner cell: it shows a loading placeholder, downloads the banner image and
 * then replaces the placeholder with the image. It also turns a tap into a scene change picked by
 * the banner's action id. Each Init variant sets the image size and the prefabs and then calls
 * InitCommon. InitCommon schedules DownloadImg, which fills m_bannerData, and LoadBanner, which
 * waits for m_bannerData and then builds the image. Press and drag events are tracked so that a
 * drag is not treated as a tap. Drags are forwarded to the carousel manager when there is one.
 * Every download uses one shared network tag, so the static StopLoadAll cancels the downloads of
 * all banners at once.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;
using MeldavelMC.Unity.Net;

public class ListItem_Banner : MCView
{
	/// <summary>
	/// This holds the carousel that receives drags. It is null for the small-banner and pennant
	/// variants, so those banners forward no drag.
	/// </summary>
	private Screen_Banner m_bannerMgr;
	private RocAdBannerList m_info = null;
	public bool isPress { get; private set; }
	public bool isDrag  { get; private set; }
	GameObject m_loadingGo = null;
	/// <summary>
	/// This holds the downloaded texture. LoadBannerEx polls it, and OnDestroy destroys it because
	/// a runtime texture is not destroyed together with the GameObject.
	/// </summary>
	Texture2D m_bannerData = null;
	/// <summary>
	/// This is set once the image exists. After that, CreateLoadingDisp and LoadBannerEx do
	/// nothing.
	/// </summary>
	bool m_bLoadEnd = false;
	/// <summary>
	/// The same size is used for the collider, the placeholder parts and the final image.
	/// </summary>
	Vector3 m_imageScale;
	private UICenterOnChild m_centerOfChild;

	GameObject m_LoadingPrefab;
	GameObject m_BannerPrefab;
	/// <summary>
	/// All banner downloads share this tag, so StopForTag cancels every one of them together.
	/// </summary>
	const string NET_TAG = "Mypage_adbanner";

	public static void StopLoadAll()
	{
		if(MCNetManager.SharedInstance != null) {
			MCNetManager.SharedInstance.StopForTag(NET_TAG);
		}
	}
	public static void Dispose()
	{
		StopLoadAll();
	}

	protected override void OnDestroy() {
		m_bannerMgr = null;
		m_info = null;
		if( m_bannerData != null ){
			UnityEngine.Object.Destroy( m_bannerData );
			m_bannerData = null;
		}
		if(m_LoadingPrefab != null) {
			m_LoadingPrefab = null;
		}
		if(m_BannerPrefab != null) {
			m_BannerPrefab = null;
		}

		base.OnDestroy();
	}

	public void InitForMypageSmallBanner(RocAdBannerList info, float waittime)
	{
		// The small MyPage banner is 360x128. The prefabs are loaded only if they have not been
		// loaded yet.
		m_imageScale = new Vector3(360, 128, 1);
		if(m_LoadingPrefab == null) {
			m_LoadingPrefab = LoadPrefab("_MyPage/_Banner/MypageSmallBanner_Loading");
		}
		if(m_BannerPrefab == null) {
			m_BannerPrefab = LoadPrefab("_MyPage/_Banner/MypageSmallBanner_Img");
		}
		InitCommon(null, info, waittime);
	}

	public void InitForPennant(RocAdBannerList info, float waittime)
	{
		m_imageScale = new Vector3(290, 58, 1);
		if(m_LoadingPrefab == null) {
			m_LoadingPrefab = LoadPrefab("_Pennant/Banner/PennantPrizeChkBanner_Loading");
		}
		if(m_BannerPrefab == null) {
			m_BannerPrefab = LoadPrefab("_Pennant/Banner/PennantPrizeChkBanner_Img");
		}
		InitCommon(null, info, waittime);
	}

	public void Init(Screen_Banner mgr, RocAdBannerList info, int height, float waittime)
	{
		// The carousel banner is 640 wide, matching the 640 step that Screen_Banner uses to space
		// and slide its items.
		m_imageScale = new Vector3(640, height, 1);
		if(m_LoadingPrefab == null) {
			m_LoadingPrefab = LoadPrefab("_MyPage/_Banner/MypageBanner_Loading");
		}
		if(m_BannerPrefab == null) {
			m_BannerPrefab = LoadPrefab("_MyPage/_Banner/MypageBanner_Img");
		}
		InitCommon(mgr, info, waittime);
	}

	void InitCommon(Screen_Banner mgr, RocAdBannerList info, float waittime)
	{
		m_bannerMgr = mgr;
		m_info = info;
		gameObject.GetComponent<BoxCollider>().size = m_imageScale;
		CreateLoadingDisp();
		//自動でスライドさせるためにコルーチンで処理を待つ
		Invoke("DownloadImg", 0.1f);
		Invoke("LoadBanner", waittime);
	}

	GameObject LoadPrefab(string path)
	{
		return Resources.Load(path) as GameObject;
	}

	/// <summary>
	/// This is only valid after Init, because it reads m_info.
	/// </summary>
	public int ViewPriority { get { return m_info.ViewPriority; } }

	void CreateImg(Texture2D data)
	{
		if( m_loadingGo != null ){
			// The placeholder is removed before the real image is added in its place.
			UnityEngine.Object.Destroy( m_loadingGo );
			m_loadingGo = null;
		}
		var img = MCUIManager.CreateChild(gameObject, m_BannerPrefab).GetComponent<UITexture>();
		img.mainTexture = data;
		img.transform.localScale = m_imageScale;
		m_bLoadEnd = true;
	}

	void DownloadImg()
	{
		// The query string makes each request URL differ by the current server time.
		DownloadImgEX(m_info.BannerUrl + "?time=" + YTSNetManager.SharedInstance.ServerTime);
	}
	void DownloadImgEX(string url)
	{
		YTSNetConnectInfo connect 
			= new YTSNetConnectInfo(url, (con) => {
				// If the banner was destroyed before the response arrived, the texture is dropped.
				if (IsDestroyed) {
					return;
				}
				// On an error, m_bannerData stays null and LoadBannerEx keeps waiting until the
				// object is destroyed.
				if(con.IsError) {
					return;
				}
				m_bannerData = con.WWW.texture;
			});
		connect.Tag = NET_TAG;
		connect.Priority = MCDownloadDataType.AdBanner.GetNetPriority();
		connect.DataType = MCDownloadDataType.AdBanner.ToString();
		// Failed banner downloads show no error dialog.
		connect.IsDispErrorDialog = false;
		MCNetManager.SharedInstance.StartConnect(connect);
	}

	void CreateLoadingDisp()
	{
		if( m_bLoadEnd ){
			return;
		}
		m_loadingGo = MCUIManager.CreateChild(gameObject, m_LoadingPrefab );
		// Only the child parts that exist are scaled. A missing LED_BG or LineBox is skipped.
		Transform t = m_loadingGo.transform.Find( "LED_BG" );
		if(t != null) {
			t.localScale = m_imageScale;
		}
		Transform t2 = m_loadingGo.transform.Find( "LineBox" );
		if(t2 != null) {
			t2.localScale = m_imageScale;
		}
	}

	public void LoadBanner()
	{
		StartCoroutine(LoadBannerEx());
	}
	IEnumerator LoadBannerEx()
	{
		if( m_bLoadEnd ){
			yield break;
		}
		// This loop waits one frame at a time until the download callback stores the texture.
		while( m_bannerData == null ){		//特にループ数などを考えなくてもアルゴリズム的に問題ない
			yield return null;
		}
		CreateImg( m_bannerData );
	}

	void OnPress(bool isFlag)
	{
		// Pressing down clears the drag flag. Releasing counts as a tap only if no OnDrag happened
		// between press and release.
		isPress = isFlag;
		if(isFlag)
		{
			isDrag = false;
			return;
		}
		if(isDrag)
		{
			return;
		}
		DidTapBanner();
	}

	void OnDrag(Vector2 delta)
	{
		// Screen_Banner checks isPress to pause auto-scrolling, and this flag stops the release
		// from triggering a tap.
		isDrag = true;
		if(m_bannerMgr != null) {
			m_bannerMgr.MovePanel(delta);
		}
	}

	void DidTapBanner()
	{
		var scene = YTSScreenNavigator.SharedInstance;

		// Action 0 and any unknown id do nothing. Most scene actions disable the button and the
		// other UI cameras, and they re-enable both only if the navigation fails.
		switch (m_info.ActionId) {
		case 0:
			break;
		case 1: //お知らせ
			Screen_WebView.Open(m_info.Url, "お知らせ", delegate { });
			break;
		case 2: //マイページ
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneMypage(delegate (bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 3: //ショップ
			// The shop action never disables the button, and it restores the cameras whatever the
			// result.
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneShop(delegate (bool bSuccess) {
				SetEnableOtherCameraViewport( true );
			}, ShopData.Mode.YCShop);
			break;
		case 4: //レイド
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneRaid(delegate (bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 5: //ガチャ
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneGachaTop(delegate (bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 6: //ミッション
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneMission(false, delegate(bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 7: //カード合成
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToCardMix(CardMixData.Mode.MixNormal, delegate(bool bSuccess) {
				if(bSuccess==false) {
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 8: //SNS
			// A zero SnsFlag turns the SNS banner into a no-op.
			if (YTSApp.SharedInstance.MyUser.Info.Static.SnsFlag == 0)
			{
				break;
			}
			scene.GoToSceneSNS();
			break;
		case 9: //ガチャ抽選
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneScout(m_info.GachaDestinationId, delegate(bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 10: //箱ガチャ
			// レイドが無い時にガチャに飛ばさないように処理を追加
			if(YTSParams.GetNowRaidCantrolEvent() == null)
			{
				break;
			}
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneBoxGacha(delegate(bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 11: //友達招待
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneInvite(delegate(bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 12: //秘書への相談画面に遷移
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneSecretaryWish(delegate(bool bSuccess) {
				if( bSuccess==false ){
					IsEnableButton = true;
					SetEnableOtherCameraViewport( true );
				}
			});
			break;
		case 13: //オーナー対戦に遷移
			IsEnableButton = false;
			SetEnableOtherCameraViewport( false );
			scene.GoToSceneOwnerVersus(delegate(bool bSuccess) {
				if (bSuccess == false) {
					IsEnableButton = true;
					SetEnableOtherCameraViewport(true);
				}
			}, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top);
			break;
		case 14: //属性チャレンジに遷移
			IsEnableButton = false;
			SetEnableOtherCameraViewport(false);
			scene.GoToSceneBurstMain(delegate (bool bSuccess) {
				if (bSuccess == false) {
					IsEnableButton = true;
					SetEnableOtherCameraViewport(true);
				}
			}, PELDETRO.Burst.BurstMainScreen.Mode.Top);
			break;

		case 15: //レイドのマイランキング（個人）画面に遷移
			SetEnableOtherCameraViewport(false);
			// The first callback runs when the ranking screen closes. It restores the cameras and
			// reactivates the banner's root, which is hidden right after this call.
			MyRankSController.Open(delegate () {
				SetEnableOtherCameraViewport(true);
				transform.root.gameObject.SetActive(true);
			}, PELDETRO.RankBonus.Mode.Raid, delegate () {
				//エラー時はダイアログをOpenしてMypageに飛ばす
				var dlg = CommonDialogFactory.CreateSystemErrorWithClose();
				dlg.Init(Localization.instance["MY_RANK_ERROR"], delegate () {
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate (bool bSuccess) { });
				});
			});
			// The entire hierarchy that holds this banner is hidden while the ranking screen is
			// open.
			transform.root.gameObject.SetActive(false);
			break;
		case 16: //オーナー対戦のマイランキング（個人）画面に遷移
			SetEnableOtherCameraViewport(false);
			MyRankSController.Open(delegate () {
				SetEnableOtherCameraViewport(true);
				transform.root.gameObject.SetActive(true);
			}, PELDETRO.RankBonus.Mode.OwnerVS, delegate () {
				//エラー時はダイアログをOpenしてMypageに飛ばす
				var dlg = CommonDialogFactory.CreateSystemErrorWithClose();
				dlg.Init(Localization.instance["MY_RANK_ERROR"], delegate () {
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate (bool bSuccess) { });
				});
			});
			transform.root.gameObject.SetActive(false);
			break;
		case 17: //属性チャレンジのマイランキング（個人）画面に遷移
			SetEnableOtherCameraViewport(false);
			MyRankSController.Open(delegate () {
				SetEnableOtherCameraViewport(true);
				transform.root.gameObject.SetActive(true);
			}, PELDETRO.RankBonus.Mode.Burst, delegate () {
				//エラー時はダイアログをOpenしてMypageに飛ばす
				var dlg = CommonDialogFactory.CreateSystemErrorWithClose();
				dlg.Init(Localization.instance["MY_RANK_ERROR"], delegate () {
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate (bool bSuccess) { });
				});
			});
			transform.root.gameObject.SetActive(false);
			break;
		case 18: //カードアップイベント
			IsEnableButton = false;
			SetEnableOtherCameraViewport(false);
			// The second callback flag is ignored. Only failure restores the button and cameras.
			scene.GoToSceneStepUpGacha(m_info.GachaDestinationId, delegate (bool bSuccess, bool bErrorExpired) {
				if (bSuccess == false) {
					IsEnableButton = true;
					SetEnableOtherCameraViewport(true);
				}
			});
			break;
		case 19: //コインショップ
			IsEnableButton = false;
			SetEnableOtherCameraViewport(false);
			// Unlike action 3, this disables the button and restores the state only on failure.
			scene.GoToSceneShop(delegate (bool bSuccess) {
				if (bSuccess == false) {
					IsEnableButton = true;
					SetEnableOtherCameraViewport(true);
				}
			}, ShopData.Mode.MedalShop);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// シーン遷移で他カメラのViewportをOFF/ONする
	/// </summary>
	void SetEnableOtherCameraViewport( bool bEnabled )
	{
		// This searches the whole scene for these viewport cameras and switches each one on or
		// off.
		var arrCam = FindObjectsOfType(typeof(MCnGUICameraResizedViewport));
		foreach( MCnGUICameraResizedViewport cam in arrCam ){
			cam.camera.enabled = bEnabled;
		}
	}
}
