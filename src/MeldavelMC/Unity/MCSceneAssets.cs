/*
 * A missing path is logged as an error and returns null rather than throwing.
 */
using UnityEngine;

/// <summary>
/// シーンで使うアセット(プレハブ等)の読み込み(Resources から).
/// </summary>
public static class MCSceneAssets
{
	public static Object Load(string path)
	{
		Object asset = Resources.Load(path);
		if (asset == null)
		{
			Debug.LogError("[MCSceneAssets] not found : " + path);
		}
		return asset;
	}
}
