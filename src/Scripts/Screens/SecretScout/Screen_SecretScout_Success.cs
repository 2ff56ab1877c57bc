/*
 * Presents a successful scout's card in two steps. Init places a card detail view under the
 * CardAnchor child, blocks UI input for 0.8 seconds, and shows a first overlay whose ReversButton
 * calls DidTapReverse by name. That swaps in a second overlay whose EndButton calls DidTapEnd and
 * flips the card to its back on the Skill1 tab.
 */
using UnityEngine;
using PELDETRO;

public class Screen_SecretScout_Success : MCView
{
	private System.Action m_didEnd;
	private MCSimpleView m_subView;

	private View_CardDetail m_cardDetail;

	protected override void OnDestroy()
	{
		m_didEnd = null;

		base.OnDestroy();
	}

	public void Init(OwnPlayerCard player, System.Action didEnd)
	{
		m_didEnd = didEnd;

		m_cardDetail = View_CardDetail.Create(player);
		m_cardDetail.DisposeReverseButton();
		MCUIManager.AddChild(this.transform.Find("CardAnchor").gameObject, m_cardDetail.gameObject);

		MCUIManager.SharedInstance.LockInput = true;

		var go = Resources.Load("_SecretScout/_Result/View_SecretScout_Success1", typeof(GameObject)) as GameObject;
		m_subView = MCUIManager.CreateChild(this.gameObject, go).GetComponent<MCSimpleView>();
		m_subView.InitButton();

		m_subView.Buttons["ReversButton"].target = this.gameObject;
		m_subView.Buttons["ReversButton"].functionName = "DidTapReverse";

		// EndButtonLock is called by name after 0.8 seconds to lift the input lock set above.
		this.Invoke("EndButtonLock", 0.8f);
	}

	private void EndButtonLock()
	{
		MCUIManager.SharedInstance.LockInput = false;
	}

	private void DidTapReverse()
	{
		Destroy(m_subView.gameObject);
		m_subView = null;

		var go = Resources.Load("_SecretScout/_Result/View_SecretScout_Success2", typeof(GameObject)) as GameObject;
		m_subView = MCUIManager.CreateChild(this.gameObject, go).GetComponent<MCSimpleView>();
		m_subView.InitButton();

		m_subView.Buttons["EndButton"].target = this.gameObject;
		m_subView.Buttons["EndButton"].functionName = "DidTapEnd";

		// The tab is set before flipping so the back opens on Skill1.
		m_cardDetail.CardBack.NowTab = View_CardDetailBack.Tab.Skill1;
		m_cardDetail.DidTapReverse();
	}

	private void DidTapEnd()
	{
		m_didEnd();
	}
}
