/*
 * Shows one large card on a single screen instance. Create either reuses an open instance or
 * instantiates the prefab and stores the player ID, level and close callback. The Start coroutine
 * then loads the card, parents it under CardAnchor, and applies the level once the card finishes
 * initialising.
 */
using UnityEngine;
using System.Collections;

public class Screen_CardLarge : MCView
{
    static Screen_CardLarge Instance = null;
	public GameObject CardAnchor;
	
	private ulong? m_playerID = null;
	private int m_playerLevel = 0;
	
	private System.Action m_didClose;
	
	private Screen_CardLarge() {}
	
	/// <summary>
	/// playerLevelはユーザ所有かどうかで決まるので、CardLargeの公開インタフェースに持たせない
	/// </summary>
	public static Screen_CardLarge Create(ulong playerId, int playerLevel, System.Action didClose = null)
	{
        // A second call returns the open screen and ignores its new arguments, including didClose.
        if(Instance != null) 
        {
            return Instance;
        }
		var view = (GameObject.Instantiate(Resources.Load("_Common/_Card/Screen_CardLarge")) as GameObject).GetComponent<Screen_CardLarge>();
		view.Init(playerId, playerLevel, didClose);
        Instance = view;
		return view;
	}

	protected override void OnDestroy()
	{
        Instance = null;
		// CardAnchor may have been reparented under another object, so it is destroyed explicitly.
		Destroy(CardAnchor);
		base.OnDestroy();
		System.GC.Collect();
	}
	
	private void Init(ulong playerId, int playerLevel, System.Action didClose)
	{
		m_playerID = playerId;
		m_playerLevel = playerLevel;
		m_didClose = didClose;
	}
	
	IEnumerator Start()
	{
		// Waits until Init has stored the player ID before loading anything.
		while (m_playerID == null)
		{
			yield return null;
		}
		
		InitInternalButton();
		// Buttons stay disabled until the card has loaded.
		IsEnableButton = false;
		
		CardLarge.Create((ulong)m_playerID, card => 
		                 {
			// If the screen was closed while the card was loading, the loaded card is destroyed
			// instead of shown.
			if (IsDestroyed)
			{
				Destroy(card.gameObject);
				return;
			}
			
			card.DidEndInit += () => 
				{
				card.UpdateDispLevel(m_playerLevel);
			};
			
			IsEnableButton = true;
			
			MCUIManager.AddChild(CardAnchor, card.gameObject);
		});
	}
	
	void DidTapClose()
	{
		// Destroy takes effect at the end of the frame, so didClose runs while this object still
		// exists.
		Destroy(gameObject);
		if (m_didClose != null)
		{
			m_didClose();
		}
	}
}
