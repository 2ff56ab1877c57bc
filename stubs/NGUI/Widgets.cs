// Stand-in for NGUI 2.x (widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UITiledSprite, UITexture, UIAtlas, UIFont,
// UIPanel, UIRoot, UILocalize, UISpriteAnimation) and the game's IUILabel interface: written from the calls in src/; not NGUI's code.
// Widgets keep their values; a label prints its text and a sprite its sprite name on the renderer stand-in's screen print.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>A label whose text can be set (UILabel and UISysFontLabel implement it).</summary>
public interface IUILabel
{
	string Text { get; set; }
}

/// <summary>Base of every drawn element: a unit quad scaled by the transform, with a colour and a pivot.</summary>
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { var c = mColor; c.a = value; mColor = c; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The widget's size or place changed: the draggable panel above it takes its bounds again.
	/// (The screen print reads the values live, so there is nothing else to redraw.)</summary>
	public void MarkAsChanged()
	{
		if (gameObject == null) return;
		var drag = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}

	/// <summary>Size of the quad before the transform's scale (a label: its printed size in font units).</summary>
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

	/// <summary>Offset of the quad's lower-left corner from the transform's origin, in quad units, by pivot.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			float x = (p % 3 == 0) ? 0f : (p % 3 == 1) ? -0.5f : -1f;
			float y = (p / 3 == 0) ? -1f : (p / 3 == 1) ? -0.5f : 0f;
			return new Vector2(x, y);
		}
	}

	/// <summary>Snaps the position to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		var p = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
		MarkAsChanged();
	}

	/// <summary>Whether the widget is drawn: enabled, active, not fully transparent, not under a disabled panel.</summary>
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy || mColor.a <= 0f) return false;
			return !UIPanel.IsUnderDisabledPanel(transform);
		}
	}

	/// <summary>The text for the screen print, or null when nothing is drawn.</summary>
	protected string Printed(string value)
	{
		return isVisible ? value : null;
	}
}

/// <summary>A text label.</summary>
public class UILabel : UIWidget, IUILabel, IScreenText
{
	[SerializeField] string mText = "";
	[SerializeField, PlaceholderAsset] UIFont mFont;
	[SerializeField] bool mEncoding = true;
	[SerializeField] UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;

	public string text { get { return mText; } set { mText = value ?? ""; MarkAsChanged(); } }
	public string Text { get { return text; } set { text = value; } }
	public UIFont font { get { return mFont; } set { mFont = value; MarkAsChanged(); } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; MarkAsChanged(); } }
	public UIFont.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; MarkAsChanged(); } }

	/// <summary>Printed size of the text in font units (width of the longest line, number of lines).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			var size = mFont != null ? mFont.CalculatePrintedSize(mText, mEncoding, mSymbols)
				: UIFont.MeasureText(mText, mEncoding);
			return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
		}
	}

	public string ScreenText { get { return Printed(mEncoding ? NGUITools.StripSymbols(mText) : mText); } }
}

/// <summary>A sprite of an atlas, drawn by name.</summary>
public class UISprite : UIWidget, IScreenText
{
	[SerializeField, PlaceholderAsset] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	/// <summary>Takes the sprite from the (replaced) atlas again; true when it has one to take it from.</summary>
	public bool UpdateUVs(bool force)
	{
		var a = mAtlas;
		while (a != null && a.replacement != null) a = a.replacement;
		if (a == null) return false;
		if (force) MarkAsChanged();
		return true;
	}

	public string ScreenText { get { return Printed(mSpriteName); } }
}

/// <summary>A sprite drawn with 9-slicing.</summary>
public class UISlicedSprite : UISprite { }

/// <summary>A sprite drawn tiled.</summary>
public class UITiledSprite : UISprite { }

/// <summary>A widget drawing a whole texture.</summary>
public class UITexture : UIWidget
{
	[SerializeField, PlaceholderAsset] Material mMaterial;
	[SerializeField] Texture mTexture;

	public Material material { get { return mMaterial; } set { mMaterial = value; } }

	/// <summary>The drawn texture: the own one, else the material's.</summary>
	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		set { mTexture = value; if (mMaterial != null) mMaterial.mainTexture = value; }
	}
}

/// <summary>A sprite atlas; a replacement atlas stands in for it when set.</summary>
public class UIAtlas : MonoBehaviour
{
	UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value == this) ? null : value; }
	}
}

