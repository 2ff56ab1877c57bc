/*
 * Chooses which cards from a step-up scout get a rare-up promotion effect, then plays the whole
 * effect screen. ScoutRareUpEffectHelper fills each card's pool of lower-rarity cards from the
 * gacha lineup, draws promotion counts from rates in the effect control tables, then trims the
 * pools. Screen_ScoutRareUp_Top needs InitForStepGacha before Play; Play starts EffectFlow, a
 * coroutine that runs the block for the current m_steps and then waits. A screen tap stops all
 * coroutines, moves m_steps on and restarts EffectFlow, which skips the blocks already passed, so
 * one tap both skips the current stage and advances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity;

public static class ScoutRareUpEffectHelper
{
	/// <summary>
	/// 演出で使用する演出メンバを作成する.
	/// </summary>
	public static void SetupRareUpCardList(ScoutRareUpData data)
	{
		// Pools and counts must be set first, because SetUpRareUpCard keeps only RareUpCount pool
		// entries.
		LotEffect(data);
		
		foreach (var c in data.RareUpCardList) {
			if (c.IsRareUp) {
				c.SetUpRareUpCard();
			}
		}
	}
	
	/// <summary>
	/// 抽選する
	/// </summary>
	private static void LotEffect(ScoutRareUpData data)
	{
		List<ScoutRareUpGetPlayerCard> targetCardList = data.RareUpCardList;
		// Without lineup data no pool is built and no count is drawn, so the effect runs with no
		// promotions.
		var gachaLineUp = YTSParams.GetStepupGachaLineup(data.GachaId, data.StepNum);
		if (gachaLineUp == null) {
			return;
		}
		List<PlayerCard> usNormalLineUp = new List<PlayerCard>();
		List<PlayerCard> superStarLineUp = new List<PlayerCard>();
		List<PlayerCard> starLineUp = new List<PlayerCard>();
		
		foreach (var gl in gachaLineUp) {
			// Lineup entries whose Rarity is below 3 or above 10 never enter any pool.
			if (gl.Rarity < 3 || gl.Rarity > 10) {
				continue;
			}
			var tmpCard = new PlayerCard(gl.PlayerTemplateID);
			if (tmpCard.IsImpossible) { //生産中止カード等は輪付けプールに入れない
				continue;
			}
			if (tmpCard.IsUSNormal) {
				usNormalLineUp.Add(tmpCard);
			} else if (tmpCard.RarityRaw == CardRarityRaw.SuperStar) {
				superStarLineUp.Add(tmpCard);
			} else if (tmpCard.RarityRaw == CardRarityRaw.Star) {
				starLineUp.Add(tmpCard);
			}
		}
		
		//輪付けプールとなるカードを追加する
		foreach (var tc in targetCardList) {
			// A Legend card gets one random Star card and one random SuperStar card from the
			// lineup, from any player, and skips the same-player matching below.
			if (tc.Card.RarityRaw == CardRarityRaw.Legend) {
				if (starLineUp.Count > 0) {
					tc.LowRarityCards.Add(starLineUp[UnityEngine.Random.Range(0, starLineUp.Count)]);
				}
				if (superStarLineUp.Count > 0) {
					tc.LowRarityCards.Add(superStarLineUp[UnityEngine.Random.Range(0, superStarLineUp.Count)]);
				}
				continue;
			}
			
			// Other cards look for the same player, by PersonalID, at each lower rarity. The order
			// added is Star, then SuperStar, then normal US, so trimming keeps the entries added
			// last.
			if (tc.Card.RarityRaw > CardRarityRaw.Star) {
				var starCard = starLineUp.Find(c => c.PersonalID == tc.Card.PersonalID);
				if (starCard != null) {
					tc.LowRarityCards.Add(starCard);
				}
			}
			
			// A card above SuperStar with no SuperStar match loses its whole pool. A Count of 0
			// then fails every Count >= paris check, so it can never be promoted.
			if (tc.Card.RarityRaw > CardRarityRaw.SuperStar) {
				var ssCard = superStarLineUp.Find(c => c.PersonalID == tc.Card.PersonalID);
				if (ssCard != null) {
					tc.LowRarityCards.Add(ssCard);
				} else {
					//当たりが出なくなるため、全クリアしておく
					tc.LowRarityCards.Clear();
				}
			}
			
			//アニメレジェンドの場合は、ノーマルUSカードを追加する
			if (tc.Card.Rarity == CardRarity.UltraStarAnim) {
				var nomalUsCard = usNormalLineUp.Find(c => c.PersonalID == tc.Card.PersonalID);
				if (nomalUsCard != null) {
					tc.LowRarityCards.Add(nomalUsCard);
				}
			}
		}
		
		//ステップアップガチャの輪付けコントロールを取得する
		var sgControl = YTSParams.GetStepUpGachaControl(data.GachaId, data.StepNum);
		if (sgControl == null) {
			return;
		}
		
		//ステップアップガチャの輪付けエフェクトコントロールを取得する
		var sgEffControl = YTSParams.GetStepUpGachaEffectControl(sgControl.effect_id);
		if (sgEffControl == null) {
			return;
		}
		
		//当たり抽選（当たりと演出は１：１なので両方の抽選に使う）
		int maxCount = sgEffControl.effect_max_count;
		// maxCount caps the promotions handed out over all the lotteries below. Each win subtracts
		// its count, and once the total reaches zero or less the method returns. Rates are per
		// mille: with roundDig at 1000, a table value of 250 wins when Random.value <= 0.25.
		int[] rates;
		float roundDig = 1000f;
		//UG_3枚
		rates = new int[] { sgEffControl.value_2, sgEffControl.value_1, sgEffControl.value_0 };
		// Tries three promotions first, then two, then one; rates[paris - 1] maps 3 to value_0, 2
		// to value_1 and 1 to value_2. A card that already has a count is skipped, so each card
		// wins at most once over all the lotteries.
		for (int paris = 3; paris > 0; paris--) {
			foreach (var tc in targetCardList) {
				if (maxCount <= 0) {
					return;
				}
				if (tc.IsRareUp) {
					continue;	//固定カードは除外
				}
				var card = tc.Card;
				if (card.IsUSPlus == false) {
					continue;
				}
				// This round is for US-plus cards whose pool has at least paris cards, including
				// an UltraStar. The next round takes the US-plus cards without one.
				if (tc.LowRarityCards.Count >= paris) {
					if (tc.LowRarityCards.Exists(c => c.RarityRaw == CardRarityRaw.UltraStar)) {
						if (UnityEngine.Random.value <= rates[paris - 1] / roundDig) {
							tc.RareUpCount = paris;
							// maxCount can go below zero here. For example, 1 left and a
							// three-count win give -2, and the next check then ends the method.
							maxCount = maxCount - paris;
						}
					}
				}
			}
		}
		
		//USRUP_3枚
		rates = new int[] { sgEffControl.value_4, sgEffControl.value_3 };
		// Here paris 2 uses value_3 and paris 1 uses value_4. The later two-step rounds follow the
		// same reversed order for their pair of values.
		for (int paris = 2; paris > 0; paris--) {
			foreach (var tc in targetCardList) {
				if (maxCount <= 0) {
					return;
				}
				if (tc.IsRareUp) {
					continue;	//固定カードは除外
				}
				var card = tc.Card;
				if (card.IsUSPlus == false) {
					continue;
				}
				if (tc.LowRarityCards.Count >= paris) {
					if (false == tc.LowRarityCards.Exists(c => c.RarityRaw == CardRarityRaw.UltraStar)) {
						if (UnityEngine.Random.value <= rates[paris - 1] / roundDig) {
							tc.RareUpCount = paris;
							maxCount = maxCount - paris;
						}
					}
				}
			}
		}
		
		//通常US
		rates = new int[] { sgEffControl.value_6, sgEffControl.value_5 };
		// Normal US cards, then IsSLegend cards, then IsLegendNormal cards each get a two-then-one
		// round. These rounds check only the pool size, not what the pool holds.
		for (int paris = 2; paris > 0; paris--) {
			foreach (var tc in targetCardList) {
				if (maxCount <= 0) {
					return;
				}
				if (tc.IsRareUp) {
					continue;	//固定カードは除外
				}
				var card = tc.Card;
				if (card.IsUSNormal == false) {
					continue;
				}
				if (tc.LowRarityCards.Count >= paris) {
					if (UnityEngine.Random.value <= rates[paris - 1] / roundDig) {
						tc.RareUpCount = paris;
						maxCount = maxCount - paris;
					}
				}
			}
		}
		
		//限定USカード
		rates = new int[] { sgEffControl.value_8, sgEffControl.value_7 };
		for (int paris = 2; paris > 0; paris--) {
			foreach (var tc in targetCardList) {
				if (maxCount <= 0) {
					return;
				}
				if (tc.IsRareUp) {
					continue;	//固定カードは除外
				}
				var card = tc.Card;
				if (card.IsSLegend == false) {
					continue;
				}
				if (tc.LowRarityCards.Count >= paris) {
					if (UnityEngine.Random.value <= rates[paris - 1] / roundDig) {
						tc.RareUpCount = paris;
						maxCount = maxCount - paris;
					}
				}
			}
		}
		
		//ブルレジェ
		rates = new int[] { sgEffControl.value_10, sgEffControl.value_9 };
		for (int paris = 2; paris > 0; paris--) {
			foreach (var tc in targetCardList) {
				if (maxCount <= 0) {
					return;
				}
				if (tc.IsRareUp) {
					continue;	//固定カードは除外
				}
				var card = tc.Card;
				if (card.IsLegendNormal == false) {
					continue;
				}
				if (tc.LowRarityCards.Count >= paris) {
					if (UnityEngine.Random.value <= rates[paris - 1] / roundDig) {
						tc.RareUpCount = paris;
						maxCount = maxCount - paris;
					}
				}
			}
		}
		
		//SS
		float superRate = sgEffControl.value_11 / roundDig;
		// This last round gives SuperStar cards a single promotion, at a rate of value_11 per
		// mille.
		foreach (var tc in targetCardList) {
			if (maxCount <= 0) {
				return;
			}
			if (tc.IsRareUp) {
				continue;	//固定カードは除外
			}
			var card = tc.Card;
			if (card.RarityRaw != CardRarityRaw.SuperStar) {
				continue;
			}
			if (tc.LowRarityCards.Count >= 1) {
				if (UnityEngine.Random.value <= superRate) {
					tc.RareUpCount = 1;
					maxCount--;
				}
			}
		}
	}
}

public class Screen_ScoutRareUp_Top : YTSView
{
	private System.Action m_didEnd;
	/// <summary>
	/// Set by Play and never cleared, so a second Play call on the same screen does nothing.
	/// </summary>
	private bool m_bPlaying;
	
	private ScoutRareUpData m_data;
	
	private GameObject m_effectGO;
	private View_ScoutRareUp_Anchors m_anchors;
	private GameObject m_scoreBoard;
	/// <summary>
	/// The current stage. DidTapScreen advances it, and EffectFlow reads it to choose which blocks
	/// to run.
	/// </summary>
	private EffectStep m_steps;
	/// <summary>
	/// Set when the anchors finish loading the small cards. Taps are ignored until then, and the
	/// ball flight waits for it.
	/// </summary>
	private bool m_bLoadCardSmall;
	/// <summary>
	/// Marks that at least one promotion played, so the guarantee display is shown again
	/// afterwards.
	/// </summary>
	private bool m_bRareUp;

    public static Screen_ScoutRareUp_Top Create()
    {
		var go = Instantiate(Resources.Load("_Scout/_RareUp/Screen_ScoutRareUp_Top")) as GameObject;
        return go.GetComponent<Screen_ScoutRareUp_Top>();
    }
    
	protected override void OnDestroy() {
		base.OnDestroy();
	}
    
    /// <summary>
    /// Builds the draw data and runs the promotion lottery. This must come before Play, which hands
    /// m_data to the anchors.
    /// </summary>
    public void InitForStepGacha(int gachaId, int stepNum, PlayerCard[] cardList, int[] fixedInedxList)
    {
		m_data = new ScoutRareUpData(gachaId, stepNum, cardList, fixedInedxList);
		ScoutRareUpEffectHelper.SetupRareUpCardList(m_data);
		InitInternalSprite();
    }
	
	public void Play(Action didEnd)
	{
		if (m_bPlaying) {
			return;
		}
		m_bPlaying = true;
		m_didEnd = didEnd;
		
		m_anchors = CreatePrefab("View_ScoutRareUp_Anchors").GetComponent<View_ScoutRareUp_Anchors>();
		m_anchors.Init(m_data);
		m_steps = EffectStep.Drawing;
		m_bLoadCardSmall = false;
		m_bRareUp = false;
		
		Sprites["TapIcon"].gameObject.SetActive(false);
		
		StartCoroutine(EffectFlow());
	}
	
	enum EffectStep
	{
		Drawing,		//抽選中
		BallFlyImmediate,		//ボール飛翔（タップ演出）
		GlassBreak,		//画面ガラス割れ
		Provision,	//保障表示
		RareUp,	//昇格演出
		Decition,	//カード確定
        OnlyOne,   //1枚時はシンプルに
		Finish,		//終了
	}
	
	/// <summary>
	/// 演出を処理
	/// </summary>
	private IEnumerator EffectFlow()
	{
		yield return Resources.UnloadUnusedAssets();	//メモリ解放
		
		// Every restart after a tap begins here, so small-card loading starts only if it has not
		// already finished.
		if (m_bLoadCardSmall == false) {
			StartCoroutine(LoadSmallCard());
		}
		
		if (m_steps == EffectStep.Drawing) {
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_ZoomIn);
			m_scoreBoard = CreatePrefab("View_ScoutRareUp_ScoreBord");
			MCUIManager.AddChild(m_anchors.gameObject, m_scoreBoard.gameObject);
			yield return StartCoroutine(WaitAnimation(m_scoreBoard));
			
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_PlayBall);
			//出来上がる（吸い込まれる）
			m_effectGO = CreatePrefab("View_ScoutRareUp_PlayBall");
			yield return StartCoroutine(WaitAnimation(m_effectGO));
			DestroyNowEffect();
			
			//スモールカードの準備をする
			while (false == m_bLoadCardSmall) {
				yield return null;
			}
			yield return StartCoroutine(m_anchors.PlayBallFly());
			// An active tap icon tells DidTapScreen that the flight finished, so a tap then jumps
			// straight to GlassBreak.
			Sprites["TapIcon"].gameObject.SetActive(true);
			
			// Only a tap moves m_steps off Drawing; the flow idles here until then.
			while (m_steps == EffectStep.Drawing) {
				yield return null;
			}
		}
		
		if (m_steps == EffectStep.BallFlyImmediate) {
			m_anchors.BallFlyImmediate();
			Sprites["TapIcon"].gameObject.SetActive(true);
			while (m_steps == EffectStep.BallFlyImmediate) {
				yield return null;
			}
		}
		
		if (m_steps == EffectStep.GlassBreak) {
			StartCoroutine(m_anchors.PlayDispCardSmall());
			//ガラスが割れる
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_GlassBreaks);
			m_effectGO = CreatePrefab("View_ScoutRareUp_GlassClash");
			yield return StartCoroutine(WaitAnimation(m_effectGO));
			DestroyNowEffect();
			// The glass break moves on to the guarantee stage by itself, without waiting for a
			// tap.
			m_steps = EffectStep.Provision;
		}
		
		//保障演出
		if (m_steps == EffectStep.Provision) {
			bool bGetOverSS = false;
			foreach (var c in m_data.RareUpCardList) {
				// Rarity is compared as an ordered value, so any card at SuperStar or above
				// triggers the guarantee display.
				if (c.Card.RarityRaw >= CardRarityRaw.SuperStar) {
					bGetOverSS = true;
					break;
				}
			}
			if (bGetOverSS) {
				m_effectGO = CreatePrefab("View_ScoutRareUp_RareGet");
				m_effectGO.GetComponent<View_ScoutRareUp_RareGet>().InitDisp(m_data);
				yield return StartCoroutine(WaitAnimation(m_effectGO));
			}
			
			// With promotions pending, the flow waits for a tap to move to RareUp. Otherwise it
			// falls through to Decition in this same pass.
			if (m_data.IsRareUp) {
				Sprites["TapIcon"].gameObject.SetActive(true);
				while (m_steps == EffectStep.Provision) {
					yield return null;
				}
			} else {
				//昇格がない場合は、次へ
				m_steps = EffectStep.Decition;
			}
		}
		
		//昇格
		if (m_steps == EffectStep.RareUp) {
			// Runs one promotion step per pass until no card has a count left; counts fall as
			// ExecRareUp runs. A tap in the middle restarts the flow here with m_steps still
			// RareUp, so it goes on with the remaining counts.
			while (m_data.IsRareUp) {
				m_effectGO = CreatePrefab("View_ScoutRareUp_RareUp");
				var rareUp = m_effectGO.GetComponent<View_ScoutRareUp_RareUp>();
				yield return StartCoroutine(rareUp.PlayRareUpChance());
				// The break animation runs alongside the anchors' promotion rather than being
				// waited on.
				StartCoroutine(rareUp.PlayBreak());
				yield return StartCoroutine(m_anchors.PlayRareUp());
				DestroyNowEffect();
				
				m_effectGO = CreatePrefab("View_ScoutRareUp_UpRarity");
				// Shows the rarity reached by the card the anchors promoted last.
				m_effectGO.GetComponent<View_ScoutRareUp_UpRarity>().InitDisp(m_anchors.LastRareUpPlayerCard.Rarity);
				yield return StartCoroutine(WaitAnimation(m_effectGO));
				DestroyNowEffect();
				
				m_bRareUp = true;
			}
			
			//昇格したら、もう一度保障演出
			if (m_bRareUp) {
				m_bRareUp = false;
				m_effectGO = CreatePrefab("View_ScoutRareUp_RareGet");
				m_effectGO.GetComponent<View_ScoutRareUp_RareGet>().InitDisp(m_data);
				yield return StartCoroutine(WaitAnimation(m_effectGO));
				DestroyNowEffect();
			}
			
			//確定へ
			m_steps = EffectStep.Decition;
		}
		
		//確定
		if (m_steps == EffectStep.Decition) {
            
            // A single-card draw ends with its own single-card display instead of the grid flash.
            if (m_data.RareUpCardList.Count == 1)
            {
                m_effectGO = CreatePrefab("View_ScoutRareUp_SingleCard");
                m_effectGO.GetComponent<View_ScoutRareUp_SingleCard>().Init(m_data.RareUpCardList[0].Card);
    			yield return StartCoroutine(WaitAnimation(m_effectGO));
            }
            else
            {
    			yield return StartCoroutine(m_anchors.PlayCardFlash());
            }
			m_steps = EffectStep.Finish;
		}
		
		//終了
		if (m_steps == EffectStep.Finish) {
			// The Finish stage waits for one more tap, which calls Finish; Finish runs the
			// callback and destroys the screen.
			StartCoroutine(m_anchors.PlayCardFlashLoop());
			Sprites["TapIcon"].gameObject.SetActive(true);
			yield return Resources.UnloadUnusedAssets();
		}
	}
    
	private IEnumerator LoadSmallCard()
	{
		yield return StartCoroutine(m_anchors.LoadCardSmall());
		m_bLoadCardSmall = true;
	}

	/// <summary>
	/// Animationの終わりを待つ
	/// </summary>
	private IEnumerator WaitAnimation(GameObject go)
	{
        // An object without a legacy Animation component counts as finished at once.
        if (go.animation == null)
        {
            yield break;
        }
		go.animation.Play();
		while(go.animation.isPlaying) {
			yield return null;
		}
	}

	/// <summary>
	/// 子供にプレハブを生成
	/// </summary>
	private GameObject CreatePrefab(string prefabName)
	{
		string path = "_Scout/_RareUp/" + prefabName;
		return MCUIManager.CreateChildFromResources(this.gameObject, path, typeof(GameObject));
	}
	
	/// <summary>
	/// 現在のエフェクトを削除
	/// </summary>
	private void DestroyNowEffect()
	{
		if (m_effectGO != null) {
			Destroy(m_effectGO);
			m_effectGO = null;
		}
	}
	
	private void Finish()
	{
		// The flow stops first, so no coroutine keeps running between the callback and the
		// destroy.
		StopAllCoroutines();
		if (m_didEnd != null) {
			m_didEnd();
		}
		Destroy(this.gameObject);
	}
	
	private void DidTapSkip()
	{
		Finish();
	}
	
	/// <summary>
	/// タップしたら演出スキップ
	/// </summary>
	private void DidTapScreen()
	{
		// Ignoring early taps keeps StopAllCoroutines from cutting LoadSmallCard off and leaving
		// its flag false forever.
		if (m_bLoadCardSmall == false) {
			return;
		}
		StopAllCoroutines();
		DestroyNowEffect();
		
		switch (m_steps) {
		case EffectStep.Drawing:
			// Jumps every scoreboard animation state to its end, so the board shows its final
			// pose.
			foreach (AnimationState state in m_scoreBoard.animation) {
				state.time = state.length;
			}
			
			if (Sprites["TapIcon"].gameObject.activeSelf) {
				Sprites["TapIcon"].gameObject.SetActive(false);
				m_steps = EffectStep.GlassBreak;
			} else {
				m_steps = EffectStep.BallFlyImmediate;
			}
			break;
		case EffectStep.BallFlyImmediate:
			m_steps = EffectStep.GlassBreak;
			break;
		case EffectStep.GlassBreak:
			// Shows the first small card at once, since the stopped flow's delayed display will
			// not run.
			m_anchors.DispCardSmallImmediate();
			m_steps = EffectStep.Provision;
			break;
		case EffectStep.Provision:
			Sprites["TapIcon"].gameObject.SetActive(false);
			m_steps = EffectStep.RareUp;
			break;
		case EffectStep.RareUp:
			// m_steps stays RareUp: the anchors finish the current step at once, and the restarted
			// flow goes on with any remaining promotions.
			m_anchors.DispRareUpImmediate();
			break;
		case EffectStep.Decition:
			m_steps = EffectStep.Finish;
			break;
		case EffectStep.Finish:
			Finish();
			break;
		default:
			return;
		}
		
		
		StartCoroutine(EffectFlow());
	}
}
