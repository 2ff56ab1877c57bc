/*
 * Builds the confirmation dialog shown before a swap. The left column shows the current team's
 * total power and cost, and the right column shows the values the team would have after the swap,
 * each marked with an arrow and color tag by direction. Init must be called once after
 * instantiation. It fills the labels, then spawns two player list items under the anchors. The
 * right-hand item also gets a View_ListItem_PlayerChangeInfo that tints its stats against the
 * member being replaced.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// チーム編成 : 入れ替え画面 : 入れ替え時の影響比較
/// </summary>
public class Dialog_TeamEdit_ChangeCheck : MCView
{
	#region Publicプロパティ
	/// <summary>元のプレイヤー表示アンカー</summary>
	public GameObject SourcePlayerAnchor;

	/// <summary>変更先のプレイヤー表示アンカー</summary>
	public GameObject TargetPlayerAnchor;
	#endregion

	#region private プロパティ
	/// <summary>ソースの選手</summary>
	View_ListItem_Player m_sourcePlayer;

	/// <summary>変更先の選手</summary>
	View_ListItem_Player m_targetPlayer;
	#endregion

	/// <summary>
	/// 後始末
	/// </summary>
	protected override void OnDestroy()
	{
		// Only defers to the base teardown; the spawned player items are children of the anchors,
		// so this class releases nothing itself.
		base.OnDestroy();
	}

	#region 起動
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">共通データ</param>
	/// <param name="targetMember">変更後の選手</param>
	public void Init( TeamEditData data, OwnPlayerCard targetMember )
	{
		InitInternalLabel();
		InitInternalButton();

		// 変化前後のステータスを計算のための、元のチーム総合力
		TeamSet source = data.TeamSet;

		// ----------------- 左側に情報 -----------------
		int showCostLimit = YTSApp.SharedInstance.MyUser.Info.Static.MaxTeamCost;
		// 総合力
		Labels[ "PGM_TeamPow_Before" ].text = source.TotalPower.ToString();
		// コスト
		Labels[ "PGM_TeamCost_Before" ].text = string.Format( "{0}/{1}", source.TotalCost, showCostLimit );

		// ----------------- 右側に情報 -----------------
		int diffPow = 0;
		// When the candidate already holds a position, the deltas stay 0 and the after values
		// equal the before values. Otherwise the delta is candidate minus replaced member, e.g. a
		// 320 candidate replacing a 300 member gives +20, so 5000 becomes 5020.
		if( targetMember.Position.IsNone() )// 変更後の選手が編成外のときだけ計算される
		{
			// 総合力
			diffPow = targetMember.TotalPower - data.ChangeTargetMember.TotalPower;
		}
		Labels[ "PGM_TeamPow_After" ].text = GetDispValueStr( source.TotalPower, source.TotalPower + diffPow );
		// コスト
		int diffCost = 0;
		// Same rule as the power delta: a candidate that already has a position leaves the
		// displayed cost unchanged.
		if( targetMember.Position.IsNone() )// 変更後の選手が編成外のときだけ計算される
		{
			diffCost = targetMember.Cost - data.ChangeTargetMember.Cost;
		}
		Labels[ "PGM_TeamCost_After" ].text = GetDispTeamCostStr( source.TotalCost, source.TotalCost + diffCost, showCostLimit );

		// ----------------- 左側に選手 -----------------
		GameObject prefab = View_ListItem_Player.Prefab;
		m_sourcePlayer = MCUIManager.CreateChild( this.SourcePlayerAnchor, prefab ).GetComponent<View_ListItem_Player>();
		m_sourcePlayer.Init( data.ChangeTargetMember );
		m_sourcePlayer.SetEnableBodyButton( false );
		m_sourcePlayer.SetEnableCardSeason();

		// ----------------- 右側に選手 -----------------
		GameObject playerGo = MCUIManager.CreateChild( this.TargetPlayerAnchor, prefab ).gameObject;
		m_targetPlayer = playerGo.GetComponent<View_ListItem_Player>();
		m_targetPlayer.Init( targetMember );
		m_targetPlayer.SetEnableBodyButton( false );
		m_targetPlayer.SetEnableCardSeason();
		// The compare component takes data.ChangeTargetMember as its baseline and colors the right
		// item's labels in its own Start.
		playerGo.AddComponent<View_ListItem_PlayerChangeInfo>().Init( data, targetMember );
	}
	#endregion

	/// <summary>
	/// ソース vs after の表示
	/// </summary>
	static string GetDispValueStr( int before, int after )
	{
		string temp = string.Empty;
		string color = "FFFFFF";

		// <|> の方向を取得
		if( before < after )
		{
			temp = "↑";
			color = "FF8000";
		}
		else if( before > after )
		{
			temp = "↓";
			color = "00FFFF";
		}

		// {0,6} right-aligns the value in six characters. With equal values the arrow stays empty
		// and the default tag is used; e.g. before 500 and after 480 gives a down arrow after "
		// 480".
		return string.Format( "[{2}]{0,6}{1}[-]", after, temp, color );
	}

	static string GetDispTeamCostStr( int before, int after, int macCost )
	{
		string temp = string.Empty;
		string color = "FFFFFF";

		// <|> の方向を取得
		if( before < after )
		{
			temp = "↑";
			color = "FF8000";
		}
		else if( before > after )
		{
			temp = "↓";
			color = "00FFFF";
		}

		// Unlike the power string there is no padding, and the limit follows a slash, e.g. before
		// 80 and after 86 with limit 100 gives "86/100" plus an up arrow.
		return string.Format( "[{3}]{0}/{1}{2}[-]", after, macCost, temp, color );
	}
}
