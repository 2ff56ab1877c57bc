// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, Transform and the component
// attributes): written from the calls in src/; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null and converts to false.</summary>
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value ?? ""; }
		}

		static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && m_Destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		/// <summary>Destroys the object at the end of the current frame (a GameObject with its children and components).</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Scene.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Scene.DestroyNow(obj); }
		/// <summary>Copies a GameObject (or the GameObject of a Component) with its children, components and their serialized field values.</summary>
		public static Object Instantiate(Object original) => Cloner.Clone(original);
		public static Object FindObjectOfType(Type type) => Scene.FindObjects(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => Scene.FindObjects(type).ToArray();
		/// <summary>Keeps the object (its root GameObject) when Application.LoadLevel clears the scene.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true, m_InScene, m_Placeholder, m_KeepOnLoad;
		/// <summary>The root of a placeholder prefab (or of a copy of one), not one of its blank children.</summary>
		internal bool m_PrefabRoot;
		internal int m_FillDepth;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			if (inScene) Scene.Register(this);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
		public int layer { get; set; }
		public bool activeSelf => m_Active;
		/// <summary>Active itself and in all its parents (ignores whether it is in the scene).</summary>
		internal bool ActiveChain => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveChain);
		public bool activeInHierarchy => m_InScene && !m_Destroyed && ActiveChain;

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) Lifecycle.HierarchyActivation(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className)
		{
			var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x))
				?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
					.FirstOrDefault(x => x.Name == className && typeof(Component).IsAssignableFrom(x));
			if (t == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && FindComponent(req) == null && !req.IsAbstract) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_Placeholder) Placeholders.Fill(c);
			if (activeInHierarchy) Lifecycle.Activate(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		/// <summary>The first component of that type; on a placeholder (a prefab that is not in the repo) one is added when there is none.</summary>
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
			if (c == null && m_Placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !Resources.s_AddedByCode.Contains(type)) c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T GetComponentInChildren<T>()
		{
			var found = Walk(false).SelectMany(g => g.m_Components).FirstOrDefault(c => !c.m_Destroyed && c is T);
			// a placeholder holds the drawn parts (the stand-in libraries' components) anywhere, the game's scripts only on a
			// prefab's root: a blank child (an anchor, a field's object) holds none until the game puts one there
			if (found == null && m_Placeholder && (m_PrefabRoot || Placeholders.IsStandIn(typeof(T)))) return GetComponent<T>();
			return (T)(object)found;
		}
		public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) =>
			Walk(includeInactive).SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed).OfType<T>().ToArray();

		/// <summary>This object and its descendants, depth first; inactive ones (and what is under them) only when asked.</summary>
		internal IEnumerable<GameObject> Walk(bool includeInactive)
		{
			if (m_Destroyed || !includeInactive && !ActiveChain) yield break;
			yield return this;
			foreach (var ch in m_Transform.m_Children.ToArray())
				foreach (var g in ch.m_GameObject.Walk(includeInactive)) yield return g;
		}

		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();

		/// <summary>Calls the method of that name on every MonoBehaviour of this object (by reflection).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
				if (!mb.m_Destroyed) received |= Lifecycle.SendTo(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var g in Walk(true).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>An active GameObject by name, or by a path "a/b/c" from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (var r in Scene.Roots())
					if (r.name == parts[0] && r.activeInHierarchy)
					{
						var t = parts.Length == 1 ? r.transform : r.transform.FindPath(parts[1], false);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Scene.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => Scene.All().FirstOrDefault(g => g.m_Tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public Animation animation => m_GameObject.animation;
		public Camera camera => m_GameObject.camera;
		public Collider collider => m_GameObject.collider;
		public Rigidbody rigidbody => m_GameObject.GetComponent<Rigidbody>();

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.BroadcastMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		/// <summary>Enabling/disabling a MonoBehaviour on an active object calls its OnEnable/OnDisable (and Start before its first Update).</summary>
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && m_GameObject != null && m_GameObject.activeInHierarchy && mb.m_Awoken)
				{
					if (value) Lifecycle.Activate(mb); else Lifecycle.Deactivate(mb, false);
				}
			}
		}
	}

	/// <summary>Position, rotation and scale of a GameObject, and its place in the hierarchy.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public bool hasChanged { get; set; } = true;
		public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		internal Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		/// <summary>Setting the parent keeps the world position, rotation and scale (as Unity does).</summary>
		public Transform parent
		{
			get => m_Parent;
			set => SetParent(value, true);
		}
		internal void SetParent(Transform value, bool worldPositionStays)
		{
			if (value == m_Parent) return;
			for (var p = value; p != null; p = p.m_Parent) if (p == this) { Debug.LogError("Transform.parent: would make a loop"); return; }
			var go = m_GameObject;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = value;
			value?.m_Children.Add(this);
			Scene.MoveInto(go, value == null ? go.m_InScene : value.m_GameObject.m_InScene);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
			}
			if (was != go.activeInHierarchy) Lifecycle.HierarchyActivation(go, !was);
		}

		public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

		/// <summary>A child by name or path "a/b". Under a placeholder a missing child is made as a blank placeholder child.</summary>
		public Transform Find(string name) => FindPath(name, m_GameObject.m_Placeholder);
		public Transform FindChild(string name) => Find(name);
		internal Transform FindPath(string path, bool makeMissing)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0 || part == ".") continue;
				var next = part == ".." ? t.m_Parent : t.m_Children.FirstOrDefault(c => !c.m_Destroyed && c.name == part);
				if (next == null && makeMissing && part != "..") next = Placeholders.NewChild(t.m_GameObject, part).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>Stand-in only (not Unity's): a stand-in library's serialized field that a prefab always sets, to a shared asset
	/// or (InPrefab) to a part of the prefab itself; on a placeholder it gets a blank one (see Placeholders.Fill).</summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class PlaceholderAssetAttribute : Attribute { public bool InPrefab { get; set; } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; }
	}
}
