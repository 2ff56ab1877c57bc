/*
 * Runs a scripted team-edit tutorial as a chain of coroutines and callbacks. Start waits for Init
 * to supply the controller, then picks an entry stage from the tutorial count; each stage starts
 * the next one after a tap, a dialog action or the dismissal of a message. The stages share one
 * reused secretary message view (m_viewMessage), one current overlay (m_view) and a page counter
 * (m_step). Input is locked while the code waits for mode changes or screens and is unlocked
 * before the user has to act. Several async callbacks check m_bDestroyed so that results arriving
 * after OnDestroy are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;

public class TeamEditTutorialSController : MonoBehaviour
{
	/// <summary>
	/// Seconds to wait after Init supplies the controller before the first stage begins.
	/// </summary>
	const float START_WAIT_TIME = 0.5f;

	/// <summary>
	/// Set by OpenSideMenu; run when the menu button is tapped, before the slide menu starts to
	/// move.
	/// </summary>
	System.Action					m_willOpenSideMenu;
	/// <summary>
	/// Set by OpenSideMenu; run once the slide menu reports that its move has finished.
	/// </summary>
	System.Action					m_didOpenSideMenu;

	TeamEditSController				m_ctrl;
	/// <summary>
	/// Created lazily by CreateViewMessage and reused by every stage; stages hide it through
	/// IsVisible, and it is destroyed only in OnDestroy.
	/// </summary>
	View_TutorialSecretaryMessage	m_viewMessage;
	/// <summary>
	/// The current tutorial overlay loaded from resources; each stage destroys it and nulls it
	/// before moving on, so OnDestroy only removes one that is still live.
	/// </summary>
	GameObject						m_view;
	bool							m_bDestroyed;
	/// <summary>
	/// Page index for the multi-page message sequences; it is reset to 0 before each sequence and
	/// advanced once per handled call.
	/// </summary>
	int								m_step;
//----------------------------------------------------------------
	void OnDestroy()
	{
		if( m_viewMessage != null )
		{
			Destroy( m_viewMessage.gameObject );
			m_viewMessage = null;
		}
		if( m_view != null )
		{
			Destroy(m_view);
			m_view = null;
		}
		m_bDestroyed = true;
	}
//----------------------------------------------------------------
	public void Init(TeamEditSController ctrl)
	{
		m_ctrl = ctrl;
	}
	IEnumerator Start()
	{
		// Init may arrive after Start has begun, so poll each frame until the controller is set.
		while( m_ctrl == null ){ yield return null; }

		yield return new WaitForSeconds(START_WAIT_TIME);

		// The tutorial count selects the entry stage: 1 starts the fielder intro, 2 the pitcher
		// intro and 3 the closing stage. Any other value only sets Fielder mode and starts no
		// stage.
		switch (YTSApp.SharedInstance.Tutorial.Count)
		{
		case 1:
			m_ctrl.CommonData.ChangeMode(TeamEditData.Mode.Fielder);
			yield return StartCoroutine(InitProc2_1());
			break;
		case 2:
			m_ctrl.CommonData.ChangeMode(TeamEditData.Mode.Pitcher);
			yield return StartCoroutine(InitProc2_2());
			break;
		case 3:
			m_ctrl.CommonData.ChangeMode(TeamEditData.Mode.Pitcher);
			yield return StartCoroutine(InitProc2_5());
			break;
		default:
			m_ctrl.CommonData.ChangeMode(TeamEditData.Mode.Fielder);
			break;
		}
	}
//----------------------------------------------------------------
	IEnumerator InitProc2_1()
	{
		MCUIManager.SharedInstance.LockInput = true;
		while( m_ctrl.CommonData.NowMode != TeamEditData.Mode.Fielder ){ yield return null; }
		Screen_TeamEditFielder screen;
		// The screen component may not exist right after the mode change, so poll every 0.3 s
		// until NowScreenGo carries it.
		do
		{
			yield return new WaitForSeconds(0.3f);
			screen = m_ctrl.NowScreenGo.GetComponent<Screen_TeamEditFielder>();
		}while(screen == null);
		yield return StartCoroutine(screen.PlayStartAnimInTutorial2_1());
		MCUIManager.SharedInstance.LockInput = false;

		m_step = 0;
		Proc2_1_2_SecretaryMessage();
	}
	/// <summary>
	/// Passed to Disp as its own dismiss callback, so each tap re-enters with the next m_step: 0, 1
	/// and 2 show the three pages, and 3 hides the message and prepares the side-menu step. At step
	/// 4 further calls do nothing.
	/// </summary>
	void Proc2_1_2_SecretaryMessage()
	{
		this.CreateViewMessage();

		switch (m_step)
		{
		case 0:
			m_step++;
			m_viewMessage.IsVisible = true;
			m_viewMessage.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_1_2_1_SECRETARY_TEXT"], Proc2_1_2_SecretaryMessage );
			break;
		case 1:
			m_step++;
			m_viewMessage.Disp( SecretaryLookType.Smile, Localization.instance["TUTORIAL_2_1_2_2_SECRETARY_TEXT"], Proc2_1_2_SecretaryMessage );
			break;
		case 2:
			m_step++;
			m_viewMessage.Disp( SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_2_1_2_3_SECRETARY_TEXT"], Proc2_1_2_SecretaryMessage );
			break;
		case 3:
			m_step++;
			m_viewMessage.IsVisible = false;
			// willOpen hides this overlay while the menu slides; didOpen shows it again in its 214
			// layout and redirects the Pitcher button here.
			m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial213", typeof(GameObject));
			OpenSideMenu(
				()=>{
					m_view.SetActive(false);
				},
				()=>{
					m_view.SetActive(true);
					m_view.GetComponent<View_Tutorial213>().InitFor214();
					UIButtonMessage button = m_ctrl.ViewMenu.Buttons["Pitcher"];
					button.target   = this.gameObject;
					button.functionName = "DidTapPitcherButton";
				});
			break;
		case 4:
			break;
		default:
			break;
		}
	}
	void DidTapPitcherButton()
	{
		// If UpdateCount reports an error, nothing changes: the overlay stays and the Pitcher
		// button still targets this method, so the user can tap again.
		YTSApp.SharedInstance.Tutorial.UpdateCount((bool bError)=>{
			if( m_bDestroyed ){ return; }

			if( !bError )
			{
				Destroy(m_view);
				m_view = null;
				// Only after a successful update is the menu's own pitcher action run; InitProc2_2
				// then waits for Pitcher mode.
				m_ctrl.ViewMenu.DidTapPitcher();
				StartCoroutine(InitProc2_2());
			}
		});
	}
//----------------------------------------------------------------
	IEnumerator InitProc2_2()
	{
		MCUIManager.SharedInstance.LockInput = true;
		while( m_ctrl.CommonData.NowMode != TeamEditData.Mode.Pitcher ){ yield return null; }
		yield return new WaitForSeconds(0.5f);
		yield return Resources.UnloadUnusedAssets();
		MCUIManager.SharedInstance.LockInput = false;

		this.CreateViewMessage();
		m_viewMessage.IsVisible = true;
		m_viewMessage.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_2_2_SECRETARY_TEXT"], ()=>{
			m_viewMessage.IsVisible = false;
			StartCoroutine(Proc2_2_3());
		} );
	}
	/// <summary>
	/// Waits for the highlight animation to finish, then shows the overlay and hooks the pitcher
	/// screen's tutorial action. When that action fires, input is locked, and it stays locked until
	/// InitProc2_2_4 has found and hooked the confirm dialog.
	/// </summary>
	IEnumerator Proc2_2_3()
	{
		yield return StartCoroutine(BrightPitcherCardProc());

		m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial223", typeof(GameObject));
		m_ctrl.NowScreenGo.GetComponent<Screen_TeamEditPitcher>().InitTutorial2_2_3( ()=>{
			if( m_bDestroyed ){ return; }

			MCUIManager.SharedInstance.LockInput = true;
			Destroy(m_view);
			m_view = null;
			StartCoroutine(InitProc2_2_4());
		} );
	}
	/// <summary>
	/// Yields one frame before checking isPlaying, so the loop tests an animation that has had a
	/// frame to start; the overlay is destroyed once it stops.
	/// </summary>
	IEnumerator BrightPitcherCardProc()
	{
		GameObject brightView = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial221", typeof(GameObject));
		yield return null;

		while( brightView.animation.isPlaying )
		{
			yield return null;
		}
		Destroy(brightView);
	}
	IEnumerator InitProc2_2_4()
	{
		// The confirm dialog appears after the pitcher screen's tutorial action, so search for it
		// every frame.
		Dialog_TeamEdit_ChangeConfirm dialog = null;
		do
		{
			yield return null;
			dialog = GameObject.FindObjectOfType(typeof(Dialog_TeamEdit_ChangeConfirm)) as Dialog_TeamEdit_ChangeConfirm;
		}while( dialog == null );

		m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial224", typeof(GameObject));
		// Replaces the dialog's change handler: the overlay is removed, the hook is cleared and
		// the dialog's own DidTapChange is invoked, and then stage 2_3 waits for ChangePlayer
		// mode.
		dialog.DidTapChangeEvent = ()=>{
			Destroy(m_view);
			m_view = null;
			dialog.DidTapChangeEvent = null;
			dialog.DidTapChange();
			dialog = null;

			StartCoroutine(InitProc2_3());
		};
		yield return null;
		MCUIManager.SharedInstance.LockInput = false;
	}
//----------------------------------------------------------------
	IEnumerator InitProc2_3()
	{
		MCUIManager.SharedInstance.LockInput = true;
		while( m_ctrl.CommonData.NowMode != TeamEditData.Mode.ChangePlayer ){ yield return null; }

		Screen_TeamEdit_Change screen;
		do
		{
			yield return new WaitForSeconds(0.3f);
			screen = m_ctrl.NowScreenGo.GetComponent<Screen_TeamEdit_Change>();
		}while(screen == null);

		// Messages start only after the screen reports IsInitEnd plus a further 0.5 s.
		while(!screen.IsInitEnd){ yield return null; }

		yield return new WaitForSeconds(0.5f);

		this.CreateViewMessage();
		m_viewMessage.IsVisible = true;
		m_viewMessage.Disp( SecretaryLookType.Smile, Localization.instance["TUTORIAL_2_3_2_1_SECRETARY_TEXT"], ()=>{
			m_viewMessage.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_3_2_2_SECRETARY_TEXT"], ()=>{
				m_viewMessage.IsVisible = false;
				m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial233", typeof(GameObject));
				// The callback receives the chosen card. The screen is shifted 6000 units along
				// negative x rather than destroyed; the target and chosen cards swap positions,
				// the mode returns to Pitcher, and stage 2_4 receives both cards for its change
				// animation.
				screen.SetTutorialButton((changePlayer)=>{
					MCUIManager.SharedInstance.LockInput = true;
					screen.transform.Translate(-6000, 0, 0);
					Destroy(m_view);
					m_view = null;

					OwnPlayerCard targetPlayer = m_ctrl.CommonData.ChangeTargetMember;
					YTSApp.SharedInstance.MyUser.CardList.ChangePosition( targetPlayer, changePlayer );
					m_ctrl.CommonData.ChangeMode(TeamEditData.Mode.Pitcher);
					StartCoroutine(InitProc2_4(targetPlayer, changePlayer));
				});
			});
		} );

		yield return null;
		MCUIManager.SharedInstance.LockInput = false;
	}
//----------------------------------------------------------------
	IEnumerator InitProc2_4(OwnPlayerCard targetPlayer, OwnPlayerCard changePlayer)
	{
		// Unlike the earlier polling loops, this one checks NowScreenGo for null and polls every
		// frame.
		while( m_ctrl.CommonData.NowMode != TeamEditData.Mode.Pitcher ){ yield return null; }
		Screen_TeamEditPitcher screen = null;
		do
		{
			yield return null;
			if( m_ctrl.NowScreenGo != null )
			{
				screen = m_ctrl.NowScreenGo.GetComponent<Screen_TeamEditPitcher>();
			}
		}while(screen == null);
		while(!screen.IsInitEnd){ yield return null; }

		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(screen.PlayChangeAnimInTutorial2_4(targetPlayer, changePlayer));

		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(BrightPitcherCardProc());

		yield return new WaitForSeconds(0.2f);
		this.CreateViewMessage();
		m_viewMessage.IsVisible = true;
		m_viewMessage.Disp( SecretaryLookType.Smile, Localization.instance["TUTORIAL_2_4_2_1_SECRETARY_TEXT"], ()=>{
			m_viewMessage.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_4_2_2_SECRETARY_TEXT"], ()=>{
				m_viewMessage.IsVisible = false;
				m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial243", typeof(GameObject));
				// willOpen removes the 243 overlay; didOpen loads the 244 overlay, then routes and
				// enables the OK button so that it calls DidTapUpdateButton.
				OpenSideMenu(
					()=>{
						Destroy(m_view);
						m_view = null;
					},
					()=>{
						m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial244", typeof(GameObject));
						UIButtonMessage button = m_ctrl.ViewMenu.Buttons["OkButton"];
						button.target   = this.gameObject;
						button.functionName = "DidTapUpdateButton";
						button.SetEnable(true);
					});
			});
		} );

		yield return null;
		MCUIManager.SharedInstance.LockInput = false;
	}
	/// <summary>
	/// Locks input and the loading indicator, then calls UpdateTeamEditChange by name after 0.4 s.
	/// The destroyed check covers only the moment of the tap, and renaming the target method breaks
	/// the string-based Invoke.
	/// </summary>
	void DidTapUpdateButton()
	{
		if( m_bDestroyed ){ return; }

		MCUIManager.SharedInstance.LockInput = true;
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		this.Invoke("UpdateTeamEditChange", 0.4f);
	}
	/// <summary>
	/// Commits the tutorial card changes, releases both locks and continues with the closing stage.
	/// </summary>
	void UpdateTeamEditChange()
	{
			Destroy(m_view);
			m_view = null;
			m_ctrl.ViewMenu.SetTutorialUpdateDisp();
			YTSApp.SharedInstance.MyUser.CardList.UpdateFromTutorialTeamEdit();
			View_NowLoading.SharedInstance.IsVisibleLock = false;
			MCUIManager.SharedInstance.LockInput = false;
			StartCoroutine(InitProc2_5());
	}
	IEnumerator InitProc2_5()
	{
		MCUIManager.SharedInstance.LockInput = true;
		while( m_ctrl.CommonData.NowMode != TeamEditData.Mode.Pitcher ){ yield return null; }
		// The closing stage also waits for the slide menu to close, because stage 2_4 leaves it
		// open.
		while( m_ctrl.ViewMenu.SlideMenu.IsOpened ){ yield return null; }
		yield return new WaitForSeconds(0.5f);
		yield return Resources.UnloadUnusedAssets();
		MCUIManager.SharedInstance.LockInput = false;

		this.CreateViewMessage();
		m_viewMessage.IsVisible = true;
		m_viewMessage.Disp( SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_2_5_1_SECRETARY_TEXT"], ()=>{
			m_viewMessage.IsVisible = false;
			m_step = 0;
			Proc2_5_2_SecretaryMessage();
		} );
	}

	/// <summary>
	/// Uses the message component on the 2522 overlay rather than m_viewMessage, and each page
	/// plays an animation. The method serves as both the Disp callback and DidEndEvent. While an
	/// animation is still playing, a call only registers itself as DidEndEvent and leaves m_step
	/// unchanged, so the page advances on a later call once the animation has stopped. Step 3
	/// destroys the overlay and moves on to InitProc2_5_3.
	/// </summary>
	void Proc2_5_2_SecretaryMessage()
	{
		switch (m_step)
		{
		case 0:
			m_step++;
			m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial2522", typeof(GameObject));
			View_TutorialSecretaryMessage message = m_view.GetComponent<View_TutorialSecretaryMessage>();
			message.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_5_2_1_SECRETARY_TEXT"], Proc2_5_2_SecretaryMessage );
			message.animation.Play("View_Tutorial2522a");
		break;
		case 1:
			View_TutorialSecretaryMessage animObj = m_view.GetComponent<View_TutorialSecretaryMessage>();
			if( animObj.animation.isPlaying )
			{
				animObj.DidEndEvent = Proc2_5_2_SecretaryMessage;
			}
			else
			{
				m_step++;
				animObj.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_5_2_2_SECRETARY_TEXT"], Proc2_5_2_SecretaryMessage );
				animObj.animation.Play("View_Tutorial2522b");
				animObj.DidEndEvent = Proc2_5_2_SecretaryMessage;
			}
		break;
		case 2:
			View_TutorialSecretaryMessage animObj2 = m_view.GetComponent<View_TutorialSecretaryMessage>();
			if( animObj2.animation.isPlaying )
			{
				animObj2.DidEndEvent = Proc2_5_2_SecretaryMessage;
			}
			else
			{
				m_step++;
				animObj2.Disp( SecretaryLookType.Choice, Localization.instance["TUTORIAL_2_5_2_3_SECRETARY_TEXT"], Proc2_5_2_SecretaryMessage );
				animObj2.animation.Play("View_Tutorial2522c");
				animObj2.DidEndEvent = Proc2_5_2_SecretaryMessage;
			}
		break;
		case 3:
			View_TutorialSecretaryMessage animObj3 = m_view.GetComponent<View_TutorialSecretaryMessage>();
			if( animObj3.animation.isPlaying )
			{
				animObj3.DidEndEvent = Proc2_5_2_SecretaryMessage;
			}
			else
			{
				m_step++;
				Destroy(m_view);
				m_view = null;
				InitProc2_5_3();
			}
		break;
		case 4:
		break;
		default:
		break;
		}
	}
	void InitProc2_5_3()
	{
		this.CreateViewMessage();
		m_viewMessage.IsVisible = true;
		m_viewMessage.Disp( SecretaryLookType.Smile, Localization.instance["TUTORIAL_2_5_3_SECRETARY_TEXT"], ()=>{
			m_viewMessage.IsVisible = false;
			m_view = MCUIManager.CreateChildFromResources(this.gameObject, "_Tutorial/2/View_Tutorial253", typeof(GameObject));
			// If no footer is found, the 253 overlay stays and nothing is wired. Otherwise the
			// footer component is disabled and an added UIButtonMessage sends footer taps to
			// DidTapFooter.
			View_BottomFooter bottomFooter = GameObject.FindObjectOfType(typeof(View_BottomFooter)) as View_BottomFooter;
			if( bottomFooter == null ){ return; }
			bottomFooter.enabled = false;
			UIButtonMessage button = bottomFooter.gameObject.AddComponent<UIButtonMessage>();
			button.target = this.gameObject;
			button.functionName = "DidTapFooter";
		} );
	}
	void DidTapFooter()
	{
		// The callback ignores bError, so a failed scene change leaves the user on this screen
		// with the footer still routed here.
		YTSApp.SharedInstance.Tutorial.GoToNextScene((bool bError)=>{
			if( m_bDestroyed ){ return; }
		});
	}
//----------------------------------------------------------------
	void OpenSideMenu( System.Action willOpen, System.Action didOpen )
	{
		m_willOpenSideMenu = willOpen;
		m_didOpenSideMenu  = didOpen;

		UIButtonMessage button = m_ctrl.ViewHUD.Buttons["MenuButton"];
		button.target   = this.gameObject;
		button.functionName = "DidTapSideMenuButton";
	}
	/// <summary>
	/// Subscribes to the slide menu's move event just before opening it; DidOpenSideMenu
	/// unsubscribes first, so its handler runs once per tap, whatever bOpened reports.
	/// </summary>
	void DidTapSideMenuButton()
	{
		MCUIManager.SharedInstance.LockInput = true;
		if( m_willOpenSideMenu != null ){ m_willOpenSideMenu(); }

		m_ctrl.ViewMenu.SlideMenu.DidOpenCloseMoveEvent += DidOpenSideMenu;
		m_ctrl.ViewMenu.DidTapOpenClose(null);
	}
	void DidOpenSideMenu(UISlideMenu sender, bool bOpened)
	{
		m_ctrl.ViewMenu.SlideMenu.DidOpenCloseMoveEvent -= DidOpenSideMenu;

		if( m_didOpenSideMenu != null ){ m_didOpenSideMenu(); }
		MCUIManager.SharedInstance.LockInput = false;
	}
//----------------------------------------------------------------
	View_TutorialSecretaryMessage CreateViewMessage()
	{
		// A message view is created only on first use; later calls return the same instance.
		if( m_viewMessage == null )
		{
			m_viewMessage = View_TutorialSecretaryMessage.Create( this.gameObject );
		}
		return m_viewMessage;
	}
//----------------------------------------------------------------
}
