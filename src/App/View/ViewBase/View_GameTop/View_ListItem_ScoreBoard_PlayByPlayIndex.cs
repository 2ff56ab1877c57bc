using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

/// <summary>
/// スコアボード「PlayByPlay」のリストアイテム用スクリプト。
/// </summary>
public class View_ListItem_ScoreBoard_PlayByPlayIndex : MCView
{
	#region MonoBehaviour
	void Awake()
	{
	}

	void Start()
	{
	}

	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion


	#region Custom Method
	/// <summary>
	/// 表示初期化。
	/// </summary>
	/// <param name="inning">表示するイニング</param>
	/// <param name="attackSide">オフェンス側</param>
	public void InitDisp( int inning, ScoreBoard.AttackSide attackSide )
	{
		// Labels must be collected before the lookup. The attack side is passed as its int value
		// when the inning text is built.
		this.InitInternalLabel();
		//イニング数表示
		this.Labels["PGM_InningNum"].text = PennantLocalizeText.GetInningNumStr( inning, (int)attackSide );
	}
	#endregion
}
