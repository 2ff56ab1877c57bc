/*
 * Slide-out menu for switching between the Have and Storage modes of the sale flow. Start waits
 * for Init to supply the shared data, then hooks the slide events. While the menu moves, buttons
 * and input are locked; the dock hides as the menu opens and returns once it closes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISlideMenu))]
public class View_CardSellMenu : MCView
{
	private CardSellData m_commonData;

	public UISlideMenu SlideMenu { get; private set; }

	private void Awake()
	{
		SlideMenu = GetComponent<UISlideMenu>();
	}
	
	protected override void OnDestroy ()
	{
		if (m_commonData != null)
		{
			m_commonData.DidChangeMode -= DidChangeMode;
		}
		
		base.OnDestroy ();
	}

	public void Init(CardSellData data)
	{
		m_commonData = data;
		m_commonData.DidChangeMode += DidChangeMode;
	}

	IEnumerator Start()
	{
		while (m_commonData == null)
		{
			yield return null;
		}

		InitInternalLabel();
		InitInternalButton();
		
		SlideMenu.Init (null);
		SlideMenu.WillOpenCloseMoveEvent += (UISlideMenu sender, bool IsWillOpen) => 
			{ 
				if(IsWillOpen){
					Dock.SharedInstance.IsVisible = false;
				}
				SetButtonEnable(false);
			};
		SlideMenu.DidOpenCloseMoveEvent += (UISlideMenu sender, bool bOpened) => 
			{
				if(!bOpened){
					Dock.SharedInstance.IsVisible = true;
				}
				SetButtonEnable(true);
			};
	}

	void DidChangeMode(CardSellData.Mode mode, CardSellData.Screen screen)
	{
	}
	
	private void SetButtonEnable(bool bEnable)
	{
		MCUIManager.SharedInstance.LockInput = !bEnable;

		// メニューボタン
		IsEnableButton = bEnable;
		
		if (bEnable == false || m_commonData == null) {
			return;
		}
		
		// 現在のモードのボタンを使用禁止にしておく
		if (Buttons.ContainsKey(m_commonData.NowMode.ToString()))
		{
			Buttons[m_commonData.NowMode.ToString()].SetEnable(false);
		}
	}

	// スライドイン用
	public void DidTapOpenClose()
	{
		SlideMenu.StartOpenCloseMove (null);
	}
	
	// Haveボタン
	private void DidTapHave()
	{
		DidTapModeChangeButton (CardSellData.Mode.Have);
	}
	
	// Storageボタン
	private void DidTapStorage()
	{
		DidTapModeChangeButton (CardSellData.Mode.Storage);
	}
	
	// Mode変更ボタン
	private void DidTapModeChangeButton(CardSellData.Mode newMode)
	{
		// Input stays locked until the menu closes after a 0.5 second delay. ChangeMode already
		// resets the screen to SelectCard and drops the chosen cards.
		MCUIManager.SharedInstance.LockInput = true;
		m_commonData.ChangeMode (newMode);

        SlideMenu.StartCloseDelay(0.5f, () =>
        {
			MCUIManager.SharedInstance.LockInput = false;
		});
	}
}
