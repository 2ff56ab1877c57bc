/*
 * Runs the scripted my-page tutorial. Start waits until Init supplies the screen, sets up icons,
 * the banner and the pennant, then uses the tutorial Count to pick the 1-1, 3-1 or 7-1 sequence.
 * Each sequence moves forward through callbacks: secretary messages call the next step when
 * dismissed, dialog buttons call a method on this GameObject by name, and effect prefabs are
 * polled for the end of their animation. The created views are kept in fields so OnDestroy can
 * remove them, and mDestroyed stops late callbacks that check it. Sequences 1-1 and 3-1 end by
 * moving the tutorial to the next scene; 7-1 steps through mStep, records progress on the server,
 * fades to black, hands the screen to MypageNoticeSController and removes itself.
 */
using System.Collections;
using UnityEngine;
using PELDETRO;

public class MypageTutorialSController : MonoBehaviour
{
	/// <summary>
	/// Seconds that input stays locked before sequences 1-1, 3-1 and 7-1 start; each is used only
	/// by its matching InitProc coroutine.
	/// </summary>
	private const float WAIT_TIME_FOR_1_1 = 2f;
	private const float WAIT_TIME_FOR_3_1 = 3.4f;
	private const float WAIT_TIME_FOR_7_1 = 0.8f;
	
	/// <summary>
	/// Set by Init; Start polls until it is non-null, so nothing runs until whoever adds this
	/// component calls Init.
	/// </summary>
	Screen_MyPage mScreen = null;
	/// <summary>
	/// Set at the end of OnDestroy; button and server callbacks that can arrive after destruction
	/// check it and return early.
	/// </summary>
	bool mDestroyed = false;
	
	/// <summary>
	/// Created lazily by CreateViewMessage and reused across steps; between messages it is hidden
	/// through IsVisible rather than destroyed.
	/// </summary>
	View_TutorialSecretaryMessage mViewMessage = null;
	/// <summary>
	/// Current tutorial dialog; its MCSimpleView button is wired to a method name on this
	/// GameObject, so renaming that method breaks the flow.
	/// </summary>
	GameObject mDialog = null;
	/// <summary>
	/// Effect prefab for 7-1; in states 3 to 5 its animation's isPlaying decides whether the step
	/// may advance.
	/// </summary>
	GameObject mEffectView = null;
	GameObject mEffectView2 = null;	
	
	// 破棄
	void OnDestroy()
	{
		// Destroys every view this controller created so none outlives it; each field is nulled
		// afterwards.
		if(mViewMessage != null)
		{
			Destroy(mViewMessage.gameObject);
			mViewMessage = null;
		}
		
		if(mDialog != null)
		{
			Destroy(mDialog);
			mDialog = null;
		}
		
		if(mEffectView != null)
		{
			Destroy(mEffectView);
			mEffectView = null;
		}
		
		if(mEffectView2 != null)
		{
			Destroy(mEffectView2);
			mEffectView2 = null;
		}
		
		if(m_blackPanel != null)
		{
			Destroy(m_blackPanel.gameObject);
			m_blackPanel = null;
		}
		
		mDestroyed = true;
	}
	
	/// <summary>
	/// Must be called after this component is added; Start does nothing until then.
	/// </summary>
	public void Init(Screen_MyPage screen)
	{
		mScreen = screen;
	}

	// 初期化
	IEnumerator Start()
	{
		while(mScreen == null) yield return null;
		
		mScreen.InitDispIcons();	// エディット以外の各種アイコンを配置
		
		// バナービュー初期化
		Screen_Banner.Open(transform.Find("_Banner"), Screen_Banner.Category.Mypage, 96);
		
		// 旗
		mScreen.InitPennantViewForTutorial();

		// 状態毎の処理
		switch(YTSApp.SharedInstance.Tutorial.Count)
		{
		// Count 0 runs 1-1, 3 runs 3-1 and 9 runs 7-1; any other count runs no sequence, leaving
		// only the icons, banner and pennant set up.
		case 0:
			yield return StartCoroutine(InitProc1_1());
			break;
		case 3:
			yield return StartCoroutine(InitProc3_1());
			break;
		case 9:
			yield return StartCoroutine(InitProc7_1());
			break;
		}
	}
	
