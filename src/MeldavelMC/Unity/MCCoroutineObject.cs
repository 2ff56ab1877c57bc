/*
 * ExecCoroutine makes a new object for each call. ExecAndDestroy waits on the inner coroutine by
 * yielding its Coroutine handle and then destroys the object. An object made only with Create
 * stays until the caller destroys it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour を持たないクラスからコルーチンを動かすためのオブジェクト(シーン読み込みで消えない).
/// </summary>
public class MCCoroutineObject : MonoBehaviour
{
	public static MCCoroutineObject Create()
	{
		var go = new GameObject("MCCoroutineObject");
		DontDestroyOnLoad(go);
		return go.AddComponent<MCCoroutineObject>();
	}

	/// <summary>
	/// 使い捨てのオブジェクトでコルーチンを実行し、終わったらオブジェクトを消す.
	/// </summary>
	public static void ExecCoroutine(IEnumerator coroutine)
	{
		MCCoroutineObject obj = Create();
		obj.StartCoroutine(obj.ExecAndDestroy(coroutine));
	}

	IEnumerator ExecAndDestroy(IEnumerator coroutine)
	{
		yield return StartCoroutine(coroutine);
		Destroy(gameObject);
	}
}
