/*
 * SharedInstance creates one instance on first use and keeps it across scene loads. An instance
 * that wakes while another already exists removes its own component. LockInput combines an
 * MCCountingLock with an unlock-block counter and reads true only while at least one lock is held
 * and no unlock block is open. The static helpers clone prefabs, reparent objects with a reset
 * local transform, and destroy objects.
 */
using System;
using UnityEngine;
using MeldavelMC.Unity;

/// <summary>
/// UI の生成と入力ロック.
/// 入力ロックは数を数える(LockInput = true で1つ掛け、false で1つ外す).
/// UnlockBlockBegin～End の間はロック中でも入力を受け付ける(エラーダイアログ等のため).
/// </summary>
public class MCUIManager : MonoBehaviour
{
	static MCUIManager s_instance;

	MCCountingLock m_inputLock = new MCCountingLock();
	int m_unlockBlockCount;

	public static MCUIManager SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				var go = new GameObject("MCUIManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<MCUIManager>();
			}
			return s_instance;
		}
	}

	void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			// Destroy(this) removes only this component, not the GameObject it sits on.
			Destroy(this);
			return;
		}
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	#region 入力ロック

	/// <summary>
	/// 入力を受け付けない状態かどうか. 設定は1回ずつ数える.
	/// </summary>
	public bool LockInput
	{
		// Example: locks are set twice and UnlockBlockBegin is called once, so this reads false.
		// After UnlockBlockEnd it reads true. After setting false twice it reads false again.
		get { return m_inputLock.IsLock && m_unlockBlockCount == 0; }
		set { m_inputLock.IsLock = value; }
	}

	/// <summary>
	/// ロック中でも入力を受け付ける区間を始める.
	/// </summary>
	public void UnlockBlockBegin()
	{
		++m_unlockBlockCount;
	}

	public void UnlockBlockEnd()
	{
		// Extra End calls are ignored, so the counter never drops below zero.
		if (m_unlockBlockCount > 0)
		{
			--m_unlockBlockCount;
		}
	}

	/// <summary>
	/// ロックをすべて外す.
	/// </summary>
	public void ForceUnlockInput()
	{
		// Clears every lock and every open unlock block at once, however many were set.
		m_inputLock.Reset();
		m_unlockBlockCount = 0;
	}

	#endregion

	#region 生成

	/// <summary>
	/// prefab を複製して parent の子にする(parent が null ならルート).
	/// </summary>
	public static GameObject CreateChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			throw new ArgumentNullException("prefab");
		}
		var go = Instantiate(prefab) as GameObject;
		// Copies the prefab's name onto the clone, so later lookups by name see the prefab's name.
		go.name = prefab.name;
		AddChild(parent, go);
		return go;
	}

	/// <summary>
	/// Resources から読んで CreateChild する.
	/// </summary>
	public static GameObject CreateChildFromResources(GameObject parent, string path, Type type)
	{
		var prefab = Resources.Load(path, type) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("[MCUIManager] not found : " + path);
			// A missing resource is logged and returns null instead of throwing. Passing null on
			// to CreateChild would throw.
			return null;
		}
		return CreateChild(parent, prefab);
	}

	/// <summary>
	/// child を parent の子にし、ローカルの位置・回転・拡縮とレイヤーを親に合わせる. child を返す.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject child)
	{
		if (child == null)
		{
			return null;
		}
		Transform t = child.transform;
		// With a null parent, the child keeps whatever parent and layer it already has. Only its
		// local transform is reset.
		if (parent != null)
		{
			t.parent = parent.transform;
			child.layer = parent.layer;
		}
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return child;
	}

	/// <summary>
	/// 破棄して参照を消す.
	/// </summary>
	public static void SafeDestroy(ref GameObject go)
	{
		if (go != null)
		{
			// go is set to null right away, so the caller's variable no longer points at the
			// destroyed object.
			Destroy(go);
		}
		go = null;
	}

	#endregion
}
