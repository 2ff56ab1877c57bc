/*
 * Shows a radar-style diagram of a team's analysis values and a paged advice message, with one
 * button per analysis parameter. Init builds TeamEditAnalysisData from the team set, locks input,
 * collapses the mesh vertices to the origin and starts the grow animation. After one second the
 * diagram grows over ExpAnimFrame frames; when it ends, the default advice plays and input
 * unlocks. Tapping a parameter button plays that parameter's advice, disables that button and
 * re-enables the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PELDETRO;
using PELDETRO.TeamEdit;

public class Screen_TeamEditAnalyze : MCView
{
	public MeshFilter DiagramMesh;

	private TeamEditData m_commonData = null;
	private TeamEditAnalysisData m_analysisData = null;
	private UILabelChangeSpeedExtension labelSecretaryMessage = null;
	public int ExpAnimFrame = 20;

	static readonly int RadiusPixel = 155;

	protected override void OnDestroy()
	{		
		base.OnDestroy();
	}
	public void Init( TeamEditData commonData )
	{	
		// A null argument leaves the screen uninitialised and input unlocked.
		if( commonData == null )
		{
			return;
		}

		m_commonData = commonData;
		m_analysisData = new TeamEditAnalysisData(m_commonData.TeamSet);

		InitInternalSprite();
		InitInternalLabel();		
		InitInternalButton();

		// Locked here and released only in InitDisps' completion callback, after the grow
		// animation.
		MCUIManager.SharedInstance.LockInput = true;

		// 各パラメータ値を表示位置から取得
		// また、表示用のメッセージとしてセットする
		InitMesh( this.DiagramMesh );
		InitSecretary();
		InitDisps();
	}

	private void InitDisps()
	{
		StartCoroutine( this.Expantion( () => {
			this.UpdateAdvice( AdviceType.Default );

			MCUIManager.SharedInstance.LockInput = false;
		}) );
	}
	private IEnumerator Expantion( Action didEnd )
	{
		yield return new WaitForSeconds( 1.0f );

		// Scale step per frame: with ExpAnimFrame 20 the diagram is drawn at 0.05, 0.10 and so on
		// up to 1.0. With 0 or less the loop never runs, and didEnd fires right after the
		// one-second wait.
		float rad = 1.0f / this.ExpAnimFrame;

		for( int i = 1; i <= this.ExpAnimFrame; ++i )
		{
			this.DrawDiagrams( ( i * rad ) );
			yield return null;
		}

		didEnd();
	}

	/// <summary>
	/// 座標計算
	/// </summary>
	private void DrawDiagrams( float pow )
	{		
		var points = CalcuPoints( pow );

		this.UpdateMesh( points, this.DiagramMesh );
	}
	/// <summary>
	/// 座標計算
	/// </summary>
	private Vector3[] CalcuPoints( float pow )
	{
		// 補正する角度
		float modAng = -( 360.0f / ( m_analysisData.ParamNum * 2.0f ) + 360.0f / m_analysisData.ParamNum );
		float modRad = Mathf.Deg2Rad * modAng;

		// One extra slot so the outline can close on the first point.
		Vector3[] points = new Vector3[ m_analysisData.ParamNum + 1 ];
		for( int i = 0; i < m_analysisData.ParamNum; ++i )
		{
			// 上限値
			AnalysisParams param = ( AnalysisParams )i;
			float limit = param.ToUpperLimit();
			// 角度補正(２πから始まっているようなのでそれに補正する)
			float radian = ( float )( 2.0f * Math.PI / m_analysisData.ParamNum * i ) + modRad;

			float rad = m_analysisData.GetAnalysisValue(param);

			// 可視補正
			float vision = limit / 15.0f;
			// A value below a fifteenth of the limit is raised to it so a near-zero axis stays
			// visible, and a value above the limit is capped. Example: limit 150 and value 4 give
			// 10, a ratio of 10/150 and a radius of about 10.3 px at full scale.
			if( vision > rad )
			{
				rad = vision;
			}
			float axisRad = (rad > limit ? limit : rad);
			float axisRadRatio = axisRad / limit;

			// Sine for x and cosine for y put angle 0 on the +y axis and turn clockwise. pow
			// scales the whole shape during the animation, and z is fixed at -10.
			float x = axisRadRatio * RadiusPixel * Mathf.Sin( radian ) * pow;
			float y = axisRadRatio * RadiusPixel * Mathf.Cos( radian ) * pow;

			points[ i ] = new Vector3( x, y, -10.0f );
		}

		// 最初の点をコピーして終点にする
		points[ m_analysisData.ParamNum ] = points[ 0 ];
		return points;
	}
	/// <summary>
	/// メッシュの初期化
	/// </summary>
	private void InitMesh( MeshFilter filter )
	{
		// Only the first ParamNum vertices are touched, so the mesh needs at least that many; any
		// others keep their values.
		Vector3[] vertices = filter.mesh.vertices;

		for( int i = 0; i < this.m_analysisData.ParamNum; ++i )
		{
			vertices[ i ] = Vector3.zero;
		}

		filter.mesh.vertices = vertices;
	}
	/// <summary>
	/// メッシュの更新
	/// </summary>
	private void UpdateMesh( Vector3[] points, MeshFilter filter )
	{
		Vector3[] vertices = filter.mesh.vertices;

		// Copies points 0 to ParamNum-1 only; the closing copy in points[ParamNum] is not written
		// to the mesh.
		for( int i = 0; i < this.m_analysisData.ParamNum; ++i )
		{
			vertices[ i ] = points[ i ];
		}

		filter.mesh.vertices = vertices;
	}


	private void InitSecretary()
	{
		this.labelSecretaryMessage = this.Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		// Loop mode keeps the message cycling, and DidTapMessage moves it on a page.
		this.labelSecretaryMessage.IsEnableMessageLoop = true;
	}
	private void DidTapMessage()
	{
		this.labelSecretaryMessage.GoNextPage();
	}
	private void UpdateAdvice( AdviceType type )
	{
		string advice = m_analysisData.GetAdvice( type );
		this.PlaySecretaryMessage( advice );
	}
	private void PlaySecretaryMessage( string message )
	{
		this.labelSecretaryMessage.Play( message );
	}

	private void DidTapBurstCount( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.BurstCount, sender );
	}
	private void DidTapCost( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.Cost, sender );
	}
	private void DidTapFielderPower( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.FielderPower, sender );
	}
	private void DidTapPitcherPower( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.PitcherPower, sender );
	}
	private void DidTapProperBattingOrder( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.ProperBattingOrder, sender );
	}
	private void DidTapBatteryEvaluation( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.BatteryEvaluation, sender );
	}
	private void DidTapSkills( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.Skills, sender );
	}
	private void DidTapCombination( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.Combination, sender );
	}
	private void DidTapTeamColor( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.TeamColor, sender );
	}
	private void DidTapCondition( GameObject sender )
	{
		this.ChangeAdvice( AnalysisParams.Condition, sender );
	}
	private void ChangeAdvice( AnalysisParams param, GameObject sender )
	{
		// Each parameter maps to its own advice type.
		AdviceType adviceType = param.ToAdviceType();

		this.UpdateAdvice( adviceType );
		this.UpdateButtons( sender );
	}	
	/// <summary>
	/// 引数を無効にするかも込み
	/// </summary>
	private void UpdateButtons( GameObject disableTarget )
	{
		// Leaves only the tapped button disabled, marking the parameter whose advice is showing; a
		// null target re-enables them all.
		this.EnableButtonAll();

		if( disableTarget != null )
		{
			this.DisableButton( disableTarget );
		}
	}
	private void EnableButtonAll()
	{
		// Buttons are keyed Button1 to ButtonN, one-based, where N is ParamNum.
		for( int i = 1; i <= m_analysisData.ParamNum; ++i )
		{
			string key = string.Format( "Button{0}", i );
			this.Buttons[ key ].SetEnable( true );
		}
	}
	private void DisableButton(GameObject target)
	{
		UIButton button = target.GetComponent<UIButton>();
		button.SetEnable( false );
	}
}
