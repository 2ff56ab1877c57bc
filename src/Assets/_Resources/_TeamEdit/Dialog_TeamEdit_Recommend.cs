using UnityEngine;
using PELDETRO;

/// <summary>
/// チーム編成おまかせ用のダイアログ
/// </summary>
public class Dialog_TeamEdit_Recommend : MCView
{
	/// <summary>
	/// 他モードへの切り替え起動元コントローラ
	/// </summary>
	TeamRecommendSController m_ctrl;

	/// <summary>
	/// 後始末
	/// </summary>
	protected override void OnDestroy()
	{
		// Releasing the controller reference means a late tap handler cannot reach it through a
		// destroyed dialog.
		this.m_ctrl = null;
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="ctrl"></param>
	public void Init( TeamRecommendSController ctrl )
	{
		this.m_ctrl = ctrl;
		InitInternalButton();
	}

	#region アクション応答・他モードへの切り替え
	/// <summary>
	/// 打撃重視で作る
	/// </summary>
	void DidTapBatting()
	{
		m_ctrl.DidSelectMode( RecommendTeamEditMode.ForBatting );
	}
	/// <summary>
	/// 投手重視で作る
	/// </summary>
	void DidTapPitcher()
	{
		m_ctrl.DidSelectMode( RecommendTeamEditMode.ForPitcher );
	}
	/// <summary>
	/// おもしろチームで作る
	/// </summary>
	void DidTapFunTeam()
	{
		m_ctrl.DidSelectMode( RecommendTeamEditMode.ForFunTeam );
	}
	/// <summary>
	/// 旬でもあり、気合も入っている選手で作る
	/// </summary>
	void DidTapPower()
	{
		m_ctrl.DidSelectMode( RecommendTeamEditMode.ForPower );
	}
	/// <summary>
	/// おまかせ終了
	/// </summary>
	void DidTapClose()
	{
		// Every handler calls m_ctrl without a null check, so taps must not arrive before Init or
		// after OnDestroy.
		m_ctrl.EndProc( false );
	}
	#endregion
}
