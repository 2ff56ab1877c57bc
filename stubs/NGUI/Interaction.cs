// Stand-in for NGUI 2.x (input: UICamera, UIButtonColor, UIButton, UIButtonMessage, UIButtonSound, UIImageButton, UICheckbox,
// UISlider, UIInput): written from the calls in src/; not NGUI's code. There is no touch screen: a tap is the OnClick message
// (OnPress(true), OnPress(false), OnClick) sent to the tapped object; an object whose collider is disabled takes no tap.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The camera that sends the UI's touch messages.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>A mouse or touch pointer.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public bool dragStarted;
		public GameObject current;
	}

	static readonly List<UICamera> sList = new List<UICamera>();

	/// <summary>The touch being handled (no touch screen here: a tap that did not drag unless set so).</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>The Camera on the same object.</summary>
	public Camera cachedCamera { get { return NGUITools.FindOwn<Camera>(gameObject); } }

	/// <summary>Camera of the first active UI camera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (var c in Live()) return c.cachedCamera;
			return null;
		}
	}

	/// <summary>The UI camera that draws the given layer.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (var c in Live())
		{
			var cam = c.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return c;
		}
		return null;
	}

	static IEnumerable<UICamera> Live()
	{
		sList.RemoveAll(c => c == null);
		foreach (var c in sList)
			if (c.enabled && c.gameObject.activeInHierarchy) yield return c;
	}

	void Awake() { if (!sList.Contains(this)) sList.Add(this); }
	void OnDestroy() { sList.Remove(this); }

	/// <summary>Whether the object takes touches: it is active and its collider (if any) is enabled.</summary>
	public static bool IsTouchable(Component c)
	{
		return c != null && c.gameObject.activeInHierarchy && ColliderOn(c.gameObject);
	}

	/// <summary>Whether the object's collider (if it has one) is enabled.</summary>
	public static bool ColliderOn(GameObject go)
	{
		var col = NGUITools.FindOwn<Collider>(go);
		return col == null || col.enabled;
	}

	/// <summary>The collider that makes the object touchable (a BoxCollider is added when it has none).</summary>
	public static Collider TouchCollider(GameObject go)
	{
		var col = NGUITools.FindOwn<Collider>(go);
		return col != null ? col : go.AddComponent<BoxCollider>();
	}
}

/// <summary>Tints the target widget while pressed.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	Color mDefault;
	bool mHasDefault;

	protected UIWidget TargetWidget
	{
		get { return NGUITools.FindOwn<UIWidget>(tweenTarget != null ? tweenTarget : gameObject); }
	}

	/// <summary>The target's own colour (taken the first time it is needed).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mHasDefault) { var w = TargetWidget; mDefault = w != null ? w.color : Color.white; mHasDefault = true; }
			return mDefault;
		}
	}

	protected void SetTargetColor(Color c)
	{
		if (!mHasDefault) mDefault = defaultColor;
		var w = TargetWidget;
		if (w != null) w.color = c;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled || !UICamera.IsTouchable(this)) return;
		SetTargetColor(isPressed ? pressed : defaultColor);
	}
}

/// <summary>A button that can be disabled (its collider off, its target in disabledColor).</summary>
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;

	/// <summary>Whether it takes taps: its collider is on (a collider is added when there is none).</summary>
	public bool isEnabled
	{
		get { return UICamera.ColliderOn(gameObject); }
		set
		{
			UICamera.TouchCollider(gameObject).enabled = value;
			SetTargetColor(value ? defaultColor : disabledColor);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		base.OnPress(isPressed);
	}
}

/// <summary>Sends functionName to target (or its own object) when tapped.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }
	void OnHover(bool isOver)
	{
		if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) Send();
	}
	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName) || !UICamera.IsTouchable(this)) return;
		var go = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Plays a clip when tapped.</summary>
public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick()
	{
		if (enabled && UICamera.IsTouchable(this)) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}

/// <summary>A button drawn by a sprite that shows normalSprite, or pressedSprite while pressed.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	/// <summary>Whether it takes taps: its collider is on (a collider is added when there is none).</summary>
	public bool isEnabled
	{
		get { return UICamera.ColliderOn(gameObject); }
		set { UICamera.TouchCollider(gameObject).enabled = value; }
	}

	void OnEnable()
	{
		if (target != null && !string.IsNullOrEmpty(normalSprite)) target.spriteName = normalSprite;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled || target == null || !UICamera.IsTouchable(this)) return;
		var name = isPressed ? pressedSprite : normalSprite;
		if (!string.IsNullOrEmpty(name)) target.spriteName = name;
	}
}

/// <summary>A check box: a tap toggles it; a change is told to onStateChange and to eventReceiver's functionName.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			ShowCheck(value);
			if (onStateChange != null) onStateChange(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start() { ShowCheck(mChecked); }

	void OnClick()
	{
		if (enabled && UICamera.IsTouchable(this)) isChecked = !isChecked;
	}

	void ShowCheck(bool state)
	{
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
	}
}

/// <summary>A bar whose foreground is scaled along x by sliderValue (0..1).</summary>
public class UISlider : MonoBehaviour
{
	[PlaceholderAsset(InPrefab = true)] public Transform foreground;
	[SerializeField] float rawValue = 1f;
	Vector3 mFullSize;
	bool mHasFullSize;

	public float sliderValue
	{
		get { return rawValue; }
		set { rawValue = Mathf.Clamp(value, 0f, 1f); UpdateForeground(); }
	}

	void Start() { UpdateForeground(); }

	void UpdateForeground()
	{
		if (foreground == null) return;
		if (!mHasFullSize) { mFullSize = foreground.localScale; mHasFullSize = true; }
		foreground.localScale = new Vector3(mFullSize.x * rawValue, mFullSize.y, mFullSize.z);
	}
}

/// <summary>A text input; typed characters arrive as the OnInput message ('\b' deletes).</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;
	string mText = "";

	public string text
	{
		get { return label != null ? label.text : mText; }
		set { mText = value ?? ""; if (label != null) label.text = mText; }
	}

	void OnInput(string input)
	{
		if (!enabled || string.IsNullOrEmpty(input)) return;
		var s = text;
		foreach (char c in input)
		{
			if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); }
			else if (maxChars <= 0 || s.Length < maxChars) s += c;
		}
		text = s;
	}
}
