/*
 * Fills the game-set panel with both team logos, the game number, both total scores and the bonus
 * title sprite, looked up from the mission schedule by `MissionId`. It then runs a roulette that
 * settles on the bonus YP. `Init` is a coroutine and ends only when the roulette has finished. The
 * roulette waits for any playing animation and then reveals digits from the right on a timer. The
 * timer starts the first time it is read.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

/// <summary>
/// ミッションミニビュー ゲームセット
/// </summary>
public class View_MissionMiniViewGameSet : MCView
{
	//--------------------------------------------------------
	/// <summary>
	/// デストラクタ
	/// </summary>
	//--------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------
	public IEnumerator Init(PELDETRO.Net.RocMission missionData, PELDETRO.Net.RocFowardInning ro)
	{
		InitInternalSprite();
		InitInternalLabel();
		PELDETRO.Net.Tm_mission_schedule_list param = PELDETRO.Net.YTSParams.GetMissionInfo(ro.MissionId);

		// チームの小シンボル
		this.Sprites["PetmarkHome"].spriteName =
				((PELDETRO.TeamID)param.vs_h).ToSpriteNameOfLogoS();
		this.Sprites["PetmarkVisitor"].spriteName =
				((PELDETRO.TeamID)param.vs_v).ToSpriteNameOfLogoS();

		// MatchNumber
		this.Labels["PGM_StageNum"].text = param.game.ToString();
		// TotalPoint
		this.Labels["PGM_Score_H"].text  = missionData.HTotalPoint.ToString();
		this.Labels["PGM_Score_V"].text  = missionData.VTotalPoint.ToString();
		// ボーナススプライト
		this.Sprites["BonusTitle1"].spriteName = "Mission_Gameset_BonusTitle" + ro.BonusId.ToString();

		// `Init` finishes only after the YP roulette has settled.
		yield return StartCoroutine(this.InitDispYp(ro.BonusYp));
	}

	private IEnumerator InitDispYp(int yp)
	{
		Labels["PGM_GetYp"].text = string.Empty;
		while (animation != null && animation.isPlaying == true) {
			yield return null;
		}
		
		// Values below 1000 use a divider of 10, so each random part is one digit shorter, and the
		// loop ends at 1.0 s instead of 1.2 s.
		bool bPlace3 = yp < 1000;
		int divider = bPlace3 ? 10 : 1;
		// The `Timer` clock starts at its first read here, after the animation wait, so the phases
		// are timed from the start of the roulette.
		while (Timer < (1.2f - ((bPlace3) ? 0.2f : 0f))) {
			if (Timer < 0.6f) {
				// `Random.Range` for ints excludes the upper bound, so this phase shows 1000–9999,
				// or 100–999 with divider 10.
				Labels["PGM_GetYp"].text = UnityEngine.Random.Range (1000 / divider, 10000 / divider).ToString ();
			} else if (Timer < 0.8f) {
				// For example, yp = 4321 shows a random number from 100 to 999 followed by "1".
				// With yp = 250, it shows 10–99 followed by "0".
				Labels["PGM_GetYp"].text = UnityEngine.Random.Range (100 / divider, 1000 / divider).ToString () + (yp % 10).ToString ("0");
			} else if (Timer < 1.0f) {
				// For yp = 4321 this shows 10–99 then "21". For yp = 250 it shows 1–9 then "50",
				// e.g. "750". This is the last phase shown for values below 1000.
				Labels["PGM_GetYp"].text = UnityEngine.Random.Range (10 / divider, 100 / divider).ToString () + (yp % 100).ToString ("00");
			} else {
				// Reached only for yp ≥ 1000. For 4321 it shows one random digit then "321",
				// before the final value replaces it.
				Labels["PGM_GetYp"].text = UnityEngine.Random.Range (0, 10).ToString() + (yp % 1000).ToString("000");
			}

			yield return null;
		}
		Labels["PGM_GetYp"].text = yp.ToString();
	}

	float Timer {
		get {
			// Zero means not yet started, so the first read latches the current time.
			if(m_startTime == 0) {
				m_startTime = Time.time;
			}
			return Time.time-m_startTime;
		}
	}
	float m_startTime;
}
