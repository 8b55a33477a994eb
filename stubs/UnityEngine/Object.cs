// Plain stand-in for the game engine's (Unity's) object model: Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. The engine's runtime behaviour (lifecycle, messages,
// scenes, frames) lives in Host.cs, the stand-in's host loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		static int s_nextId = 1;
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] readonly int m_id = s_nextId++;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return m_id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Host.Keep(obj); }
		public static Object Instantiate(Object original) { return Host.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Instantiate(original, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindSceneObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.active)
					foreach (Component c in go.m_components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}
		public static Object[] FindObjectsOfType(Type type) { return FindSceneObjectsOfType(type); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_active = true;
		[NonSerialized] internal bool m_isPrefab;
		[NonSerialized] internal bool m_keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_gameObject = this;
			m_components.Add(t);
			if (register) Host.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components) AddComponent(type);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>The object's own active flag; children keep their own.</summary>
		public bool active
		{
			get { return m_active && !m_destroyed; }
			set { Host.SetActive(this, value); }
		}
		public bool activeSelf { get { return active; } }
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}
		public bool CompareTag(string t) { return tag == t; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components) if (c.GetType().Name == type && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T && !c.m_destroyed) list.Add(c as T);
			return list.ToArray();
		}
		public Component GetComponentInChildren(Type type)
		{
			if (!active) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in transform.m_children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !active) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.m_children) child.gameObject.CollectInChildren(list, includeInactive);
		}
		public Component AddComponent(Type type) { return Host.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// options is ignored in this stub: with RequireReceiver, Unity logs an error when no
		/// component on the object has the method, while here a missing receiver passes without
		/// notice.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Host.Send(this, methodName, value);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			// As in SendMessage, options never reaches Host.Send; it is only handed down to the
			// children's calls, so a missing receiver is never reported at any level.
			Host.Send(this, methodName, value);
			foreach (Transform child in transform.m_children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// options is ignored here too, so no error is raised when no object up the parent chain
		/// has the method, unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent) Host.Send(t.gameObject, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			// Only an exact name match counts in this stub; Unity reads a name containing '/' as a
			// hierarchy path, so "Parent/Child" finds nothing here.
			foreach (GameObject go in Host.SceneObjects()) if (go.active && go.name == name) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Host.SceneObjects()) if (go.active && go.tag == tag) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// An undefined tag gives an empty array in this stub, whereas Unity throws.
			foreach (GameObject go in Host.SceneObjects()) if (go.active && go.tag == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string t) { return m_gameObject.tag == t; }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { m_gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_gameObject.SendMessageUpwards(methodName, value); }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public AudioSource audio { get { return m_gameObject.audio; } }

		/// <summary>Called by the host when the object becomes active (clips that play on activation).</summary>
		internal virtual void OnHostActivate() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Host.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal bool m_enableSent;

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value, true));
		}
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
	}

	public sealed class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				// Only world position and rotation are carried across the reparenting; localScale
				// is left as it was, whereas Unity's parent setter also adjusts the local scale to
				// keep the world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentKeepLocal(value);
				position = p;
				rotation = r;
			}
		}
		internal void SetParentKeepLocal(Transform value)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			foreach (string part in parts)
			{
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true;
			return false;
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, v);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 v = localRotation.Inverse() * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : m_parent.rotation.Inverse() * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude < 1e-8f) return;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}
}
