/*
 * Fills one at-bat row of the play-by-play list. InitDisp shows the batting order one-based
 * (batOrder 0 shows "1"), the batter, a colored result text, RBI, the pitcher, the score, outs and
 * runners. SetScore receives Score[0] as home and Score[1] as visitor and prints the visitor
 * first, so Score {2,5} shows "5-2".
 */
using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

/// <summary>
/// スコアボード「PlayByPlay」のリストアイテム用スクリプト。
/// </summary>
public class View_ListItem_ScoreBoard_PlayByPlay : MCView
{
	/// <summary>
	/// アウトカウント表示「ON」時の名前
	/// </summary>
	private readonly string SPRITE_OUT_ICON_ON = "OutIcon_On";

	/// <summary>
	/// ランナー表示「OFF」時の名前
	/// </summary>
	private readonly string SPRITE_RUNNER_ICON_OFF = "RunnerIcon_Off";

	/// <summary>
	/// ランナー表示「ON」時の名前
	/// </summary>
	private readonly string SPRITE_RUNNER_ICON_ON = "RunnerIcon_On";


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
	/// <param name="currentPbp">現サマリー</param>
	/// <param name="beforePbp">前サマリー</param>
	/// <param name="batOrder">打者の打順番号</param>
	public void InitDisp( PlayByPlay currentPbp, PlayByPlay beforePbp, int batOrder )
	{
		this.InitInternalLabel();
		this.InitInternalSprite();

		//打順表示
		this.Labels["PGM_BattingOrder"].text = ( batOrder + 1 ).ToString();
		//選手名
		this.Labels["PGM_PlayerName"].text = PennantHelper.GetPlayerFullName(currentPbp.PlayerId);

		//結果表示
		int rbiFlag = 0;
			//打点が発生しているか
		if( 149 <= currentPbp.Pbp[0] && currentPbp.Pbp[0] <= 152 ) {
			//リプレイ用のsummaryは打点の情報を持たないので変わりにゲームスコアから
			//前サマリーが null、もしくはビジター又はホームのスコアかが変わっていれば打点が発生したことになる
			if( beforePbp != null ) {
				// For result codes 149 to 152, the RBI flag is set only when either score differs
				// from the previous summary. With a null previous summary the flag stays 0.
				if( currentPbp.Score[0] != beforePbp.Score[0] || currentPbp.Score[1] != beforePbp.Score[1] ) {
					rbiFlag = 1;
				}
			}
		}
		else {
			//それ以外は打点を持つのでそれを使う
			if( currentPbp.Rbi > 0 ) {
				// For other result codes, any positive Rbi sets the flag to 1, whatever its size.
				rbiFlag = 1;
			}
		}
		// D3 pads the result code to three digits; code 7 gives the key "PBP_RESULT_007".
		string localizeTextKey = string.Format( "PBP_RESULT_{0:D3}", currentPbp.Pbp[0] );
		// The color string comes from the table row for the result code and the column for rbiFlag
		// (0 or 1). It is then inserted into the localized result format.
		this.Labels["PGM_Result"].text = string.Format( Localization.instance[localizeTextKey], PennantDefine.PBP_COLOR_VALUE_STR_TABLE[currentPbp.Pbp[0], rbiFlag] );

		//打点表示
		this.Labels["PGM_Data_RunBattedIn"].text = currentPbp.Rbi.ToString();
		//対戦投手名
		this.Labels["PGM_PitcherMatchup"].text = PennantHelper.GetPlayerFullName(currentPbp.PitcherId);

		//スコア
		this.SetScore( currentPbp.Score[0], currentPbp.Score[1] );
		//アウトカウント
		this.SetOutCountIcon(currentPbp.Out);

		//ランナー
		this.SetRunnerIcon(currentPbp.Runner);
	}


	/// <summary>
	/// スコア設定。
	/// </summary>
	/// <param name="scoreHome">ホーム得点</param>
	/// <param name="scoreVisitor">ビジター得点</param>
	private void SetScore( int scoreHome, int scoreVisitor )
	{
		//スコア
		this.Labels["PGM_GameScore"].text = string.Format( "{0}-{1}", scoreVisitor, scoreHome );
	}

	/// <summary>
	/// アウトカウントアイコンを設定。
	/// </summary>
	/// <param name="outCount">アウトカウント</param>
	private void SetOutCountIcon( int outCount )
	{
		// Only OutIcon_0 up to OutIcon_(outCount-1) are switched on. For example, outCount 2
		// lights OutIcon_0 and OutIcon_1. Icons at or above outCount are not touched here.
		for( int i = 0; i < outCount; i++ ) {
			string spriteName = string.Format( "OutIcon_{0}", i );
			this.Sprites[spriteName].spriteName = SPRITE_OUT_ICON_ON;
		}
	}

	/// <summary>
	/// ランナーアイコンを設定。
	/// </summary>
	/// <param name="baseOn">ランナー状況</param>
	private void SetRunnerIcon( int baseOn )
	{
		// Bit i of baseOn drives RunnerIcon_i. For example, baseOn 5 (binary 101) turns icons 0
		// and 2 on and icon 1 off.
		int baseBit = 1;
		for( int i = 0; i < 3; i++ ) {
			string spriteName = string.Format( "RunnerIcon_{0}", i );
			UISprite sprite = this.Sprites[spriteName];
			//指定塁のランナー有無
			sprite.spriteName = ( baseOn & ( baseBit << i ) ) == 0 ? SPRITE_RUNNER_ICON_OFF : SPRITE_RUNNER_ICON_ON;
		}
	}
	#endregion
}
