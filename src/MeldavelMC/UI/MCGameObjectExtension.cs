using UnityEngine;

/// <summary>
/// GameObject の拡張. parent.AddChild(child) の形で MCUIManager.AddChild を呼ぶ.
/// </summary>
public static class MCGameObjectExtension
{
	/// <summary>
	/// child を自分の子にする(MCUIManager.AddChild). child を返す.
	/// </summary>
	public static GameObject AddChild(this GameObject parent, GameObject child)
	{
		return MCUIManager.AddChild(parent, child);
	}
}