/// <summary>A bitmap font; a replacement font stands in for it when set.</summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	UIFont mReplacement;

	public UIFont replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value == this) ? null : value; }
	}

	/// <summary>Printed size of a text in font units: the replacement's when set.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (mReplacement != null) return mReplacement.CalculatePrintedSize(text, encoding, symbolStyle);
		return MeasureText(text, encoding);
	}

	/// <summary>Half a unit per single-byte character, a unit per other character; one unit per line.</summary>
	public static Vector2 MeasureText(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		if (encoding) text = NGUITools.StripSymbols(text);
		float width = 0f, line = 0f;
		int lines = 1;
		foreach (char c in text)
		{
			if (c == '\n') { lines++; line = 0f; continue; }
			line += c < 0x100 ? 0.5f : 1f;
			if (line > width) width = line;
		}
		return new Vector2(width, lines);
	}
}

/// <summary>Draws the widgets below it, clipped to clipRange (x, y centre; z, w size).</summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	static readonly System.Collections.Generic.List<UIPanel> sAll = new System.Collections.Generic.List<UIPanel>();

	// every panel is listed (made, copied or woken), so that a disabled one can be found above a widget
	public UIPanel() { Register(); }
	void Awake() { Register(); }
	void OnDisable() { Register(); }
	void Register() { if (!sAll.Contains(this)) sAll.Add(this); }

	/// <summary>Whether a disabled panel is on t or one of its parents.</summary>
	public static bool IsUnderDisabledPanel(Transform t)
	{
		sAll.RemoveAll(p => p == null);
		foreach (var p in sAll)
		{
			if (p.enabled || p.gameObject == null) continue;
			for (var a = t; a != null; a = a.parent)
				if (a == p.transform) return true;
		}
		return false;
	}
}

/// <summary>Root of a UI: how its height is taken.</summary>
public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;

	/// <summary>Scales the root so that the chosen height fills the screen's two units.</summary>
	void Update()
	{
		if (automatic || manualHeight <= 0) return;
		float s = 2f / manualHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

/// <summary>Sets the label (or sprite) on the same object from the game's Localization by key.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	static Func<string, string> sLookup;
	static bool sSearched;

	void Start() { Localize(); }

	public void Localize()
	{
		var label = NGUITools.FindOwn<UILabel>(gameObject);
		var sprite = NGUITools.FindOwn<UISprite>(gameObject);
		if (string.IsNullOrEmpty(key))
		{
			if (label != null) key = label.text;
			else if (sprite != null) key = sprite.spriteName;
		}
		if (string.IsNullOrEmpty(key)) return;
		string value = Lookup(key);
		if (value == null) return;
		if (label != null) label.text = value;
		else if (sprite != null) sprite.spriteName = value;
	}

	/// <summary>The game's Localization (a class named Localization with a static instance and a string indexer).</summary>
	static string Lookup(string k)
	{
		if (sLookup == null && !sSearched)
		{
			sSearched = true;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types)
				{
					if (t == null || t.Name != "Localization") continue;
					var inst = (MemberInfo)t.GetProperty("instance", BindingFlags.Public | BindingFlags.Static)
						?? t.GetField("instance", BindingFlags.Public | BindingFlags.Static);
					var indexer = t.GetProperty("Item", new[] { typeof(string) });
					if (inst == null || indexer == null) continue;
					sLookup = s =>
					{
						object o = inst is PropertyInfo p ? p.GetValue(null) : ((FieldInfo)inst).GetValue(null);
						return o == null ? null : indexer.GetValue(o, new object[] { s }) as string;
					};
					break;
				}
				if (sLookup != null) break;
			}
		}
		return sLookup != null ? sLookup(k) : null;
	}
}

/// <summary>Plays a sprite animation; Reset returns it to the first frame (the sprite it started with).</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	string mFirst;
	float mTime;

	void Start()
	{
		var sprite = NGUITools.FindOwn<UISprite>(gameObject);
		if (sprite != null && mFirst == null) mFirst = sprite.spriteName;
	}

	void Update() { mTime += Time.deltaTime; }

	/// <summary>Frame shown now (0 after Reset).</summary>
	public int frameIndex { get { return Mathf.FloorToInt(mTime * framesPerSecond); } }

	public void Reset()
	{
		mTime = 0f;
		var sprite = NGUITools.FindOwn<UISprite>(gameObject);
		if (sprite != null && mFirst != null) sprite.spriteName = mFirst;
	}
}
