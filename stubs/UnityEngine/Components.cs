// Stand-in for the Unity engine (UnityEngine.Camera, Animation, AnimationState, Collider, BoxCollider, Rigidbody,
// Collision, Physics, MeshFilter, ParticleSystem, AudioSource): written from the calls in src/; not Unity's code.
// Nothing is drawn, simulated or heard: they keep their settings; animation clips and audio clips are blank (zero length).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		[SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
		public Rect rect { get => m_Rect; set => m_Rect = value; }
		public int cullingMask { get; set; } = -1;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		/// <summary>Viewport (0..1 of the camera's rect) to screen pixels.</summary>
		public Vector3 ViewportToScreenPoint(Vector3 p) =>
			new Vector3((m_Rect.x + p.x * m_Rect.width) * Screen.width, (m_Rect.y + p.y * m_Rect.height) * Screen.height, p.z);
		public Vector3 ScreenToViewportPoint(Vector3 p) =>
			new Vector3((p.x / Screen.width - m_Rect.x) / m_Rect.width, (p.y / Screen.height - m_Rect.y) / m_Rect.height, p.z);
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>One clip of an Animation. The clips are art that is not in the repo, so each is blank: length 0.</summary>
	public sealed class AnimationState
	{
		internal AnimationState(string name) { this.name = name; }
		public string name { get; }
		public float length => 0f;
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		internal bool enabled { get; set; }
		internal int startFrame;
		internal bool playing => enabled && (time < length || Time.frameCount <= startFrame + 1);
	}

	/// <summary>A clip of animation data; the art is not in the repo, so it is blank.</summary>
	public class AnimationClip : Object
	{
		public float length => 0f;
	}

	/// <summary>Plays clips by name. A blank clip has zero length: a Play shows as playing until the next frame ends, then
	/// it is over (so a watcher of isPlaying sees it start and stop, as the clip-end event would tell it).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		public bool playAutomatically { get; set; } = true;
		/// <summary>The default clip (Play() plays it).</summary>
		public AnimationClip clip { get; set; }

		/// <summary>A prefab's Animation has its clip; the placeholder's is a blank one.</summary>
		internal void AddBlankClip()
		{
			if (clip != null) return;
			clip = new AnimationClip { name = "Default" };
			m_States.Add(new AnimationState(clip.name));
		}

		public AnimationState this[string name] => m_States.FirstOrDefault(s => s.name == name);
		public IEnumerator GetEnumerator() => m_States.ToList().GetEnumerator();
		public bool isPlaying => m_States.Any(s => s.playing);
		public bool IsPlaying(string name) => this[name]?.playing ?? false;

		public bool Play() => clip != null ? Play(clip.name) : m_States.Count > 0 && Play(m_States[0].name);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[animation];
			if (s == null)
			{
				if (!gameObject.m_Placeholder) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
				m_States.Add(s = new AnimationState(animation));   // the placeholder's prefab had it: a blank clip
			}
			foreach (var o in m_States) if (o != s) o.enabled = false;
			s.time = 0;
			s.enabled = true;
			s.startFrame = Time.frameCount;
			return true;
		}
		public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one, m_Center;
		public Vector3 size { get => m_Size; set => m_Size = value; }
		public Vector3 center { get => m_Center; set => m_Center = value; }
	}

	public sealed class Collision { }

	/// <summary>No physics runs, so a body never falls asleep and waking it changes nothing.</summary>
	public class Rigidbody : Component
	{
		public void WakeUp() { }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		/// <summary>The filter's own mesh (made on first use, as Unity does).</summary>
		public Mesh mesh { get => m_Mesh ?? (m_Mesh = new Mesh { name = name }); set => m_Mesh = value; }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] Color m_StartColor = Color.white;
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
	}

	/// <summary>No sound: clips are blank (length 0), so a Play ends at once.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		bool m_Playing;
		/// <summary>A looping clip plays until stopped; a blank clip that does not loop is over as soon as it starts.</summary>
		public bool isPlaying => m_Playing && (loop || clip != null && clip.length > 0f);
		public void Play() => m_Playing = clip != null;
		public void Stop() => m_Playing = false;
		/// <summary>Plays a clip over the current one; blank clips end at once.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
