// Plain stand-in for the game engine's (Unity's) built-in components: rendering, materials,
// cameras, particles, animation, sound and box colliders with their trigger and ray physics.
// Nothing is drawn or heard; each keeps the state the scripts set and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		[NonSerialized] byte[] m_data = new byte[0];
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			m_data = data;
			return true;
		}
		/// <summary>Nothing is drawn here: the picture's bytes are the ones it was loaded from.</summary>
		public byte[] EncodeToPNG() { return m_data; }
	}

	public class Shader : Object
	{
		public Shader(string name) { this.name = name; }
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, where Shader.Find returns null for a
		/// shader it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
			m_floats = new Dictionary<string, float>(source.m_floats);
		}
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string property, Vector2 offset) { m_offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property)
		{
			Vector2 v;
			return m_offsets.TryGetValue(property, out v) ? v : Vector2.zero;
		}
		public void SetVector(string property, Vector4 v) { m_vectors[property] = v; }
		public Vector4 GetVector(string property)
		{
			Vector4 v;
			return m_vectors.TryGetValue(property, out v) ? v : new Vector4();
		}
		public void SetFloat(string property, float f) { m_floats[property] = f; }
		public float GetFloat(string property)
		{
			float f;
			return m_floats.TryGetValue(property, out f) ? f : 0f;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] Material[] m_instanced;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; m_instanced = null; }
		}
		/// <summary>The first read makes this renderer's own copies of its shared materials.</summary>
		public Material[] materials
		{
			get
			{
				if (m_instanced == null)
				{
					m_instanced = new Material[sharedMaterials.Length];
					for (int i = 0; i < sharedMaterials.Length; i++)
						m_instanced[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
					sharedMaterials = (Material[])m_instanced.Clone();
				}
				return m_instanced;
			}
			set { sharedMaterials = value; m_instanced = value; }
		}
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public bool playOnAwake = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		internal override void OnHostActivate() { if (playOnAwake) isPlaying = true; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;
		public float depth;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects())
					if (go.active && go.tag == "MainCamera" && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>A ray from the camera through a screen point (origin bottom-left), by its field of view.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			// The ray starts at the camera's position, whereas Unity's starts on the near clip
			// plane.
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake;
		[NonSerialized] float m_started = -1f;
		[NonSerialized] float m_pausedAt = -1f;

		/// <summary>Plays for the clip's length (forever when looping) or until Stop or Pause.</summary>
		public bool isPlaying
		{
			get
			{
				if (m_started < 0 || m_pausedAt >= 0) return false;
				return loop || clip == null || Time.realtimeSinceStartup - m_started < clip.length;
			}
		}
		public void Play()
		{
			if (m_pausedAt >= 0 && m_started >= 0) m_started += Time.realtimeSinceStartup - m_pausedAt;
			else m_started = Time.realtimeSinceStartup;
			m_pausedAt = -1f;
		}
		public void Stop() { m_started = -1f; m_pausedAt = -1f; }
		public void Pause() { if (isPlaying) m_pausedAt = Time.realtimeSinceStartup; }
		/// <summary>
		/// The call only records the clip: nothing plays, isPlaying does not change and the volume
		/// scale is ignored, unlike Unity, which plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { LastOneShot = oneShot; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { LastOneShot = oneShot; }
		[NonSerialized] public AudioClip LastOneShot;
		internal override void OnHostActivate() { if (playOnAwake && enabled) Play(); }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class Animation : Behaviour
	{
		/// <summary>Clip names and lengths in seconds, as the model's import would hold them.</summary>
		public List<string> clipNames = new List<string>();
		public List<float> clipLengths = new List<float>();
		public string clip = "";
		public WrapMode wrapMode = WrapMode.Once;
		public bool playAutomatically = true;
		[NonSerialized] string m_playing;
		[NonSerialized] float m_started;

		public void AddClip(string name, float length)
		{
			clipNames.Add(name);
			clipLengths.Add(length);
			if (clip == "") clip = name;
		}
		public float GetLength(string name)
		{
			int i = clipNames.IndexOf(name);
			return i < 0 ? 0f : clipLengths[i];
		}
		public string playing { get { return isPlaying ? m_playing : null; } }
		public bool isPlaying
		{
			get
			{
				if (m_playing == null) return false;
				return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever
					|| Time.time - m_started < GetLength(m_playing);
			}
		}
		public bool IsPlaying(string name) { return isPlaying && m_playing == name; }
		public bool Play() { return Play(clip); }
		public bool Play(string name)
		{
			if (!clipNames.Contains(name)) return false;
			m_playing = name;
			m_started = Time.time;
			return true;
		}
		/// <summary>
		/// The clip starts at once with no blend, where Unity fades from the old clip to the new
		/// one over a time, 0.3 s by default.
		/// </summary>
		public void CrossFade(string name) { if (m_playing != name || !isPlaying) Play(name); }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }
		internal override void OnHostActivate() { if (playAutomatically && enabled && clip != "") Play(); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A collider is a trigger by default here, whereas a newly added collider in Unity is not
		/// a trigger.
		/// </summary>
		public bool isTrigger = true;

		/// <summary>World box of the collider: rotation ignored, scaled by the object's world scale.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(s, size);
				return new Bounds(transform.position + Vector3.Scale(s, center),
					new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }
		public bool Intersects(Bounds b)
		{
			Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		static HashSet<long> s_touching = new HashSet<long>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.active)
					foreach (Component c in go.m_components)
						if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		static bool Receives(Collider c)
		{
			foreach (Component m in c.gameObject.m_components)
				if (m is MonoBehaviour && Host.HasMethod((MonoBehaviour)m, "OnTriggerEnter")) return true;
			return false;
		}

		/// <summary>Sends OnTriggerEnter to both sides of each pair of boxes that start to overlap.</summary>
		internal static void Simulate()
		{
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			foreach (Collider a in all)
			{
				if (!Receives(a)) continue;
				Bounds ba = a.bounds;
				foreach (Collider b in all)
				{
					if (a == b || a.transform.root == b.transform.root || !ba.Intersects(b.bounds)) continue;
					int i = a.GetInstanceID(), j = b.GetInstanceID();
					long key = i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
					if (!now.Add(key)) continue;
					if (!s_touching.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			s_touching = now;
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				if (pair.Key && pair.Value && pair.Key.gameObject.active && pair.Value.gameObject.active)
					Host.Send(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
				if (pair.Key && pair.Value && pair.Key.gameObject.active && pair.Value.gameObject.active)
					Host.Send(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
			}
		}

		internal static void Reset() { s_touching.Clear(); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			// This overload hits every layer, where Unity's default mask leaves out the Ignore
			// Raycast layer.
			return Raycast(origin, direction, out hit, distance, -1);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hit, distance, -1);
		}
		/// <summary>The nearest box hit along the ray within the length, on the layers of the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (RayBox(origin, d, c.bounds, out t) && t <= best)
				{
					best = t;
					hit.collider = c;
					hit.distance = t;
					hit.point = origin + d * t;
				}
			}
			return hit.collider != null;
		}

		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			// Because tmin starts at 0, a ray whose origin lies inside a box hits it at distance
			// 0. Unity does not report colliders that a ray starts inside.
			float tmin = 0f, tmax = float.MaxValue;
			Vector3 min = b.min, max = b.max;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return tmin <= tmax;
		}
	}
}
