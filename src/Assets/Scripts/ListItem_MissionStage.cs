/*
 * Fills one list row for a mission from a RocMission, picking one of two layouts by
 * IsTypeOpenGame. Init must run first, because it sets up the label, button and sprite lookups and
 * stores GameData, which the display methods and SetButtonEnable read. The normal layout shows the
 * game number, both team marks and, once the mission is finished, the scores. The open-game layout
 * shows only the home mark. A locked mission gets a disabled button and half-transparent marks,
 * and a tap passes GameData to the stored callback.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using System;

/// <summary>
/// @brief ミッションステージのリストアイテム
/// </summary>
public class ListItem_MissionStage : MCView
{

	/// <summary>
	/// Only SetSelected uses this, and it must be assigned before SetSelected is called.
	/// </summary>
	public UIButtonSelectable SelectableButton;
	/// <summary>
	/// @brief アイテムデータ
	/// </summary>
	public RocMission GameData
	{
		get;
		private set;
	}


	Action<RocMission> m_didTap;

	/// <summary>
	/// @brief 作成する
	/// </summary>
	public void Init(RocMission data, Action<RocMission> didTap )
	{
		this.InitInternalLabel();
		this.InitInternalButton();
		this.InitInternalSprite();

		m_didTap = didTap;
		
		this.GameData = data;
		if( this.GameData.IsTypeOpenGame == true )
			this.InitDisplayOpenGame();
		else
			this.InitDisplayNormalGame();

	}
	/// <summary>
	/// @brief 通常ゲーム表示のセット
	/// </summary>
	void InitDisplayNormalGame()
	{
		// NEW
		this.Sprites["NewIcon"].enabled = this.GameData.IsStateNew;
		// Both viewed labels are shown only for finished missions.
		this.Labels["ViewedLabel1"].enabled = this.GameData.IsStateFinished;
		this.Labels["ViewedLabel2"].enabled = this.GameData.IsStateFinished;
		this.Labels["PGM_MuchNumber"].text = string.Format( Localization.instance["COMMON_GAME_COUNT0"], this.GameData.ParamInfo.game.ToString() );

		// Runs after GameData is set, because SetButtonEnable reads its type.
		this.SetButtonEnable( !this.GameData.IsStateLock );
		
		// チームマーク
		this.Sprites["MarkHome"].spriteName = ((TeamID)this.GameData.ParamInfo.vs_h).ToSpriteNameOfLogoS();
		// vs_h and vs_v are cast to TeamID to pick a small logo, and MakePixelPerfect resizes the
		// sprite to fit its new image.
		this.Sprites["MarkHome"].MakePixelPerfect();
		
		this.Sprites["MarkVisitor"].spriteName = ((TeamID)this.GameData.ParamInfo.vs_v).ToSpriteNameOfLogoS();
		this.Sprites["MarkVisitor"].MakePixelPerfect();
		
		
        // Scores are written only for finished missions; otherwise the labels keep the text they
        // already had.
        if ( this.GameData.IsStateFinished ) 
		{
			this.Labels["PGM_ScoreHome"].text = this.GameData.HTotalPoint.ToString();
			this.Labels["PGM_ScoreVisitor"].text = this.GameData.VTotalPoint.ToString();
		}
	}
	
	/// <summary>
	/// @brief オープンゲーム表示のセット
	/// </summary>
	void InitDisplayOpenGame()
	{
		// NEW
		this.Sprites["NewIcon"].enabled = this.GameData.IsStateNew;
	
		this.SetButtonEnable( !this.GameData.IsStateLock );
		
		// チームマーク
		this.Sprites["MarkHome"].spriteName = ((TeamID)this.GameData.ParamInfo.vs_h).ToSpriteNameOfLogoS();
		this.Sprites["MarkHome"].MakePixelPerfect();
	}
	/// <summary>
	/// @brief ボタンの制御を行う
	/// </summary>
	public void SetButtonEnable(bool value)
	{
		this.Buttons["Button"].SetEnable(value);
		// Enabled rows draw their marks at full opacity, and disabled rows at 0.5.
		float alpha = value == true ? 1.0f:0.5f;
		this.Sprites["MarkHome"].alpha		= alpha;
		// Open games show no visitor mark, so the exhibition icon is faded instead.
		if( this.GameData.IsTypeOpenGame == true )
		{
			this.Sprites["Exhibition_Icon"].alpha = alpha;
		}
		else
		{
			this.Sprites["MarkVisitor"].alpha  	= alpha;
		}
	}
	public void SetSelected()
	{
		SelectableButton.IsSelected = true;
	}
	
	/// <summary>
	/// @brief ボタンを押した際に呼ばれるメソッド
	/// </summary>
	void DidTap()
	{
		// With no callback set, a tap does nothing.
		if( m_didTap != null )
			m_didTap( this.GameData );
	}
}
