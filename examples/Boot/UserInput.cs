// The program's input: what a user's finger, keyboard and device give the game, as NGUI and the device deliver it.
// Used by Program (the commands read from standard input) and by the tests.
using System.Linq;
using UnityEngine;

public static class UserInput
{
	/// <summary>An active GameObject by name or path ("a/b/c", matched at the end of its path from the root), optionally
	/// followed by "[text]" (the one among same-named objects that shows a label text containing text) or "#n" (the n-th,
	/// from 1, in screen order). Null when none.</summary>
	public static GameObject Find(string spec)
	{
		string path = spec, text = null;
		int index = 1;
		int open = spec.IndexOf('[');
		int hash = spec.LastIndexOf('#');
		if (open > 0 && spec.EndsWith("]"))
		{
			path = spec.Substring(0, open);
			text = spec.Substring(open + 1, spec.Length - open - 2);
		}
		else if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out index))
		{
			path = spec.Substring(0, hash);
		}
		var found = EngineLoop.ScreenObjects().Where(g => PathOf(g) == path || PathOf(g).EndsWith("/" + path));
		if (text != null) found = found.Where(g => EngineLoop.ShownTexts(g).Any(s => s.Contains(text)));
		return found.Skip(index - 1).FirstOrDefault();
	}

	static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

	/// <summary>A tap: sends method to the object as its button would. False when there is no such object or its collider is off
	/// (a disabled button).</summary>
	public static bool Tap(string spec, string method)
	{
		var go = Find(spec);
		if (go == null || !UICamera.ColliderOn(go)) return false;
		go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Types text into the input field of the object (or of a parent): a touch selects it, then the characters
	/// arrive as NGUI's OnInput, through the field's validator and length limit.</summary>
	public static bool Type(string spec, string text)
	{
		var go = Find(spec);
		if (go == null) return false;
		Component input = NGUITools.FindOwnInParents<UISysFontInput>(go);
		if (input == null) input = NGUITools.FindOwnInParents<UIInput>(go);
		if (input == null) input = NGUITools.FindOwn<UISysFontLabel>(go) != null ? (Component)go.GetComponent<UISysFontInput>() : go.GetComponent<UIInput>();
		if (input == null) return false;
		input.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		input.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>A finger put on the object, moved by (dx, dy) and lifted: OnPress, OnDrag and OnPress as NGUI sends them
	/// (the contents of a draggable panel move it); an object without UIDragPanelContents drags the panel it lies on.</summary>
	public static bool Drag(string spec, float dx, float dy)
	{
		var go = Find(spec);
		if (go == null) return false;
		var delta = new Vector2(dx, dy);
		if (NGUITools.FindOwn<UIDragPanelContents>(go) != null)
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			return true;
		}
		var panel = NGUITools.FindOwnInParents<UIDraggablePanel>(go);
		if (panel == null) return false;
		panel.Press(true);
		panel.Drag(delta);
		panel.Press(false);
		return true;
	}

	/// <summary>The app goes to the background (true) or comes back (false).</summary>
	public static void Pause(bool paused) => EngineLoop.SendApplicationPause(paused);

	/// <summary>The device's back key, pressed and released.</summary>
	public static void Back() => EngineLoop.PressKey(KeyCode.Escape);
}
