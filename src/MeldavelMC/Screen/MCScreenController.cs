using System;
using UnityEngine;

/// <summary>
/// 画面(スクリーン)コントローラの基底.
/// MCScreenNavigator が OnInit(データ準備) → 成功なら OnDispStart(表示開始) の順に呼び、切替時に Dispose する.
/// </summary>
public class MCScreenController : MonoBehaviour
{
	bool m_bDisposed;
	bool m_bDestroyed;

	/// <summary>
	/// T を持つ GameObject を作る. シーン読み込みでは消えず、Dispose で消える.
	/// </summary>
	public static T Create<T>() where T : MCScreenController
	{
		var go = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// 破棄済み(または破棄中)かどうか.
	/// </summary>
	public bool IsDestroyed
	{
		get { return m_bDisposed || m_bDestroyed; }
	}

	/// <summary>
	/// 初期化(表示に必要なデータの準備). didEnd(true) で成功、didEnd(false) で失敗.
	/// 準備の要らない画面はそのまま成功.
	/// </summary>
	public virtual void OnInit(Action<bool> didEnd)
	{
		didEnd(!IsDestroyed);
	}

	/// <summary>
	/// 表示開始. 画面を画面アンカー(タグ "ScreenAnchor")の下に置く.
	/// </summary>
	public virtual void OnDispStart()
	{
		GameObject anchor = GameObject.FindWithTag("ScreenAnchor");
		if (anchor != null)
		{
			MCUIManager.AddChild(anchor, gameObject);
		}
	}

	/// <summary>
	/// 画面を破棄する.
	/// </summary>
	public virtual void Dispose()
	{
		if (m_bDisposed)
		{
			return;
		}
		m_bDisposed = true;
		if (!m_bDestroyed)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		m_bDestroyed = true;
	}
}
