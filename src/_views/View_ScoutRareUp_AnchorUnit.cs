/*
 * Drives one card slot of the rare-up effect: it loads small-card views for the card and its
 * lower-rarity pool, plays the ball flight, shows the small card, then steps through each
 * promotion. m_cardSmallList holds views in the same order as the wrapper's Card followed by its
 * LowRarityCards. Each promotion drops the head of both lists, so the visible view follows the
 * current Card. Each Play method has an Immediate counterpart that jumps to the end state once the
 * screen has stopped coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MeldavelMC.Unity;
using UnityEngine;
using PELDETRO;

/// <summary>
/// アンカー要素
/// </summary>
public class View_ScoutRareUp_AnchorUnit : YTSView
{
	/// <summary>
	/// This prefab cache is shared by all units and loaded on first use. Destroying any one unit
	/// clears it, and the next access loads it again.
	/// </summary>
	private static GameObject BallFlyPrefabInner;
	private static GameObject BallSpinPrefabInner;
	private static GameObject CardFlashPrefabInner;
	private static GameObject CardFlashLoopPrefabInner;
	
	private View_ScoutRareUp_BallFly m_ballFly;
	private GameObject m_ballSpin;
	private bool m_bBeganRareUp;
	private bool m_bSwitchedCardSmall;
	private List<CardSmall> m_cardSmallList = new List<CardSmall>();
	private ScoutRareUpGetPlayerCard m_data;
	
	public PlayerCard Card {
		get {
			return m_data.Card;
		}
	}
	
	public bool IsEnableRareUp {
		get {
			return m_data.IsRareUp;
		}
	}
	
	protected override void OnDestroy() {
		BallFlyPrefabInner = null;
		BallSpinPrefabInner = null;
		CardFlashPrefabInner = null;
		CardFlashLoopPrefabInner = null;
		
		base.OnDestroy();
	}
	
	public void Init(ScoutRareUpGetPlayerCard data)
	{
		m_data = data;
	}
	
	public void LoadCardSmall(Action didLoad)
	{
		CreateSmallCard(m_data.Card, () => {
			// A card with promotions pending also loads its pool cards.
			if (false == m_data.IsRareUp) {
				if (didLoad != null) {
					didLoad();
				}
				return;
			}
			StartCoroutine(LoadCardSmallRareUpCard(didLoad));
		});
	}
	
	private IEnumerator LoadCardSmallRareUpCard(Action didLoad)
	{
		// Loads one card at a time, so the view list order matches LowRarityCards.
		foreach (var card in m_data.LowRarityCards) {
			bool bWait = true;
			CreateSmallCard(card, () => {
				bWait = false;
			});
			while (bWait) {
				yield return null;
			}
		}
		if (didLoad != null) {
			didLoad();
		}
	}
	
	private void CreateSmallCard(PlayerCard pc, Action didLoad)
	{
		CardSmall.CreateForSprite(pc, (card) => {
			// A view that finishes loading after this unit is gone is destroyed, and didLoad is
			// never called.
			if(IsDestroyed) {
				Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(this.gameObject, card.gameObject);
			// Each view is added hidden; DispCardSmall and SwitchCardSmall decide which one is
			// visible.
			card.gameObject.SetActive(false);
			m_cardSmallList.Add(card);
			didLoad();
		});
	}
	
	public IEnumerator PlayBallFly(float speed, Action didEnd)
	{
		bool bWait = true;
		m_ballFly = MCUIManager.CreateChild(this.gameObject, BallFlyPrefab).GetComponent<View_ScoutRareUp_BallFly>();
		m_ballFly.Init(m_data.Card);
		m_ballFly.Play(speed, () => {
			bWait = false;
		});
		while (bWait) {
			yield return null;	//終わりを待つ
		}
		// didLoad is called without a null check, so callers must pass one.
		didEnd();
	}
	
	/// <summary>
	/// 即座にボール飛翔が終了値になるようにする
	/// </summary>
	public void BallFlyImmediate()
	{
		if (m_ballFly != null) {
			m_ballFly.StopAndSetTheEnd();
		}
		else {
			m_ballFly = MCUIManager.CreateChild(this.gameObject, BallFlyPrefab).GetComponent<View_ScoutRareUp_BallFly>();
			m_ballFly.Init(m_data.Card);
			m_ballFly.StopAndSetTheEnd();
		}
	}
	
	/// <summary>
	/// スモールカードを表示する
	/// </summary>
	public IEnumerator PlayDispCardSmall()
	{
		if (m_ballFly != null) {
			Destroy(m_ballFly.gameObject);
			m_ballFly = null;
		}
		
		yield return new WaitForSeconds(0.5f);
		DispCardSmall();
	}
	
	public void DispCardSmallImmediate()
	{
		StopAllCoroutines();
		if (m_ballFly != null) {
			Destroy(m_ballFly.gameObject);
			m_ballFly = null;
		}
		DispCardSmall();
	}
	
	private void DispCardSmall()
	{
		// Index 0 is the view for the current Card.
		m_cardSmallList[0].gameObject.SetActive(true);
	}
	
	public IEnumerator PlayRareUp()
	{
		m_bBeganRareUp = true;
		m_bSwitchedCardSmall = false;
		
		// The card data advances right away, but ChangeCardSmall switches the view only a second
		// later. DispRareUpImmediate uses that gap to tell how far a step got.
		m_data.ExecRareUp();
		YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_RareUp);
		m_ballSpin = MCUIManager.CreateChild(this.gameObject, BallSpinPrefab);
		StartCoroutine(ChangeCardSmall());
		yield return StartCoroutine(WaitAnimation(m_ballSpin));
		
		Destroy(m_ballSpin);
		m_ballSpin = null;
		m_bBeganRareUp = false;
	}
	
	private IEnumerator ChangeCardSmall()
	{
		yield return new WaitForSeconds(1f);
		SwitchCardSmall();
		m_bSwitchedCardSmall = true;
	}
	
	private void SwitchCardSmall()
	{
		CardSmall deCard = ListHelper.Dequeue(m_cardSmallList);
		Destroy(deCard.gameObject);
		m_cardSmallList[0].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 昇格演出結果を表示する
	/// </summary>
	public void DispRareUpImmediate()
	{
		StopAllCoroutines();
		if (m_ballSpin != null) {
			//ボールがキラキラしてない中、昇格演出が行われていれば
			Destroy(m_ballSpin.gameObject);
			m_ballSpin = null;
		}
		// Three cases are handled. If the step never started, both the data step and the view
		// switch run. If it started but the view has not switched, only the view switches, since
		// ExecRareUp already ran. If both happened, nothing more is needed.
		if (m_bBeganRareUp == false) {
			//昇格演出が始まらず終了していれば
			m_data.ExecRareUp();
			SwitchCardSmall();
		}
		if (m_bBeganRareUp && m_bSwitchedCardSmall == false) {
			SwitchCardSmall();
		}
		m_bBeganRareUp = false;
	}
	
	public IEnumerator PlayCardFlash()
	{
		var flash = MCUIManager.CreateChild(this.gameObject, CardFlashPrefab);
		yield return StartCoroutine(WaitAnimation(flash));
		Destroy(flash);
	}
	
	public void PlayCardFlashLoop()
	{
		MCUIManager.CreateChild(this.gameObject, CardFlashLoopPrefab);
	}
		
	private IEnumerator WaitAnimation(GameObject go)
	{
		if (go.animation == null) {
			yield break;
		}
		go.animation.Play();
		while(go.animation.isPlaying) {
			yield return null;
		}
	}
	
	private static GameObject BallFlyPrefab {
		get {
			if (BallFlyPrefabInner == null) {
				BallFlyPrefabInner = Resources.Load("_Scout/_RareUp/View_ScoutRareUp_BallFly") as GameObject;
			}
			return BallFlyPrefabInner;
		}
	}
	
	private static GameObject BallSpinPrefab {
		get {
			if (BallSpinPrefabInner == null) {
				BallSpinPrefabInner = Resources.Load("_Scout/_RareUp/View_ScoutRareUp_BallSpin") as GameObject;
			}
			return BallSpinPrefabInner;
		}
	}
	
	private static GameObject CardFlashPrefab {
		get {
			if (CardFlashPrefabInner == null) {
				CardFlashPrefabInner = Resources.Load("_Scout/_RareUp/View_ScoutRareUp_Confirmed") as GameObject;
			}
			return CardFlashPrefabInner;
		}
	}
	
	private static GameObject CardFlashLoopPrefab {
		get {
			if (CardFlashLoopPrefabInner == null) {
				CardFlashLoopPrefabInner = Resources.Load("_Scout/_RareUp/View_ScoutRareUp_ConfirmeLoop") as GameObject;
			}
			return CardFlashLoopPrefabInner;
		}
	}
}
