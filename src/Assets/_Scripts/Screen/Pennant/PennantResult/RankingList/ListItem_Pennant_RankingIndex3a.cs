/*
 * Ranking list row holding the individual results buttons. Init stores the screen data, and each
 * tap asks it to switch the detail mode to individual ranking or individual award. Taps do nothing
 * if Init was never called. DisableIndivRsltButton turns the button off, and nothing in this class
 * turns it back on.
 */
using PELDETRO;
using PELDETRO.PennantResult;

/// <summary>
/// 個人成績のボタン表示
/// </summary>
public class ListItem_Pennant_RankingIndex3a : MCView
{
	// 個人個別成績ボタン
	public UIButton IndivButton;

	private PennantResultScreenData screenData;

	/// <summary>
	/// [protected] デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>初期化</summary>
	/// <param name="screenData">
	public void Init( PennantResultScreenData screenData )
	{
		this.screenData = screenData;
	}
	
	#region ビュー操作・表示更新
	/// <summary>
	/// 初回以外のこの試合では個別戦績変更ボタンを押せないようにする。
	/// </summary>
	public void DisableIndivRsltButton()
	{
		IndivButton.SetEnable( false );
	}
	#endregion

	#region タップ時処理
	/// <summary>
	/// 個別戦績に行く
	/// </summary>
	void DidTapGoToIndividualPerformanceDetail()
	{
		// A null screenData means Init has not been called. The tap is then ignored.
		if( screenData == null ) {
			return;
		}

		screenData.ChangeDetailMode( ViewDetailMode.IndividualRanking );
	}

	void DidTapGoToIndividualAwardDetail() 
	{
		if( screenData == null ) {
			return;
		}

		screenData.ChangeDetailMode( ViewDetailMode.IndividualAward );
	}

	#endregion
}