	// 初期化プロセス(1-1)
	IEnumerator InitProc1_1()
	{
		// Input stays locked for WAIT_TIME_FOR_1_1 (2 s), so nothing can be tapped before the
		// secretary appears.
		MCUIManager.SharedInstance.LockInput = true;
		yield return new WaitForSeconds(WAIT_TIME_FOR_1_1);
		MCUIManager.SharedInstance.LockInput = false;
		
		InitProc12_1();
	}
	
	// 初期化プロセス(1-2-1)
	void InitProc12_1()
	{
		// リーカーを非表示にする
	    mScreen.SetDispLeaderCard(false);
		
		// 秘書メッセージ初期化
		CreateViewMessage();
		// The callback runs when the message is dismissed: it hides the secretary and leader card
		// and opens dialog 1122, whose Button calls DidTapProc12_2 by name.
		mViewMessage.Disp(PELDETRO.SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_1_2_1_SECRETARY_TEXT"],
			() =>
			{
				// 非表示
				mViewMessage.IsVisible = false;
				
				// リーカーを非表示
				mScreen.SetVisivleLeaderCardForTutorial(false);
				
				// ダイアログ表示
				mDialog = MCUIManager.CreateChildFromResources(mScreen.gameObject, "_Tutorial/1/View_Tutorial1122",  typeof(GameObject));
				MCSimpleView view = mDialog.GetComponent<MCSimpleView>();
				view.InitButton();
				view.Buttons["Button"].target = this.gameObject;
				view.Buttons["Button"].functionName = "DidTapProc12_2";
			});
	}
	
	// 「次へ」がタップされた（1-2-2)
	void DidTapProc12_2()
	{
		// The tap arrives by method name and may come after destruction; returning early leaves
		// the cleared fields alone.
		if(mDestroyed) return;
		
		// ダイアログを削除
		Destroy(mDialog);
		mDialog = null;
		
		// 秘書メッセージを再表示
		CreateViewMessage();
		// The 1-2-1 callback hid the view, so it must be made visible again before Disp.
		mViewMessage.IsVisible = true;
		
		mViewMessage.Disp(PELDETRO.SecretaryLookType.Smile, Localization.instance["TUTORIAL_1_2_3_SECRETARY_TEXT"], () => StartCoroutine(Proc12_3()));
	}
	
	// 1-2-3 
	IEnumerator Proc12_3()
	{
		// 秘書メッセージを非表示
		mViewMessage.IsVisible = false;
		
		// 編集アイコンを取得
		View_ListItem_MypageIcon editIcon = mScreen.InitTutorialBottomIcons();
		
		// 背景ビュー表示
		GameObject bgGo = MCUIManager.CreateChildFromResources(mScreen.gameObject, "_Tutorial/1/View_Tutorial1123",  typeof(GameObject));

		// 編集アイコンがセンタに移動するまで待つ
		UIListItemInfinityLoop listItemLoop = editIcon.gameObject.GetComponent<UIListItemInfinityLoop>();
		// Waits until the edit icon is within one and a half cells of the centre; with a
		// CELL_WIDTH of 100 the loop ends once CenterDistanceX is 150 or less.
		while(listItemLoop.CenterDistanceX > listItemLoop.CELL_WIDTH * 3 / 2){
			yield return null;
		}
		
		// 初期化 
		InitProc13(editIcon);
		
		// Waits one frame after the 1-3 views are created before the 1-2-3 background view is
		// destroyed.
		yield return null;
		
		Destroy(bgGo);//1-2-3のお知らせビューを削除
	}
	
