/*
 * Holds two bottom buttons and the action each one runs. Callers set the caption sprite and choose
 * either a single left button or both buttons through SetUpButtonState, and taps reach the stored
 * delegates through DidTapBottomButton0 and DidTapBottomButton1.
 */
using UnityEngine;
using System;

public class MissionBottomButton : MCView {
	//================================================================
	public enum SpriteType
	{
		Start,
		Continue,
		Next,
		Restart,
		View,
		ReMach,
		Mypage,
	}

	//================================================================
	UIButtonMessage[] m_buttons = new UIButtonMessage[2];
	/// <summary>
	/// Paired by index with m_buttons: index 0 is the left button and index 1 the right.
	/// </summary>
	System.Action[] m_tapDelegates = new System.Action[2];

	//----------------------------------------------------------------
	void Awake()
	{
		InitInternalButton();
		InitInternalSprite();

		// Takes the buttons named BottomButton0 and BottomButton1 from the view's button table.
		for( int i = 0; i < 2; ++i )
		{
			m_buttons[i] = Buttons["BottomButton" + i];
		}

		// Both buttons start hidden until SetUpButtonState is called.
		HideButton();
	}

	//----------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------
	public void SetButtonEnable( bool isEnableLeft, bool isEnableRight )
	{
		m_buttons[0].SetEnable(isEnableLeft);
		m_buttons[1].SetEnable(isEnableRight);
	}

	//----------------------------------------------------------------
	public void HideButton()
	{
		m_buttons[0].gameObject.SetActive(false);
		m_buttons[1].gameObject.SetActive(false);
	}

	//---------------------------------------------------------------------------
	public void SetUpButtonState(SpriteType type, Action tapDelegate)
	{
		// ボタンを表示
		m_buttons[0].gameObject.SetActive(true);

		// 文字画像を表示
		m_tapDelegates[0] = tapDelegate;
		// The right button is hidden, but its stored delegate is left as it was.
		ChangeType(type);

		// 右ボタンを非表示
		m_buttons[1].gameObject.SetActive(false);
	}

	//---------------------------------------------------------------------------
	public void SetUpButtonState(SpriteType type, Action tapDelegateLeft, Action tapDelegateRight)
	{
		// 左ボタン
		m_buttons[0].gameObject.SetActive(true);
		m_tapDelegates[0] = tapDelegateLeft;
		ChangeType(type);

		// 右ボタン
		m_buttons[1].gameObject.SetActive(true);
		m_tapDelegates[1] = tapDelegateRight;
	}

	//---------------------------------------------------------------------------
	void ChangeType( SpriteType type )
	{
		// The sprite name comes from the enum member name; for example, SpriteType.Continue gives
		// Btn_Continue.
		Sprites["TextTexture"].spriteName = "Btn_" + type;
	}

	//-------------------------------------------------------------------
	void DidTapBottomButton0()
	{
		// A tap with no stored delegate does nothing.
		if( m_tapDelegates[0] != null )
		{
			m_tapDelegates[0]();
		}
	}

	//-------------------------------------------------------------------
	void DidTapBottomButton1()
	{
		if( m_tapDelegates[1] != null )
		{
			m_tapDelegates[1]();
		}
	}
}
