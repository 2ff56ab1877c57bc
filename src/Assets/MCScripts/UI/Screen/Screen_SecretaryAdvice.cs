/*
 * Shows a radar chart comparing the own team with the opponent, with secretary advice text under
 * it. Init locks input and builds the analysis data. It then zeroes both chart meshes and starts a
 * coroutine that grows the own polygon and then the opponent's. When the coroutine ends, it
 * highlights parameters where the opponent leads, plays the default advice and unlocks input.
 * Tapping a parameter disables its button and plays the matching advice. Tapping the key player
 * opens a card detail screen under this one. paramNum, the number of AnalysisParams values, drives
 * the vertex count and angles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.SecretaryAdvice;

public class Screen_SecretaryAdvice : MCView {
	// ---訂数定義

	// 円の大きさ
	private const int RADIUS_PIXEL = 160;
	// 半径の最小値
	private const float MIN_LEN = 8f;

	// ---変数定義

	// ボタンのエフェクト
	public GameObject EffectOfButton;
	// レーダーチャートを付ける場所
	public GameObject[] EffectAnchor;
	// レーダーチャートのアニメーション突部分
	public MeshFilter[] DiagramMesh;
	// 能力指標の数
	private int paramNum;
	// 秘書の知能の解析データ
	private SecretaryAdviceData analysisData;
	// 秘書のメッセージを表示するラベル
	private UILabelChangeSpeedExtension labelSecretaryMessage;
	// カードを格納するアンカー
	private GameObject cardAnchor;

	// --- Animation部分

	// アニメーション用のフレーム数
	public int AnimationFrame = 30;
	// アニメーション前の待機時間
	public float DelayTimeToAnimation = 0.25f;

	// ---Unity Methods

	private void Awake() {
		// Set for the lifetime of this screen; OnDestroy clears it again.
		View_CardDetail.LastDispState.IsEnable = true;
	}

	protected override void OnDestroy() {
		View_CardDetail.LastDispState.IsEnable = false;
		base.OnDestroy();
	}

	// ---public Methods

	public void Init(RocAdviceData ro, bool bMyTeamFast) {
		// Input stays locked until the animation callback below finishes, so taps during the chart
		// animation are blocked.
		MCUIManager.SharedInstance.LockInput = true;
		this.InitInternalButton();
		this.InitInternalLabel();
		this.cardAnchor = GameObject.FindWithTag("CardCameraAnchor");
		// 能力指標数の取得
		this.paramNum = Enum.GetNames(typeof(AnalysisParams)).Length;
		this.analysisData = new SecretaryAdviceData(ro, bMyTeamFast);	// 秘書の知能の解析データを作成
		this.InitMeshes();
		this.InitSecretary();
		// The coroutine depends on paramNum, analysisData and the zeroed meshes set above, so this
		// call must come last.
		StartCoroutine(this.PlayExpansionAnimation(() => {
			this.HighlightButtons();	// ボタンのハイライト
			this.ChangeAdvice(AdviceType.Default);
			MCUIManager.SharedInstance.LockInput = false;
		}));
	}

	// アニメーションの補間をしていく動作
	private IEnumerator PlayExpansionAnimation(Action didEndAnimation) {
		// With AnimationFrame 30, each frame adds 1/30 to the scale. Frames run 0 to 29, so the
		// last drawn scale is 29/30.
		float rad = 1.0f / this.AnimationFrame;
		yield return new WaitForSeconds(this.DelayTimeToAnimation);
		// 味方チームの部の再生
		AnalysisTeamData myTeamData = this.analysisData[TeamSide.Self];
		{
			int frame = 0;
			while (frame < this.AnimationFrame) {
				Vector3[] points = this.CalcPoints(myTeamData, rad * frame);
				// DiagramMesh[0] shows the own team and DiagramMesh[1] the opponent; the coroutine
				// yields once per frame.
				UpdateMesh(points, this.DiagramMesh[0]);
				yield return null;
				frame++;
			}
		}
		yield return new WaitForSeconds(this.DelayTimeToAnimation);
		// 敵チームの部の再生
		AnalysisTeamData otherTeamData = this.analysisData[TeamSide.Other];
		{
			int frame = 0;
			while (frame < this.AnimationFrame) {
				Vector3[] points = this.CalcPoints(otherTeamData, rad * frame);
				UpdateMesh(points, this.DiagramMesh[1]);
				yield return null;
				frame++;
			}
		}
		if (didEndAnimation != null) {
			didEndAnimation();
		}
	}

	// 強調を表示するボタンのハイライト処理
	private void HighlightButtons() {
		foreach (AnalysisParams param in Enum.GetValues(typeof(AnalysisParams))) {
			if (this.IsHighlight(param)) {
				// An effect is attached at the anchor whose index equals the parameter's enum
				// value.
				MCUIManager.CreateChild(this.EffectAnchor[(int)param], this.EffectOfButton);
			}
		}
	}

	// 強調するボタンのハイライトを見る
	private bool IsHighlight(AnalysisParams param) {
		// 強調の閾値を取得
		float val = SecretaryAdviceHelper.ToEmphasisPercentage(param);
		// 自チーム情報
		int criteria = this.analysisData[TeamSide.Self][param];
		// Clamped to at least 1 to avoid dividing by zero.
		criteria = criteria <= 0 ? 1 : criteria;
		// 相手チーム情報
		int comparison = this.analysisData[TeamSide.Other][param];
		float percent = (float)comparison / criteria * 100;
		// Highlights when the opponent leads by at least the threshold percent. For example, own
		// 50 and opponent 60 give 120 - 100 = 20. That is highlighted if the threshold is 20 or
		// less.
		return (percent - 100) >= val;
	}

	private void InitMeshes() {
		foreach (MeshFilter filter in this.DiagramMesh) {
			// Zeroes every vertex so both polygons start collapsed at the origin before the
			// animation.
			Vector3[] tmpArr = filter.mesh.vertices;
			for (int i = 0; i < tmpArr.Length; i++) {
				tmpArr[i] = Vector3.zero;
			}
			filter.mesh.vertices = tmpArr;
		}
	}

	// ポイントの座標計算
	private Vector3[] CalcPoints(AnalysisTeamData data, float pow) {
		// One point per parameter plus a closing copy of the first point.
		Vector3[] points = new Vector3[this.paramNum + 1];

		// それぞれのポイントをローカル座標に変換し、多角形を描く
		foreach (AnalysisParams param in Enum.GetValues(typeof(AnalysisParams))) {
			// 原点からのX,Y各々の角度(原点から直線を引いた時、等間隔な角度が出る)
			float radian = (float)(Math.PI * 2 / this.paramNum * (int)param);
			// 各部位の上限値
			float upperLimit = SecretaryAdviceHelper.UpperLimit(param);
			// 各部位の値
			float paramVal = data[param];
			// A floor of one fifteenth of the limit keeps small or zero values visible. With a
			// limit of 150, a value of 4 is raised to 10. That gives 10/150 × 160 ≈ 10.7 pixels.
			float corrected = upperLimit / 15;
			if (corrected > paramVal) {
				paramVal = corrected;
			}
			float scaling = paramVal / upperLimit;
			// そこから算定した円の大きさ
			float distance = scaling * RADIUS_PIXEL;
			// x座標
			float x = distance * -Mathf.Sin(radian) * pow;
			// y座標
			float y = distance * Mathf.Cos(radian) * pow;

			// Index 0 points straight up, and later indices turn counterclockwise because x uses
			// -sin. With 8 parameters, index 2 lies at π/2, to the left.
			points[(int)param] = new Vector3(x, y, -10f);
		}
		points[this.paramNum] = points[0];

		return points;
	}

	// メッシュを更新する
	private void UpdateMesh(Vector3[] points, MeshFilter filter) {
		Vector3[] tmpArr = filter.mesh.vertices;
		// Only the first paramNum vertices are replaced, so the mesh needs at least that many, and
		// any others keep their values. The array is assigned back because Unity's vertices
		// property returns a copy.
		for (int i = 0; i < this.paramNum; i++) {
			tmpArr[i] = points[i];
		}
		filter.mesh.vertices = tmpArr;
	}

	private void InitSecretary() {
		// 秘書の知能のメッセージ部分を初期化
		this.labelSecretaryMessage = this.Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		this.labelSecretaryMessage.IsEnableMessageLoop = true;
	}

	// メッセージ部分に対してのタップイベント
	private void DidTapMessage() {
		this.labelSecretaryMessage.GoNextPage();
	}

	// アドバイスの分岐
	private void ChangeAdvice(AdviceType type) {
		string strAdvice = this.analysisData.GetAdvice(type);
		this.PlaySecretaryMessage(strAdvice);
	}

	// メッセージの再生
	private void PlaySecretaryMessage(string message) {
		this.labelSecretaryMessage.Play(message);
	}

	// 守備力部分に対するタップイベント
	private void DidTapFielderStrength() {
		this.SwitchSelectedParam(AnalysisParams.FielderStrength);
		this.ChangeAdvice(AdviceType.FielderStrength);
	}

	// 投手力部分に対するタップイベント
	private void DidTapPitcherStrength() {
		this.SwitchSelectedParam(AnalysisParams.PitcherStrength);
		this.ChangeAdvice(AdviceType.PitcherStrength);
	}
	// 適正打順部分に対するタップイベント
	private void DidTapProperBattingOrder() {
		this.SwitchSelectedParam(AnalysisParams.ProperBattingOrder);
		this.ChangeAdvice(AdviceType.ProperBattingOrder);
	}

	// チームカラー部分に対するタップイベント
	private void DidTapTeamColor() {
		this.SwitchSelectedParam(AnalysisParams.TeamColor);
		this.ChangeAdvice(AdviceType.TeamColor);
	}

	// スキル部分に対するタップイベント
	private void DidTapSkill() {
		this.SwitchSelectedParam(AnalysisParams.Skill);
		this.ChangeAdvice(AdviceType.Skill);
	}

	// 調子部分に対するタップイベント
	private void DidTapCondition() {
		this.SwitchSelectedParam(AnalysisParams.Condition);
		this.ChangeAdvice(AdviceType.Condition);
	}

	// コンビネーション部分に対するタップイベント
	private void DidTapCooperation() {
		this.SwitchSelectedParam(AnalysisParams.Cooperation);
		this.ChangeAdvice(AdviceType.Cooperation);
	}

	// バッテリー相性部分に対するタップイベント
	private void DidTapBatteryEvaluation() {
		this.SwitchSelectedParam(AnalysisParams.BatteryEvaluation);
		this.ChangeAdvice(AdviceType.BatteryEvaluation);
	}

	// ボタンのスイッチイベント
	private void SwitchSelectedParam(AnalysisParams selectedParam) {
		foreach (AnalysisParams param in Enum.GetValues(typeof(AnalysisParams))) {
			// Buttons are named Button1, Button2 and so on, from the enum value plus one. The
			// selected one is disabled and all others are enabled.
			this.Buttons[string.Format("Button{0}", (int)param + 1)].SetEnable(selectedParam != param);
		}
	}

	// キープレイヤー部分に対するタップイベント
	private void DidTapKeyPlayer() {
		// The close callback is empty.
		Screen_CardDetail instance = Screen_CardDetail.Create(this.analysisData.KeyPlayer, () => {
		});

		if (this.cardAnchor == null) {
			// これないと、MCUIManager.AddChildでreturn falseした時にインスタンスが残って表示されてしまう
			Destroy(instance.gameObject);
			return;
		}

		// The card anchor is moved under the scene's card anchor and aligned to the instance's own
		// anchor position. The instance itself is then attached under this screen.
		MCUIManager.AddChild(this.cardAnchor, instance.ViewDetail.CardAnchor); // アンカーの実行
		instance.ViewDetail.CardAnchor.transform.localPosition = instance.CardAnchor.transform.localPosition; // 位置調整
		MCUIManager.AddChild(this.gameObject, instance.gameObject); // 実行

		// カードの位置を原点に戻す
		if (this.cardAnchor.transform.childCount > 0) {
			// The first child of the scene anchor is put back at its origin.
			Transform trans = this.cardAnchor.transform.GetChild(0);
			trans.localPosition = Vector3.zero;
		}

		// スイッチを元に戻す
		this.ResetSelectedParam();

		this.ChangeAdvice(AdviceType.KeyPlayer);
	}

	// 全ボタンの選択状態を元に戻す
	private void ResetSelectedParam() {
		foreach (AnalysisParams param in Enum.GetValues(typeof(AnalysisParams))) {
			// Enables every parameter button, so none is shown as selected while key player advice
			// plays.
			this.Buttons[string.Format("Button{0}", (int)param + 1)].SetEnable(true);
		}
	}

	// 戻る部分に対するタップイベント
	private void DidTapClose() {
		// Destroying this object runs OnDestroy, which clears the card detail flag.
		Destroy(this.gameObject);
	}
}
