/*
 * Runs the pennant results and data screen. InitController builds the shared
 * PennantResultScreenData, OnInit connects it, and OnDispStart creates the HUD and subscribes to
 * the data's term and detail-mode events. Each event picks a sub-screen prefab, reads the season
 * records it needs from local storage, and swaps it in under the HUD anchor through CreateScreen;
 * input stays locked until the new screen is initialised. Game-detail requests from the data open
 * a dialog that fetches a scoreboard or a digest and shows it while the HUD is hidden. Dispose
 * removes the subscriptions and destroys the current screen and the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;
using PELDETRO.SecretaryWish;


/// <summary>
/// ペナントリザルト・データ開示 ScreenController
/// </summary>
public class PennantInfoMainSController : MCScreenController
{
	/// <summary>
	/// Holds the single sub-screen shown under the HUD; CreateScreen destroys it before it makes
	/// the next one.
	/// </summary>
	private GameObject				nowScreenGo;
	private View_Pennant_InfoHUD	viewHUD;

	/// <summary>
	/// Created only in InitController, so InitController must run before OnInit and OnDispStart use
	/// it.
	/// </summary>
	private PennantResultScreenData screenData;

	public override void Dispose()
	{
		// The handlers are detached before the views are destroyed, so later events from the
		// shared data no longer reach this controller.
		if (screenData != null)
		{
			screenData.DidChangeTermEvent		-= this.ChangeTerm;
			screenData.DidChangeDetailModeEvent	-= this.ChangeDetailMode;
			screenData.DispGameDetailDelegate	 = null;
		}
		
		DestroyNowScreen();
		DestroyViewHUD();

		base.Dispose();
	}
	
	private void DestroyNowScreen()
	{
		if (this.nowScreenGo != null)
		{
			GameObject.Destroy(this.nowScreenGo);
			this.nowScreenGo = null;
		}
	}
	
	private void DestroyViewHUD()
	{
		if (this.viewHUD != null)
		{
			GameObject.Destroy(this.viewHUD.gameObject);
			this.viewHUD = null;
		}
	}
	
	/// <summary>
	/// 初期設定
	/// </summary>
	/// <param name="requiredData"></param>
	/// <param name="teamData"></param>
	public void InitController(PennantRequiredData requiredData, PennantTeamData teamData)
	{
		this.screenData = new PennantResultScreenData(requiredData, teamData);
	}
	
    public override void	OnInit(Action<bool> didEnd)
	{
		// The loading indicator is locked visible across both requests and unlocked on each path
		// through end, failed or successful.
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		Action<bool> end = (bSuccess)=>{
			if (!bSuccess)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				didEnd(false);
				return;
			}
			else
			{
				// Once the connection succeeds, the pennant-result condition count is sent, and
				// that request's result, not the connection's, is what didEnd receives.
				SecretaryWishHelper.RequestUpdateConditionCount(SecretaryWishHelper.ConditionID.PennantResult, (bSuccess_2)=>{
					View_NowLoading.SharedInstance.IsVisibleLock = false;
					didEnd(bSuccess_2);
				});
			}
		};
		
		screenData.InitConnect((bSuccess)=>{
			end(bSuccess);
		});
    }

	public override void OnDispStart()
	{
		this.viewHUD = MCUIManager.CreateChild(
			this.gameObject,
			Resources.Load("_Pennant/View_Pennant_InfoHUD") as GameObject).GetComponent <View_Pennant_InfoHUD>();
		
		this.viewHUD.Init(screenData);
		this.screenData.DidChangeTermEvent		+= this.ChangeTerm;
		this.screenData.DidChangeDetailModeEvent+= this.ChangeDetailMode;
		// Assigned rather than added, so this controller is the only game-detail handler; Dispose
		// sets it back to null.
		this.screenData.DispGameDetailDelegate	 = this.DispGameDetail;

		// 初期表示
		this.screenData.ChangeTerm();

		// チュートリアル表示
		FirstDescriptHelper.CheckDisp(FirstDescriptType.PennantScheduleResult, this.gameObject);
	}
	
	// 現在のターンによってビュー切り替え
	private void ChangeTerm(TermType term)
	{
		// Normal and Interleague share one screen, and InitScheduleResult tells them apart by term
		// number. A term with no case leaves the current screen unchanged.
		switch (term)
		{
		case TermType.Normal:			InitScheduleResult();	break;
		case TermType.Interleague:		InitScheduleResult();	break;
		case TermType.Climax:			InitClimax();			break;
		case TermType.Champion:			InitChampion();			break;
		case TermType.LeagueLvRanking:		InitLeagueLevelRanking();	break;
		}
	}
	
	// 詳細データのモードによってビュー切り替え
	private void ChangeDetailMode(ViewDetailMode mode)
	{
		switch (mode)
		{
		case ViewDetailMode.Ranking:			this.InitLeagueRanking();		break;
		case ViewDetailMode.DailyResult:		this.InitScheduleDetails();		break;
		case ViewDetailMode.IndividualRanking:	this.InitIndividualRanking();	break;
		case ViewDetailMode.IndividualAward:	this.InitIndividualAward();		break;
		}
	}
	
	/// <summary>
	/// ペナント成績表示初期化
	/// </summary>
	private void InitScheduleResult()
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		// Term 0 is read for Normal and 1 for anything else reaching here; for example, an
		// Interleague term loads the RocPennantInfo stored under term 1.
		int	termNum		= (this.screenData.CurrentTerm == TermType.Normal) ?
						  0 : 1;
		
		// ローカルからデータ取得
		LocalPennantRoc	localData			= new LocalPennantRoc();
		RocPennantInfo			roPntInfo	= localData.GetLocal<RocPennantInfo>(		userID, seasonNum, termNum, -1);
		RocPennantIndividualRanking	roIndivRank	= localData.GetLocal<RocPennantIndividualRanking>(	userID, seasonNum, -1, -1);
		RocPennantGameList			roGameList	= localData.GetLocal<RocPennantGameList>(			userID, seasonNum, -1, -1);

		// The local records are read before the coroutine starts and are captured by the callback,
		// which runs only after CreateScreen has waited for the asset unload.
		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_ScheduleResult",
				(nowScreenGo)=>{
					Screen_Pennant_ScheduleResult screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_ScheduleResult>();
		
					screenCom.Init(screenData, roPntInfo, roIndivRank, roGameList);
		
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// クライマックスシリーズ表示初期化
	/// </summary>
	private void InitClimax()
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		
		// ローカルからデータ取得
		LocalPennantRoc	localData			= new LocalPennantRoc();
		// Climax reads only the term 0 info, together with the full game list.
		RocPennantInfo			roPntInfo	= localData.GetLocal<RocPennantInfo>(		userID, seasonNum, 0, -1);
		RocPennantGameList			roGameList	= localData.GetLocal<RocPennantGameList>(			userID, seasonNum, -1, -1);
		
		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_Climax",
				(nowScreenGo)=>{
					Screen_Pennant_Climax screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_Climax>();
		
					screenCom.Init(screenData, roPntInfo, roGameList);
		
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// 日本一表示初期化
	/// </summary>
	private void InitChampion()
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		
		// ローカルからデータ取得
		LocalPennantRoc	localData			= new LocalPennantRoc();
		RocPennantGameList			roGameList	= localData.GetLocal<RocPennantGameList>(			userID, seasonNum, -1, -1);
		
		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_Champion",
				(nowScreenGo)=>{
					Screen_Pennant_Champion screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_Champion>();
		
					screenCom.Init(screenData, roGameList);
		
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// リーグレベルランキング表示初期化
	/// </summary>
	private void InitLeagueLevelRanking()
	{
		MCUIManager.SharedInstance.LockInput = true;

		// This screen reads no local records. It is given the shared RankingPageInfo and copies
		// each page it reports back into it, so the page state lives in the screen data rather
		// than in the screen.
		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_LeagueLevelRanking",
				(nowScreenGo)=>{
					Screen_Pennant_LeagueLevelRanking screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_LeagueLevelRanking>();
	
					screenCom.Init(screenData.RankingPageInfo,
						(pageInfo)=>{
							screenData.RankingPageInfo.Copy(pageInfo);
						},
						screenData.GoUserPage
						);
	
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}

	/// <summary>
	/// リーグランキング表示初期化
	/// </summary>
	private void InitLeagueRanking()
	{
		MCUIManager.SharedInstance.LockInput = true;

		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		
		// ローカルからデータ取得
		List<RocPennantInfo>	roInfoList	= new List<RocPennantInfo>();
		LocalPennantRoc	localData			= new LocalPennantRoc();
		
		// Index 0 holds the term 0 info and index 1 the term 1 info, and the ranking screen
		// receives them in that order.
		roInfoList.Add(
			localData.GetLocal<RocPennantInfo>(userID, seasonNum, 0, -1)
		);
		roInfoList.Add(
			localData.GetLocal<RocPennantInfo>(userID, seasonNum, 1, -1)
		);
		
		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_LeagueRanking", 
				(nowScreenGo)=>{
					Screen_Pennant_LeagueRanking screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_LeagueRanking>();

					screenCom.Init(screenData, roInfoList);
	
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// 日程別試合結果表示初期化
	/// </summary>
	/// <param name="bRestart">戻ってきた場合にはtrue</param>
	/// <param name="restartIndex">戻ってきた場合のリストインデックス</param>
	private void InitScheduleDetails(bool bRestart = false, int restartIndex = -1)
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;

		// ローカルからデータ取得
		LocalPennantRoc	localData		= new LocalPennantRoc();
		// The daily detail screen gets the whole game list plus the term 0 info.
		RocPennantGameList	roGS		= localData.GetLocal <RocPennantGameList> (userID, seasonNum, -1, -1);
		RocPennantInfo		roInfo		= localData.GetLocal <RocPennantInfo>     (userID, seasonNum, 0, -1);

		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_DailyGameDetail",
				(nowScreenGo)=>{
					Screen_Pennant_DailyGameDetail screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_DailyGameDetail>();
	
					screenCom.Init(screenData, roGS, roInfo);
					
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// 個人タイトル表示初期化
	/// </summary>
	private void InitIndividualRanking()
	{
		MCUIManager.SharedInstance.LockInput = true;

		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		
		// ローカルからデータ取得
		LocalPennantRoc	localData			= new LocalPennantRoc();
		RocPennantIndividualRanking	roIndivTitle	= localData.GetLocal<RocPennantIndividualRanking>(userID, seasonNum, -1, -1);
		RocPennantPlayerRecord		roPlayerScore	= localData.GetLocal<RocPennantPlayerRecord>(userID, seasonNum, -1, -1);
		RocPennantInfo				roInfo			= localData.GetLocal<RocPennantInfo>(userID, seasonNum, 0, -1);
		// The season counts as not yet started when the first team record in the term 0 info has
		// no games played, for example GamesPlayed 0; TeamRecord needs at least one entry.
		bool						isPreinitiation	= (roInfo.TeamRecord[0].GamesPlayed <= 0);

		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_RankingDetails",
				(nowScreenGo)=>{
					Screen_Pennant_RankingDetails screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_RankingDetails>();
		
					screenCom.Init(screenData, roIndivTitle, roPlayerScore, isPreinitiation);	
		
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}
	
	/// <summary>
	/// 各賞表示初期化
	/// </summary>
	private void InitIndividualAward()
	{
		MCUIManager.SharedInstance.LockInput = true;

		int	userID		= this.screenData.MyID;
		int	seasonNum	= this.screenData.CurrentSeasonNum;
		
		// ローカルからデータ取得
		LocalPennantRoc	localData			= new LocalPennantRoc();
		RocPennantMvp				roMVP			= localData.GetLocal<RocPennantMvp>(userID, seasonNum, -1, -1);
		RocPennantIndividualRanking	roIndivTitle	= localData.GetLocal<RocPennantIndividualRanking>(userID, seasonNum, -1, -1);
		RocPennantInfo				roInfo			= localData.GetLocal<RocPennantInfo>(userID, seasonNum, 0, -1);
		// Uses the same not-yet-started test as the individual ranking screen, so the award screen
		// and the ranking screen agree on the season state.
		bool						isPreinitiation	= (roInfo.TeamRecord[0].GamesPlayed <= 0);

		this.StartCoroutine(
			this.CreateScreen("_Pennant/Screen_Pennant_Award",
				(nowScreenGo)=>{
					Screen_Pennant_Award screenCom =
						nowScreenGo.GetComponent<Screen_Pennant_Award>();
		
					screenCom.Init(screenData, isPreinitiation, roMVP, roIndivTitle);
		
					MCUIManager.SharedInstance.LockInput = false;
				})
		);
	}

	// Screenの生成
	private IEnumerator CreateScreen(string prefabName, Action<GameObject> didCreate)
	{
		// The old screen is destroyed first, then UnloadUnusedAssets is awaited, so its assets can
		// be freed before the next prefab is loaded.
		this.DestroyNowScreen();
		
		yield return Resources.UnloadUnusedAssets();
		
		// Needs the HUD created in OnDispStart, because its ScreenAnchor is the parent of every
		// sub-screen.
		this.nowScreenGo = MCUIManager.CreateChild(
			this.viewHUD.ScreenAnchor,
			Resources.Load(prefabName) as GameObject);
			
		// didCreate runs in the same step as creation, so each caller releases the input lock only
		// after its screen's Init has finished.
		didCreate(this.nowScreenGo);
	}
	
	private void DispGameDetail(int gameNum, PennantLeague league)
	{
		// The first callback fetches and shows only the scoreboard. The second fetches the digest,
		// then the scoreboard, and then plays the digest. Each IsDestroyed check stops the chain
		// if this controller went away while a request was pending.
		View_Dialog_MatchDetailTransition.Create(
		()=>{
			this.screenData.RequestScoreboard(gameNum, league,
				(bSuccess)=>{
					if (!bSuccess || this.IsDestroyed)
						return;
					
					this.StartCoroutine(this.DispScoreboard());
				});
		},
		()=>{
			this.screenData.RequestDigest(gameNum, league,
				(bSuccess)=>{
					if (!bSuccess || this.IsDestroyed)
						return;
					
					this.screenData.RequestScoreboard(gameNum, league,
						(bSuccess_2)=>{
							if (!bSuccess_2 || this.IsDestroyed)
								return;
							
							this.StartCoroutine(this.DispDigest());
						});
			});
		});
	}
	
	private IEnumerator DispScoreboard()
	{
		RocPennantGameScoreboard	roScoreboard	= this.screenData.ScoreboardData;
		RocAdviceData				roAdvice		= this.screenData.AdviceData;
		
		// Without scoreboard data, the detail data is reset and the HUD is shown again, because
		// DispDigest may already have hidden it before chaining here.
		if (roScoreboard == null)
		{
			this.screenData.ResetDetailData();
			this.viewHUD.gameObject.SetActive(true);
			yield break;
		}

		yield return Resources.UnloadUnusedAssets();
		
		// The HUD stays hidden while the scoreboard view is open; the close callback resets the
		// detail data and shows the HUD again.
		this.viewHUD.gameObject.SetActive(false);

		View_ScoreBoard_ResultHUD view = View_ScoreBoard_ResultHUD.Create();
		view.DispStart(roScoreboard, roAdvice,
			()=>{
				this.screenData.ResetDetailData();
				this.viewHUD.gameObject.SetActive(true);
			},
			null);
	}
	
	
	private IEnumerator DispDigest()
	{
		RocPennantGameDigest roDigest = this.screenData.DigestData;
		
		// 有効なデータがない場合は、何もしない。
		if (roDigest == null)
		{
			// The HUD is left alone on this path because the digest flow has not hidden it yet.
			this.screenData.ResetDetailData();
			yield break;
		}

		yield return Resources.UnloadUnusedAssets();
		
		this.viewHUD.gameObject.SetActive(false);
		// The Dock is hidden along with the HUD while the digest plays, and the end callback moves
		// straight on to the scoreboard view.
		Dock.SharedInstance.IsVisible = false;
		PennantHelper.DispDigest(
			this.screenData.CurrentPennantID,
			roDigest,
			this.gameObject,
			()=>{
				this.StartCoroutine(this.DispScoreboard());
			});
	}
}
