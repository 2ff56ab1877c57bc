// Stand-in for NGUI 2.x (NGUITools): written from the calls in src/; not NGUI's code.
using System;
using System.Text;
using UnityEngine;

/// <summary>Helpers of the UI library.</summary>
public static class NGUITools
{
	static GameObject sSoundObject;

	/// <summary>The first component of type T on the object or one of its parents; where none has one, what the object
	/// itself answers (a placeholder of a prefab answers with one added).</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindOwnInParents<T>(go) ?? go.GetComponent<T>();
	}

	/// <summary>The first component of type T the object or a parent already has (never adds one).</summary>
	public static T FindOwnInParents<T>(GameObject go) where T : Component
	{
		for (var t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			var comp = FindOwn<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>A component of type T the object already has (never adds one).</summary>
	public static T FindOwn<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		var found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	/// <summary>Whether the object is active in the scene (itself and its parents).</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>Colour of the 6 hex digits RRGGBB at offset (a digit that is not hex counts 0).</summary>
	public static Color ParseColor(string text, int offset)
	{
		int r = (Hex(text, offset) << 4) | Hex(text, offset + 1);
		int g = (Hex(text, offset + 2) << 4) | Hex(text, offset + 3);
		int b = (Hex(text, offset + 4) << 4) | Hex(text, offset + 5);
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	/// <summary>The colour as 6 upper-case hex digits RRGGBB.</summary>
	public static string EncodeColor(Color c)
	{
		return Byte(c.r).ToString("X2") + Byte(c.g).ToString("X2") + Byte(c.b).ToString("X2");
	}

	/// <summary>Plays the clip once on the UI's audio source.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		if (sSoundObject == null)
		{
			sSoundObject = new GameObject("NGUI Sound");
			UnityEngine.Object.DontDestroyOnLoad(sSoundObject);
		}
		var source = FindOwn<AudioSource>(sSoundObject);
		if (source == null) source = sSoundObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	/// <summary>The text without its colour codes ([RRGGBB], [-]).</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text;
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	/// <summary>Bounds of the visible widgets under child (itself included), in root's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (var w in child.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 size = w.relativeSize, off = w.pivotOffset;
			var a = ToSpace(root, w.transform, new Vector3(off.x * size.x, off.y * size.y, 0f));
			var b = ToSpace(root, w.transform, new Vector3((off.x + 1f) * size.x, (off.y + 1f) * size.y, 0f));
			if (!any) { min = max = a; any = true; }
			foreach (var p in new[] { a, b })
			{
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>A point of t's local space in root's local space (scale and position up the hierarchy).</summary>
	public static Vector3 ToSpace(Transform root, Transform t, Vector3 p)
	{
		for (; t != null && t != root; t = t.parent)
		{
			var s = t.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
		}
		return p;
	}

	/// <summary>Squared length of v.</summary>
	public static float SqrLength(Vector3 v) { return v.x * v.x + v.y * v.y + v.z * v.z; }

	static int Byte(float v)
	{
		int i = (int)System.Math.Round(v * 255f);
		return i < 0 ? 0 : i > 255 ? 255 : i;
	}

	static int Hex(string text, int i)
	{
		if (text == null || i < 0 || i >= text.Length) return 0;
		char c = text[i];
		if (c >= '0' && c <= '9') return c - '0';
		if (c >= 'a' && c <= 'f') return c - 'a' + 10;
		if (c >= 'A' && c <= 'F') return c - 'A' + 10;
		return 0;
	}

	static bool IsHex(string text, int start, int count)
	{
		for (int i = start; i < start + count; i++)
		{
			char c = text[i];
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
		}
		return true;
	}
}
