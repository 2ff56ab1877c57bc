/*
 * Switches scenes and screens while letting a newer request cancel an older one. m_nextScreen acts
 * as the token of the running switch. Each callback and coroutine step checks IsNextScreen and
 * gives up once a later call has replaced that token or the screen was destroyed. m_fadeScreen
 * records which switch owns the black panel, so a cancelled switch can hand the panel to the next
 * one instead of hiding it mid-fade. Root objects and anchor children are snapshotted at the start
 * of each switch, which decides what survives the load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン・画面の切替.
/// 切替の順:
///  1. 入力ロック → 新画面の OnInit(データ準備). 失敗なら新画面を破棄して旧画面のまま didLoad(false).
///  2. 成功なら黒フェードイン(IsDisableFadeOnce で1回省略) → WillChangeSceneEvent → 旧画面 Dispose
///     → シーン読み込み(フレームの終わり) → didLoad(true) → 新画面 OnDispStart → フェードアウト → 入力ロック解除.
/// </summary>
public class MCScreenNavigator : MonoBehaviour
{
	/// <summary>
	/// シーンが切り替わる直前(旧画面の破棄前)に呼ばれる.
	/// </summary>
	public event Action<MCScreenNavigator> WillChangeSceneEvent;

	/// <summary>
	/// 次の1回の切替だけフェードしない.
	/// </summary>
	public bool IsDisableFadeOnce { get; set; }

	/// <summary>表示中の画面.</summary>
	MCScreenController m_nowScreen;
	/// <summary>初期化中(切替中)の画面.</summary>
	MCScreenController m_nextScreen;
	MCBlackPanel m_fadePanel;
	/// <summary>黒パネルでフェードしている切替の画面.</summary>
	MCScreenController m_fadeScreen;
	/// <summary>切替を始めた時にあったルートの GameObject.</summary>
	HashSet<GameObject> m_rootsBeforeInit = new HashSet<GameObject>();
	/// <summary>切替を始めた時に画面アンカーの下にあったもの.</summary>
	HashSet<GameObject> m_anchorChildrenBeforeInit = new HashSet<GameObject>();
	/// <summary>最初の切替の前から画面アンカーの下にあるもの(起動シーンの常駐 UI: ドック等). シーンの入れ替えで消さない.</summary>
	HashSet<GameObject> m_anchorResidents;

	/// <summary>
	/// Subclasses overriding Init keep the DontDestroyOnLoad call only by calling base.
	/// </summary>
	void Awake()
	{
		Init();
	}

	/// <summary>
	/// 初期化. ナビゲータはシーン読み込みで消えない.
	/// </summary>
	protected virtual void Init()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 表示中と切替中の画面を破棄する.
	/// </summary>
	public void Dispose()
	{
		// Each reference is cleared before Dispose.
		if (m_nextScreen != null)
		{
			MCScreenController next = m_nextScreen;
			m_nextScreen = null;
			next.Dispose();
		}
		if (m_nowScreen != null)
		{
			MCScreenController now = m_nowScreen;
			m_nowScreen = null;
			now.Dispose();
		}
	}

	/// <summary>
	/// シーン sceneName を読み込んで screen に切り替える. didLoad(成功したか).
	/// </summary>
	protected void GoToSceneAndScreen(string sceneName, MCScreenController screen, Action<bool> didLoad)
	{
		// Read and cleared at the start, so the flag covers exactly this call, even if this call
		// is later cancelled.
		bool bFade = !IsDisableFadeOnce;
		IsDisableFadeOnce = false;

		// 前の切替が終わっていなければ取り消す
		if (m_nextScreen != null && m_nextScreen != screen)
		{
			// Passing the same screen again keeps it alive instead of disposing it.
			m_nextScreen.Dispose();
		}
		m_nextScreen = screen;
		m_rootsBeforeInit = RootObjects();
		m_anchorChildrenBeforeInit = AnchorChildren();
		// Captured only on the first switch; later snapshots never change the resident set.
		if (m_anchorResidents == null) m_anchorResidents = m_anchorChildrenBeforeInit;
		MCUIManager.SharedInstance.LockInput = true;

		screen.OnInit((bool bSuccess) =>
		{
			// Two ways to fail: OnInit reported false, or a newer call took over while OnInit ran.
			// m_nextScreen is cleared only if it still refers to this screen, so a newer switch is
			// not disturbed.
			if (!bSuccess || !IsNextScreen(screen))
			{
				if (m_nextScreen == screen)
				{
					m_nextScreen = null;
				}
				screen.Dispose();
				MCUIManager.SharedInstance.LockInput = false;
				if (didLoad != null) didLoad(false);
				return;
			}
			StartCoroutine(ChangeScreen(sceneName, screen, bFade, didLoad));
		});
	}

	static HashSet<GameObject> RootObjects()
	{
		var roots = new HashSet<GameObject>();
		// FindObjectsOfTypeAll also returns inactive objects. The result holds the GameObject of
		// every parentless transform.
		foreach (Transform t in Resources.FindObjectsOfTypeAll(typeof(Transform)))
		{
			if (t.parent == null) roots.Add(t.gameObject);
		}
		return roots;
	}

	/// <summary>画面アンカー(タグ "ScreenAnchor")の子.</summary>
	static HashSet<GameObject> AnchorChildren()
	{
		var children = new HashSet<GameObject>();
		GameObject anchor = GameObject.FindWithTag("ScreenAnchor");
		if (anchor != null)
		{
			foreach (Transform t in anchor.transform) children.Add(t.gameObject);
		}
		return children;
	}

	bool IsNextScreen(MCScreenController screen)
	{
		return m_nextScreen == screen && !screen.IsDestroyed;
	}

	IEnumerator ChangeScreen(string sceneName, MCScreenController screen, bool bFade, Action<bool> didLoad)
	{
		if (bFade)
		{
			bool bFadeEnd = false;
			m_fadeScreen = screen;
			FadePanel.PlayFadeIn(() => bFadeEnd = true);
			while (!bFadeEnd && IsNextScreen(screen)) yield return null;
			// Cancelled during the fade-in: report failure, and leave the panel to
			// HideFadeAfterCancel.
			if (!IsNextScreen(screen))
			{
				MCUIManager.SharedInstance.LockInput = false;
				if (didLoad != null) didLoad(false);
				yield return StartCoroutine(HideFadeAfterCancel(screen));
				yield break;
			}
		}

		if (WillChangeSceneEvent != null)
		{
			WillChangeSceneEvent(this);
		}

		if (m_nowScreen != null)
		{
			MCScreenController old = m_nowScreen;
			m_nowScreen = null;
			old.Dispose();
		}

		// 新画面が OnInit 中に作ったもの(子画面のコントローラ等)はシーンの入れ替えで消さない
		foreach (GameObject go in RootObjects())
		{
			// Anything rooted since the snapshot was made while the new screen initialized, so it
			// is carried across the load.
			if (!m_rootsBeforeInit.Contains(go)) DontDestroyOnLoad(go);
		}
		// 旧シーンが画面アンカーの下に置いたもの(HUD・メニュー等)はシーンと共に消える
		foreach (GameObject go in m_anchorChildrenBeforeInit)
		{
			// The null check covers objects already destroyed, which Unity compares as equal to
			// null.
			if (go != null && !m_anchorResidents.Contains(go)) Destroy(go);
		}
		// シーンの入れ替えはフレームの終わりに行われる
		Application.LoadLevel(sceneName);
		// Waits one frame so the scene replacement has taken place before continuing.
		yield return null;

		if (!IsNextScreen(screen))
		{
			MCUIManager.SharedInstance.LockInput = false;
			if (didLoad != null) didLoad(false);
			if (bFade) yield return StartCoroutine(HideFadeAfterCancel(screen));
			yield break;
		}
		// From here the screen counts as shown. didLoad runs before OnDispStart.
		m_nextScreen = null;
		m_nowScreen = screen;

		if (didLoad != null) didLoad(true);
		screen.OnDispStart();

		if (bFade)
		{
			bool bFadeEnd = false;
			// Stops waiting early if a later switch took over the panel.
			FadePanel.PlayFadeOut(() => bFadeEnd = true);
			while (!bFadeEnd && m_fadeScreen == screen) yield return null;
		}
		MCUIManager.SharedInstance.LockInput = false;
	}

	/// <summary>
	/// 取り消された切替の黒パネル: 後の切替がフェードを始めればそのまま渡し、始めずに終われば消す.
	/// </summary>
	IEnumerator HideFadeAfterCancel(MCScreenController screen)
	{
		while (m_nextScreen != null && m_fadeScreen == screen) yield return null;
		// The loop ends when no switch is pending or another switch now owns the panel; the panel
		// is hidden only in the first case.
		if (m_fadeScreen == screen) FadePanel.IsVisible = false;
	}

	MCBlackPanel FadePanel
	{
		get
		{
			// Made on first use and parented under the navigator, which persists across loads, so
			// one panel serves every switch.
			if (m_fadePanel == null)
			{
				m_fadePanel = MCBlackPanel.Create();
				MCUIManager.AddChild(gameObject, m_fadePanel.gameObject);
			}
			return m_fadePanel;
		}
	}
}
