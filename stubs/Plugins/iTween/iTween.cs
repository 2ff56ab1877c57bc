// Stand-in for the iTween animation plug-in (iTween.Hash, ValueTo, MoveTo, ScaleTo, Stop, EaseType): written from the calls
// in src/; not iTween's code. Each tween is an iTween component added to the target GameObject; it moves its value over
// the engine stand-in's frames (Time.deltaTime), sends "onupdate" each frame (ValueTo with the current float) and at the
// end "oncomplete" (with "oncompleteparams") to "oncompletetarget" (default: the target), then removes itself.
// Keys are read case-insensitively; "time" or "speed" (units a second) give the length, "delay" a wait before it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutQuart, easeOutElastic }

	enum Kind { Value, Move, Scale }

	Kind kind;
	Hashtable args;
	EaseType ease;
	bool isLocal, started, stopped;
	float delay, duration, speed, elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[(string)args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	/// <summary>Stops every tween running on the target (no oncomplete is sent).</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>())
		{
			t.stopped = true;
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var h = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = h;
		t.isLocal = h["islocal"] is bool b && b;
		t.delay = h.ContainsKey("delay") ? Convert.ToSingle(h["delay"]) : 0f;
		t.duration = h.ContainsKey("time") ? Convert.ToSingle(h["time"]) : -1f;
		t.speed = h.ContainsKey("speed") ? Convert.ToSingle(h["speed"]) : -1f;
		object e = h["easetype"];
		t.ease = e is EaseType et ? et : e is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : EaseType.linear;
	}

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Value:
				from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
				to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
				break;
			case Kind.Move:
				from = isLocal ? transform.localPosition : transform.position;
				to = Target(from, "position");
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = Target(from, "scale");
				break;
		}
		if (duration < 0f)
		{
			float dx = to.x - from.x, dy = to.y - from.y, dz = to.z - from.z;
			float dist = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
			duration = speed > 0f ? dist / speed : 1f;
		}
	}

	Vector3 Target(Vector3 current, string key)
	{
		Vector3 v = args[key] is Vector3 whole ? whole : current;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) Begin();
		float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
		float k = Ease(ease, t);
		var v = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = v; else transform.position = v;
				break;
			case Kind.Scale:
				transform.localScale = v;
				break;
		}
		Send("onupdate", kind == Kind.Value ? (object)v.x : args["onupdateparams"]);
		if (t >= 1f)
		{
			stopped = true;
			Send("oncomplete", args["oncompleteparams"]);
			Destroy(this);
		}
	}

	void Send(string key, object param)
	{
		var method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		var target = args[key + "target"] as GameObject ?? gameObject;
		if (param == null) target.SendMessage(method);
		else target.SendMessage(method, param);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutQuart: return 1f - (float)Math.Pow(1f - t, 4);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			default: return t;
		}
	}
}
