/*
 * Colors the stat labels of a player list item to show how a candidate compares with the member
 * being replaced, and fills its position and batting-order labels. Init stores the pair, taking
 * the baseline from the shared data's ChangeTargetMember. Start waits for it, then compares each
 * value pair through CompareValueForColor. Every label or sprite is looked up by key and skipped
 * when the host prefab lacks it, so the component fits both the dialog item and the list rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;

/// <summary>
/// 入れ替えでのパラメータ情報
/// </summary>
public class View_ListItem_PlayerChangeInfo : MCView
{
	#region private プロパティ
	/// <summary>共通データ</summary>
	TeamEditData m_commonData;

	/// <summary>登録されているプレイヤー</summary>
	PELDETRO.OwnPlayerCard m_sourcePlayer;

	/// <summary>入れ替え先のプレイヤー</summary>
	PELDETRO.OwnPlayerCard m_changePlayer;
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">共通データ</param>
	/// <param name="changePlayer">リストアップ対象の選手</param>
	public void Init( TeamEditData data, PELDETRO.OwnPlayerCard changePlayer )
	{
		this.m_commonData = data;
		// The baseline always comes from the shared data, so every row compares against the same
		// member.
		this.m_sourcePlayer = m_commonData.ChangeTargetMember;
		this.m_changePlayer = changePlayer;
	}

	#region 外部から呼ばれるUnity親スクリプトの機能
	IEnumerator Start()
	{
		// Init is called after AddComponent, so Start may run first and waits until the baseline
		// is set.
		while( m_sourcePlayer == null )
			yield return null;

		InitInternalLabel();
		InitInternalSprite();

		// 連携
		if( Labels.ContainsKey( "PGM_Prm_Conbo" ) )
			Labels[ "PGM_Prm_Conbo" ].color = CompareValueForColor( m_sourcePlayer.Combination, m_changePlayer.Combination );

		// 総合
		if( Labels.ContainsKey( "PGM_Prm_TotalPower" ) )
			Labels[ "PGM_Prm_TotalPower" ].color = CompareValueForColor( m_sourcePlayer.TotalPower, m_changePlayer.TotalPower );

		// メンタル
		Color mentalColor = CompareValueForColor( m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.Mental ), m_changePlayer.GetAbility( PELDETRO.PlayerAbility.Mental ) );
		// Mental is computed once and applied to both the caption and the value label when
		// present.
		if( Labels.ContainsKey( "Mental" ) )
			Labels[ "Mental" ].color = mentalColor;
		if( Labels.ContainsKey( "PGM_Prm_Mental" ) )
			Labels[ "PGM_Prm_Mental" ].color = mentalColor;

		// ----------- 能力 -------------
		if( m_sourcePlayer.IsTypeFielder == true )
		{
			// ミート
			Color powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatSkill ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatSkill ) );
			// The branch follows the baseline's type, not the candidate's. For a fielder, slots 1
			// to 5 compare meet, power, run, throw and defence, and a slot's caption and value
			// share one color.
			if( Labels.ContainsKey( "PGM_Chr_Prm_1" ) )
				Labels[ "PGM_Chr_Prm_1" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_1" ) )
				Labels[ "PGM_Prm_1" ].color = powerColor;

			// パワー
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatPower ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatPower ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_2" ) )
				Labels[ "PGM_Chr_Prm_2" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_2" ) )
				Labels[ "PGM_Prm_2" ].color = powerColor;

			// 走力
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderRun ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderRun ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_3" ) )
				Labels[ "PGM_Chr_Prm_3" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_3" ) )
				Labels[ "PGM_Prm_3" ].color = powerColor;

			// 肩力
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderThrow ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderThrow ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_4" ) )
				Labels[ "PGM_Chr_Prm_4" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_4" ) )
				Labels[ "PGM_Prm_4" ].color = powerColor;

			// 守備力
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderDefence ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderDefence ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_5" ) )
				Labels[ "PGM_Chr_Prm_5" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_5" ) )
				Labels[ "PGM_Prm_5" ].color = powerColor;
		}
		else
		{
			// 能力1
			Color powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatSkill ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatSkill ) );
			// For a non-fielder baseline, slots 1 to 3 still compare the same batting and running
			// abilities, and only slots 4 and 5 use pitcher breaking balls and control.
			if( Labels.ContainsKey( "PGM_Chr_Prm_1" ) )
				Labels[ "PGM_Chr_Prm_1" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_1" ) )
				Labels[ "PGM_Prm_1" ].color = powerColor;

			// 能力2
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatPower ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderBatPower ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_2" ) )
				Labels[ "PGM_Chr_Prm_2" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_2" ) )
				Labels[ "PGM_Prm_2" ].color = powerColor;

			// 能力3
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.FielderRun ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.FielderRun ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_3" ) )
				Labels[ "PGM_Chr_Prm_3" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_3" ) )
				Labels[ "PGM_Prm_3" ].color = powerColor;

			// 変化球
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.PitcherBall_Max ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.PitcherBall_Max ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_4" ) )
				Labels[ "PGM_Chr_Prm_4" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_4" ) )
				Labels[ "PGM_Prm_4" ].color = powerColor;

			// コントロール
			powerColor = CompareValueForColor(
				m_sourcePlayer.GetAbility( PELDETRO.PlayerAbility.PitcherControl ),
				m_changePlayer.GetAbility( PELDETRO.PlayerAbility.PitcherControl ) );
			if( Labels.ContainsKey( "PGM_Chr_Prm_5" ) )
				Labels[ "PGM_Chr_Prm_5" ].color = powerColor;
			if( Labels.ContainsKey( "PGM_Prm_5" ) )
				Labels[ "PGM_Prm_5" ].color = powerColor;
		}

		// 枠ロック
		if( Sprites.ContainsKey( "PosLock" ) )
			Sprites[ "PosLock" ].enabled = m_changePlayer.Position.IsRegular();

		// 守備位置
		if( Labels.ContainsKey( "PGM_Position" ) )
			Labels[ "PGM_Position" ].text = m_changePlayer.Position.ToShortStr();

		// 打順
		string battingNo = string.Empty;
		// A starting fielder shows its batting order, a pitcher or reserve shows "-", and any
		// other position, such as an unassigned candidate, leaves the label empty.
		if( m_changePlayer.Position.IsStartingFielder() == true )
			battingNo = m_changePlayer.BattingOrder.ToString();
		else if( m_changePlayer.Position.IsPitcher() == true || m_changePlayer.Position.IsFielderReserve() == true )
			battingNo = "-";
		if( Labels.ContainsKey( "PGM_BattingNo" ) )
			Labels[ "PGM_BattingNo" ].text = battingNo;
	}
	#endregion

	/// <summary>
	/// 数値を色にして返す
	/// </summary>
	/// <param name="source">比較元</param>
	/// <param name="change">比較先</param>
	Color CompareValueForColor( int source, int change )
	{
		// 数値比較して、色を返却
		if( source > change )
			return new Color( 0, 1, 1 );
		else if( source < change )
			return new Color( 1, 0.5f, 0 );
		// A lower candidate value gives Color(0, 1, 1), a higher one gives Color(1, 0.5f, 0), and
		// a tie gives white; e.g. source 60 and change 72 returns the second.
		return Color.white;
	}
}
