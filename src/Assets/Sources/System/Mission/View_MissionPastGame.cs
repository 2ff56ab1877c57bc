/*
 * Slides nine player cards into place, one per call, then shows a GameUp effect and notifies the
 * caller. Awake records each card's layout position and parks the card off to the side. Init loads
 * the cards and resets the counter. Each AppearNext moves the next card back, and the ninth move
 * triggers DidCompleteAppear, which calls the end callback 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class View_MissionPastGame : MCView
{
	// Constants.
	private static readonly int PLAYER_MAX = 9;
	private static readonly Vector3 PLAYER_HIDDEN_POS = new Vector3(400, 0, 0);
	private static readonly float CARD_TRANS_DURATION = 0.6f;
	
	// Members.
	public View_MissionPastCardMini[] PlayerCards;
	public GameObject GameUpViewPrefab;
	public Collider ButtonLockCollider;

	private int m_cnt;
	private System.Action m_didEnd;
	private GameObject m_viewGameUp;
	private Vector3[] m_playerDefaultPosition = new Vector3[PLAYER_MAX];
	
	void Awake()
	{
		// 一端表示させないようにしておく.
		for(int i=0; i<PLAYER_MAX; i++)
		{
			// PlayerCards, and the card array passed to Init, must each hold at least PLAYER_MAX
			// entries.
			m_playerDefaultPosition[i] = PlayerCards[i].transform.localPosition;
			PlayerCards[i].transform.localPosition = PLAYER_HIDDEN_POS;
		}
	}

	// Use this for initialization
	void Start ()
	{
		InitInternalLabel();
		InitInternalButton();
	}
	
	// OnDestroy
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/**
	 * 外部から呼び出されるメソッド.
	 */

	// 初期化.
	public void Init(PELDETRO.OwnPlayerCard[] card, System.Action didEnd)
	{
		m_cnt = 0;
		m_didEnd = didEnd;

		for(int i=0; i<PLAYER_MAX; i++)
		{
			// プレイヤーカードの初期化.
			PlayerCards[i].Init(card[i]);
		}
	}

	// プレイヤーカードを順番に表示する.
	public void AppearNext()
	{
		Hashtable args = iTween.Hash("position", m_playerDefaultPosition[m_cnt], "time", CARD_TRANS_DURATION, "islocal", true, "easetype", iTween.EaseType.easeOutQuart);
		// Only the last card's tween gets the completion callback, so AppearNext has to be called
		// nine times after Init to finish; a tenth call would index past the arrays.
		if(m_cnt == (PLAYER_MAX - 1))
		{
			// 最後に終了処理を呼び出す.
			args.Add("oncomplete", "DidCompleteAppear");
			args.Add("oncompletetarget", gameObject);
		}

		// スライドさせる.
		iTween.MoveTo(PlayerCards[m_cnt].gameObject, args);
		m_cnt++;
	}

	// プレイヤー情報の表示が終わった時.
	private void DidCompleteAppear()
	{
		ButtonLockCollider.enabled = false;

		// GameUpエフェクトの表示.
		m_viewGameUp = MCUIManager.CreateChild(gameObject, GameUpViewPrefab);

		// 一定時間後に終了処理へ.
		Invoke("DidEndGameUp", 1.5f);
	}

	// GameUp演出が終了したとき.
	private void DidEndGameUp()
	{
		// 終了通知.
		if(m_didEnd != null)
		{
			m_didEnd.Invoke();
		}

		Destroy(m_viewGameUp);
	}

}