	// 初期化 (1-3)
	void InitProc13(View_ListItem_MypageIcon editIcon)
	{
		// 編集アイコンを演出
		mScreen.InitTutorial1_3(editIcon, gameObject, "DidTapTeamEdit");
		
		// タップ促すビューを表示
		MCUIManager.CreateChildFromResources(mScreen.gameObject, "_Tutorial/1/View_Tutorial113",  typeof(GameObject));
	}
	
	// 編集アイコンタップ
	void DidTapTeamEdit()
	{
		// 入力を止める
		MCUIManager.SharedInstance.LockInput = true;
		
		// チュートリアルを更新
		YTSApp.SharedInstance.Tutorial.GoToNextScene( (bSuccess) =>
		{
			// Input is unlocked whatever bSuccess is; the result is not used here.
			MCUIManager.SharedInstance.LockInput = false;
		});
	}

	/// <summary>
	/// Created on the first successful 7-1 server update with a 1.5 s fade; OnDestroy removes it.
	/// </summary>
	private MCBlackPanel m_blackPanel = null;
	/// <summary>
	/// Current state of the 7-1 state machine; Proc7_1_2_SecretaryMessage reads it, and most states
	/// increment it before re-entering through a callback.
	/// </summary>
	private int mStep = 0;
	
	// 初期化プロセス(3-1)
	IEnumerator InitProc3_1()
	{
		// Input is locked while effect 311 plays: first a fixed 3.4 s wait, then a poll until its
		// animation stops.
		MCUIManager.SharedInstance.LockInput = true;
		
		// 10-3 魔物全員の演出
		GameObject go = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/3/View_Tutorial311",  typeof(GameObject));
		yield return new WaitForSeconds(WAIT_TIME_FOR_3_1);
		
		// アニメ演出終了を待つ
		while(go.animation.isPlaying) yield return null;
		
		// 演出されたビューを削除
		Destroy(go);
		
		// リーカーを非表示にする
	    mScreen.SetDispLeaderCard(false);
		
		// 秘書メッセージ初期化
		CreateViewMessage();
		// Two messages are chained: dismissing 3-1-2 shows 3-1-3 on the same view, and dismissing
		// that hides the view and sets up the quest button.
		mViewMessage.Disp(PELDETRO.SecretaryLookType.Choice, Localization.instance["TUTORIAL_3_1_2_SECRETARY_TEXT"],
			() => mViewMessage.Disp(PELDETRO.SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_3_1_3_SECRETARY_TEXT"], 
				() => 
				{
					// 秘書メッセージの非表示
					mViewMessage.IsVisible = false;
					
					// 初期化（3-1-3)
					InitProc3_1_3();
				}
			)
		);

		// Unlocks as soon as the first message is shown; the rest of the chain goes on through the
		// callbacks.
		MCUIManager.SharedInstance.LockInput = false;
	}

	// 初期化（3-1-3)
	void InitProc3_1_3()
	{
		// クエストボタン初期化
		MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/3/View_Tutorial313",  typeof(GameObject));
		// Tapping the mission button calls DidTapMission by name, which moves the tutorial forward
		// the same way as the edit icon.
		mScreen.InitTutorial3_1(this.gameObject, "DidTapMission");
	}

	// ミッションタップ
	void DidTapMission()
	{
		// 編集アイコンタップと同じ
		DidTapTeamEdit();
	}

	// 初期化プロセス(7-1)
	public IEnumerator InitProc7_1()
	{
		// Locks input for 0.8 s before the secretary appears.
		MCUIManager.SharedInstance.LockInput = true;
		yield return new WaitForSeconds(WAIT_TIME_FOR_7_1);

		// リーカーを非表示にする
	    mScreen.SetDispLeaderCard(false);
		
		// 表示ステップ
		mStep = 0;
		
		// Starts the state machine at state 0; later states are reached through message, effect
		// and button callbacks that call this same method again.
		Proc7_1_2_SecretaryMessage();
		
		MCUIManager.SharedInstance.LockInput = false;
	}

