/*
 * Slides MoveRoot between ClosePos and OpenPos with TweenPosition. IsOpened flips only after a
 * timed wait that outlasts the tween. During each move, input is locked through MCUIManager and
 * IsMoving rejects new requests. While the menu is open, a generated collider child sends
 * DidTapSlideOuterArea on release, which closes the menu. The menu's own GameObject is active only
 * while it is opening, open or closing.
 */
using UnityEngine;
using System;
using System.Collections;

public class UISlideMenu : MonoBehaviour
{
	public GameObject MoveRoot;
	public Vector3 OpenPos = new Vector3(424f, 0f, 0f);
	public Vector3 ClosePos = Vector3.zero;
	public float MoveDuration = 0.15f;
	public bool IsOpened { get; private set; }
	public bool IsMoving { get; private set; }
	public Action<UISlideMenu, bool> WillOpenCloseMoveEvent;
	public Action<UISlideMenu, bool> DidOpenCloseMoveEvent;

	private GameObject m_outerButton;

	private void Awake()
	{
		InitMoveRoot();
	}

	private void OnDestroy()
	{
		WillOpenCloseMoveEvent = null;
		DidOpenCloseMoveEvent = null;
	}

	/// <summary>
	/// Hides the menu. A new moveRoot is reset to closed and gets its own outer button.
	/// </summary>
	public void Init(GameObject moveRoot = null)
	{
		gameObject.SetActive(false);

		if (moveRoot != null) {
			MoveRoot = moveRoot;
			InitMoveRoot();
		}
	}

	/// <summary>
	/// Puts MoveRoot at ClosePos and marks the menu closed and idle. Each call creates another
	/// outer button object under MoveRoot.
	/// </summary>
	private void InitMoveRoot()
	{
		if (MoveRoot == null) {
			return;
		}

		MoveRoot.transform.localPosition = ClosePos;
		IsOpened = false;
		IsMoving = false;

		//Setup outer button.
		m_outerButton = new GameObject(gameObject.name + "_OuterBtn");
		m_outerButton.transform.localPosition = new Vector3(0f, -55f, -30f);
		MCUIManager.AddChild(MoveRoot, m_outerButton);

		BoxCollider col = m_outerButton.AddComponent<BoxCollider>();
		col.size = new Vector3(640f, 855f, 0f);

		UIButtonMessage btnMsg = m_outerButton.AddComponent<UIButtonMessage>();
		btnMsg.target = gameObject;
		// Reached by method name from UIButtonMessage, even though the method is private.
		btnMsg.functionName = "DidTapSlideOuterArea";
		btnMsg.trigger = UIButtonMessage.Trigger.OnRelease;

		YTSButtonSound btnSound = m_outerButton.AddComponent<YTSButtonSound>();
		btnSound.SoundClip = YTSSoundClip.SE_OK;
		
		m_outerButton.SetActive(false);
	}

	public void StartOpenCloseMove(Action didEnd = null)
	{
		// A request during a move is dropped, but didEnd is still called at once.
		if (IsMoving) {
			if (didEnd != null) {
				didEnd();
			}
			return;
		}

		StartOpenCloseMoveEx(didEnd);
	}

	private void StartOpenCloseMoveEx(Action didEnd)
	{
		MCUIManager.SharedInstance.LockInput = true;

		if(WillOpenCloseMoveEvent != null) {
			// Receives the state being moved to: true when opening.
			WillOpenCloseMoveEvent(this, !IsOpened);
		}

		IsMoving = true;
		m_outerButton.SetActive(false);

		//Open.
		if (!IsOpened) {
			gameObject.SetActive(true);
		}

		TweenPosition.Begin(MoveRoot, MoveDuration, IsOpened ? ClosePos : OpenPos);
		// The wait runs on YTSApp.SharedInstance. MoveEndWait deactivates this object on close,
		// which would stop a coroutine running here before input is unlocked.
		YTSApp.SharedInstance.StartCoroutine(MoveEndWait(didEnd));
	}

	private void DidTapSlideOuterArea()
	{
		StartOpenCloseMove();
	}

	private IEnumerator MoveEndWait(Action didEnd = null)
	{
		// Waits the tween time plus 0.2 seconds before flipping IsOpened.
		yield return new WaitForSeconds(MoveDuration + 0.2f);

		IsOpened = !IsOpened;

		if (! IsOpened) {
			gameObject.SetActive(false);
		}
		else {
			m_outerButton.SetActive(true);
		}

		if (didEnd != null) {
			didEnd();
		}

		if (DidOpenCloseMoveEvent != null) {
			DidOpenCloseMoveEvent(this, IsOpened);
		}

		// IsMoving clears before a further 0.2-second wait, after which input is unlocked.
		IsMoving = false;
		yield return new WaitForSeconds(0.2f);
		MCUIManager.SharedInstance.LockInput = false;
	}

	public void StartCloseDelay(float delayTime, Action didEnd = null)
	{
		// Works only when the menu is open and idle; otherwise didEnd runs at once. IsMoving is
		// set now, so no other move can start during the delay.
		if (!IsOpened || IsMoving) {
			if (didEnd != null) {
				didEnd();
			}
			return;
		}

		IsMoving = true;
		MCUIManager.SharedInstance.LockInput = true;
		StopAllCoroutines();

		StartCoroutine(WaitAndClose(delayTime, didEnd));
	}

	private IEnumerator WaitAndClose(float delayTime, Action didEnd)
	{
		yield return new WaitForSeconds(delayTime);
		// Goes straight to StartOpenCloseMoveEx, because StartOpenCloseMove would refuse the
		// request while IsMoving is true.
		StartOpenCloseMoveEx(didEnd);
		MCUIManager.SharedInstance.LockInput = false;
	}
}
