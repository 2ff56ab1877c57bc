/*
 * Starts from one scan of every descendant, inactive ones included. Later lookups go through Find,
 * which checks the removed names, then the table, then a direct Transform.Find and finally a
 * depth-first search, and caches any hit. A name that was removed stays hidden for the life of the
 * table, even if its object still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ビュー配下のウィジェット(UILabel/UISprite/UIButtonMessage)を子オブジェクト名で引く表.
/// InitInternal* で配下を走査して登録し、登録の無い名前は Transform.Find → 子孫の名前検索の順で探して登録する.
/// </summary>
public class MCViewWidgets<T> : IEnumerable<KeyValuePair<string, T>> where T : Component
{
	readonly Transform m_root;
	readonly Dictionary<string, T> m_widgets = new Dictionary<string, T>();
	readonly HashSet<string> m_removed = new HashSet<string>();

	public MCViewWidgets(Transform root)
	{
		m_root = root;
		foreach (T widget in root.GetComponentsInChildren<T>(true))
		{
			// When two descendants share a name, only the first one returned by
			// GetComponentsInChildren is kept.
			if (!m_widgets.ContainsKey(widget.gameObject.name))
			{
				m_widgets.Add(widget.gameObject.name, widget);
			}
		}
	}

	/// <summary>
	/// 子オブジェクト名のウィジェット. 見つからなければ KeyNotFoundException.
	/// </summary>
	public T this[string name]
	{
		get
		{
			T widget = Find(name);
			if (widget == null)
			{
				throw new KeyNotFoundException("[MCView] widget not found : " + typeof(T).Name + " \"" + name + "\" in " + m_root.name);
			}
			return widget;
		}
	}

	public bool ContainsKey(string name)
	{
		return Find(name) != null;
	}

	/// <summary>
	/// 表から外す(オブジェクトは消さない).
	/// </summary>
	public bool Remove(string name)
	{
		bool bExist = ContainsKey(name);
		// The name is recorded as removed even if it was never found, so it can never be looked up
		// through this table again.
		m_widgets.Remove(name);
		m_removed.Add(name);
		return bExist;
	}

	public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
	{
		// Enumerating a copy lets callers remove or look up widgets during a foreach. Destroyed
		// components compare equal to null and are skipped.
		foreach (var pair in new List<KeyValuePair<string, T>>(m_widgets))
		{
			if (pair.Value != null)
			{
				yield return pair;
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	T Find(string name)
	{
		if (name == null || m_removed.Contains(name) || m_root == null)
		{
			return null;
		}

		T widget;
		// A cached entry whose object has been destroyed compares equal to null and falls through
		// to a fresh search.
		if (m_widgets.TryGetValue(name, out widget) && widget != null)
		{
			return widget;
		}

		widget = null;
		// Transform.Find also accepts a slash-separated path relative to the root.
		Transform child = m_root.Find(name);
		if (child != null)
		{
			widget = child.GetComponent<T>();
		}
		if (widget == null)
		{
			widget = FindInDescendants(m_root, name);
		}

		if (widget != null)
		{
			m_widgets[name] = widget;
		}
		return widget;
	}

	/// <summary>
	/// Searches depth-first in child order. Each child is tested before its own subtree, and the
	/// first match wins. A child with the right name but no T component does not stop the search.
	/// </summary>
	static T FindInDescendants(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				T widget = child.GetComponent<T>();
				if (widget != null)
				{
					return widget;
				}
			}
			T found = FindInDescendants(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