	// 秘書メッセージを表示 (7-1 : 2)
	void Proc7_1_2_SecretaryMessage()
	{
		// 秘書メッセージ初期化
		CreateViewMessage();
		// Each call handles one state and usually advances mStep before registering itself as the
		// next callback. Example: state 0 shows text 2_1 and sets mStep to 1; dismissing it
		// re-enters at 1, shows 2_2 and sets 2; dismissing that plays effect1.
		switch(mStep)
		{
		case 0:
			mStep++;
			mViewMessage.Disp(PELDETRO.SecretaryLookType.Smile, Localization.instance["TUTORIAL_7_1_2_1_SECRETARY_TEXT"], Proc7_1_2_SecretaryMessage);
			break;
			
		case 1:
			mStep++;
			mViewMessage.Disp(PELDETRO.SecretaryLookType.Choice, Localization.instance["TUTORIAL_7_1_2_2_SECRETARY_TEXT"], Proc7_1_2_SecretaryMessage);
			break;
			
		case 2:
			mStep++;//YourID

			// From here the secretary text is not shown again; instead its DidEndEvent is set, so
			// the next dismiss re-enters this method while the effect plays.
			mEffectView = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/7/View_Tutorial712_effect",  typeof(GameObject));
			mEffectView.animation.Play("View_Tutorial712_effect1");
			mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
			break;
			
		case 3:
			// If the previous clip is still playing, mStep stays at 3 and the handler is set
			// again, so a tap during playback is absorbed and the next tap retries.
			if(mEffectView.animation.isPlaying == true)
			{
				mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
				return;
			}

			mStep++;//進行ログインできます
			mEffectView.animation.Play("View_Tutorial712_effect2");
			mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
			break;
      
         case 4:
         	if(mEffectView.animation.isPlaying == true)
			{
				mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
				return;
			}

			mStep++;//ログアウトもそのまま
			mEffectView.animation.Play("View_Tutorial712_effect3");
			mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
			break;
			
         // Same guard as states 3 and 4; once effect3 has finished, the secretary shows text 2_6.
         case 5:
         	if(mEffectView.animation.isPlaying == true)
			{
				mViewMessage.DidEndEvent = Proc7_1_2_SecretaryMessage; // 2回目以降演出の後にこれを呼んで、NEXTステップへ
				return;
			}

			mStep++;
			mViewMessage.Disp(PELDETRO.SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_7_1_2_6_SECRETARY_TEXT"], Proc7_1_2_SecretaryMessage);
			break;
			
		case 6:
			// Removes the effect, hides the secretary and leader card, then opens dialog 713,
			// whose Button calls this method by name to enter state 7.
			mStep++;
			
			// エフェクトを削除
			Destroy(mEffectView);
			mEffectView = null;
			
			// 秘書メッセージ非表示
			mViewMessage.IsVisible = false;

			// リーカー非表示
			mScreen.SetVisivleLeaderCardForTutorial(false);
			mDialog = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/7/View_Tutorial713",  typeof(GameObject));
			MCSimpleView view = mDialog.GetComponent<MCSimpleView>();
			view.InitButton();
			view.Buttons["Button"].target = this.gameObject;
			view.Buttons["Button"].functionName = "Proc7_1_2_SecretaryMessage";
			
			break;
			
		// The 713 dialog is destroyed, and mDialog is at once replaced by dialog 714, whose Disp
		// callback leads to state 8.
		case 7:
			mStep++;
			
			// 前ダイアログを削除
			Destroy(mDialog);	
			
			// リーカー表示
			mScreen.SetVisivleLeaderCardForTutorial(true);
			
			// ドラゴリー＞ログインボタン演出
			mDialog = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/7/View_Tutorial714",  typeof(GameObject));
			mDialog.GetComponent<View_Tutorial714>().Disp(Localization.instance["TUTORIAL_7_1_4_1_SECRETARY_TEXT"], Proc7_1_2_SecretaryMessage);
			
			//演出エフェクト表示
			mEffectView = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/7/View_Tutorial714_effect1",  typeof(GameObject));//ドラゴリー点滅
			
			break;
         // Reuses the same 714 dialog with the second text and adds the second blinking effect;
         // its callback leads to state 9.
         case 8:
			mStep++;//ここから点滅無し ログアウトした後はこっちを再生
			mEffectView2 = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/7/View_Tutorial714_effect2",  typeof(GameObject));//ログイン点滅
			mDialog.GetComponent<View_Tutorial714>().Disp(Localization.instance["TUTORIAL_7_1_4_2_SECRETARY_TEXT"], Proc7_1_2_SecretaryMessage);
			break;
			
			// Removes both effects and calls straight into state 10 without waiting for input.
			case 9:
			mStep++;//エフェクトを停止 ここまでは、ログアウトしてない場合の話
			
			// エフェクト削除
			Destroy(mEffectView2);
			mEffectView2 = null;
			Destroy(mEffectView);
			mEffectView = null;
			
			Proc7_1_2_SecretaryMessage();
			break;
			
			// State 10 does not advance mStep until the server update succeeds and the fade-in
			// finishes. On error, the 714 dialog's DidEndEvent is set again so that dismissing it
			// retries this state.
			case 10:
			// サーバへ反映 
			EndProc7_1((bError) => 
			{
				if(bError)
				{
					// エラーの場合はダイアログを表示し直し
					mDialog.GetComponent<View_Tutorial714>().DidEndEvent = Proc7_1_2_SecretaryMessage;
					return;
				}
				
				if(m_blackPanel == null){
					m_blackPanel = MCBlackPanel.Create();
					MCUIManager.AddChild(this.gameObject, m_blackPanel.gameObject);
					m_blackPanel.FadeAnimTime = 1.5f;
				}
				
				m_blackPanel.PlayFadeIn(() => {
					// mStep moves to 11, where further calls do nothing, before the end coroutine
					// runs.
					mStep++;
					StartCoroutine(EffectEndProc());
				});
			});
			break;
			
			case 11:
			break;

		default:
			break;
		}
	}
	
	// 7-1を終了する
	void EndProc7_1(System.Action<bool> didEnd)
	{
		// Input is locked during the server update and unlocked in its callback; didEnd is skipped
		// if this component was destroyed in the meantime.
		MCUIManager.SharedInstance.LockInput = true;
		
		// Mapが終わったことを記録
		YTSApp.SharedInstance.Tutorial.UpdateCount((bError) =>
		{
			MCUIManager.SharedInstance.LockInput = false;
			
			if(mDestroyed) return;
			
			didEnd(bError);
		});
	}
	
	// エフェクト演出終わりの処理
	IEnumerator EffectEndProc()
	{
		// ダイアログ削除
		Destroy(mDialog);
		mDialog = null;
		// Each step is one frame apart: the dialog is removed, then the leader card is shown and
		// the black panel hidden, then the notice controller is added.
		yield return null;

		// リーカー表示
		mScreen.SetVisivleLeaderCardForTutorial(true);
		m_blackPanel.IsVisible = false;
		yield return null;
	
		// チュートリアル用アイコン表示
		mScreen.InitPennantViewForTutorialEnd();
		// A MypageNoticeSController takes over the screen and gets mScreen through Init, just as
		// this controller did.
		mScreen.gameObject.AddComponent<MypageNoticeSController>().Init(mScreen);
		yield return null;
		
		// Destroying the component runs OnDestroy, which removes the remaining views, including
		// the black panel.
		Destroy(this);//チュートリアル用のコントローラライフ終了
	}

	// 秘書ビューを作る
	View_TutorialSecretaryMessage CreateViewMessage()
	{
		// Returns the existing view when there is one, so every step shares one secretary view.
		if(mViewMessage == null)
		{
			mViewMessage = View_TutorialSecretaryMessage.Create(this.gameObject);
		}
		return mViewMessage;
	}
	
}
