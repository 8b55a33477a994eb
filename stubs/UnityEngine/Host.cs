// The host loop of the engine stand-in. This is NOT engine API: it plays the part of the engine's
// player loop for the start program and the tests. It registers a builder per scene name, loads
// scenes, runs the object lifecycle (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy),
// messages, Invoke, coroutines, Instantiate and Destroy, and steps frames of a given length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_loading;
		static string s_pendingLevel;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

		/// <summary>Errors that scripts threw; the engine logs them and goes on, and so does this host.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;
		public static string LoadedLevel = "";
		public static int FrameCount;

		public static void RegisterScene(string name, Action builder) { s_scenes[name] = builder; }
		public static bool HasScene(string name) { return s_scenes.ContainsKey(name); }
		public static List<GameObject> SceneObjects() { return new List<GameObject>(s_objects); }
		internal static void RequestLevel(string name) { s_pendingLevel = name; }

		internal static void Register(GameObject go) { s_objects.Add(go); }

		/// <summary>Turns a built hierarchy into a prefab: a template outside the scene, with no lifecycle.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
			foreach (GameObject g in Hierarchy(go))
			{
				g.m_isPrefab = true;
				s_objects.Remove(g);
			}
			return obj;
		}

		/// <summary>Loads a scene now: destroys every object not kept, then builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			s_pendingLevel = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_keep && go.transform.m_parent == null) DestroyNow(go);
			s_destroyQueue.RemoveAll(e => !e.Key);
			LoadedLevel = name;
			Action builder;
			if (!s_scenes.TryGetValue(name, out builder)) throw new ArgumentException("no scene named " + name);
			List<GameObject> before = new List<GameObject>(s_objects);
			s_loading = true;
			try { builder(); }
			finally { s_loading = false; }
			foreach (GameObject go in s_objects.ToArray())
				if (!before.Contains(go)) Wake(go, true);
		}

		/// <summary>Awake and OnEnable where due; on activation, clips and sounds that play on it start.</summary>
		static void Wake(GameObject go, bool activated)
		{
			if (!go.active || go.m_isPrefab) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_awoken && !mb.m_destroyed)
				{
					mb.m_awoken = true;
					Call(mb, "Awake", null, false);
				}
				if (mb != null && mb.enabled && !mb.m_enableSent && mb.m_awoken && go.active)
				{
					mb.m_enableSent = true;
					Call(mb, "OnEnable", null, false);
				}
			}
			if (activated) foreach (Component c in go.m_components.ToArray()) c.OnHostActivate();
		}

		static void Sleep(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_enableSent)
				{
					mb.m_enableSent = false;
					Call(mb, "OnDisable", null, false);
				}
			}
			s_coroutines.RemoveAll(co => co.m_owner.m_gameObject == go);
		}

		static bool Live(GameObject go) { return !go.m_isPrefab && !go.m_destroyed && !s_loading && s_objects.Contains(go); }

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_active == value) return;
			go.m_active = value;
			if (!Live(go)) return;
			if (value) Wake(go, true); else Sleep(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.m_gameObject == null || !Live(b.m_gameObject) || !b.m_gameObject.active) return;
			if (b.enabled) Wake(b.m_gameObject, false);
			else if (mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Call(mb, "OnDisable", null, false);
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (Live(go) && go.active)
			{
				Wake(go, false);
				c.OnHostActivate();
			}
			return c;
		}

		internal static void Keep(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) foreach (GameObject g in Hierarchy(go.transform.root.gameObject)) g.m_keep = true;
		}

		internal static List<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			foreach (Transform child in go.transform.m_children) list.AddRange(Hierarchy(child.gameObject));
			return list;
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = Hierarchy(go);
				foreach (GameObject g in all)
				{
					if (g.active && Live(g)) Sleep(g);
					foreach (Component c in g.m_components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_awoken) Call(mb, "OnDestroy", null, false);
						c.m_destroyed = true;
					}
				}
				go.transform.SetParentKeepLocal(null);
				foreach (GameObject g in all)
				{
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
			}
			else
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_enableSent) { mb.m_enableSent = false; Call(mb, "OnDisable", null, false); }
				if (mb != null && mb.m_awoken) Call(mb, "OnDestroy", null, false);
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			}
			s_invokes.RemoveAll(e => !e.owner);
			s_coroutines.RemoveAll(co => !co.m_owner);
		}

		// ---- Instantiate: copies the hierarchy and every component's fields ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy = CloneObject(source, map, sources);
			copy.name = source.name + "(Clone)";
			foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			List<GameObject> all = Hierarchy(copy);
			s_objects.AddRange(all);
			if (!s_loading) foreach (GameObject g in all) Wake(g, true);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_active = src.m_active;
			map[src] = go;
			map[src.transform] = go.transform;
			sources.Add(src.transform);
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.m_gameObject = go;
				go.m_components.Add(cc);
				map[c] = cc;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.m_children)
				CloneObject(child.gameObject, map, sources).transform.SetParentKeepLocal(go.transform);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				// Private fields are copied too, unlike Unity, which copies only serialized fields
				// (public ones or those marked SerializeField). Fields marked NonSerialized and
				// readonly fields keep the values the copy's constructor gave them.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object value;
					if (TryCopyValue(f.GetValue(src), f.FieldType, t.Namespace == "UnityEngine", map, out value)) f.SetValue(dst, value);
				}
			}
		}

		static bool TryCopyValue(object v, Type type, bool engineField, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)v, out mapped)) result = mapped;
				return true;
			}
			if (type.IsValueType || v is string) return true;
			if (v is Delegate) return false;
			if (v is Array)
			{
				Array a = (Array)v;
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					TryCopyValue(a.GetValue(i), a.GetType().GetElementType(), engineField, map, out e);
					b.SetValue(e, i);
				}
				result = b;
				return true;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				Type et = v.GetType().GetGenericArguments()[0];
				foreach (object item in (IList)v)
				{
					object e;
					TryCopyValue(item, et, engineField, map, out e);
					list.Add(e);
				}
				result = list;
				return true;
			}
			if (v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
			{
				object copy = Activator.CreateInstance(v.GetType());
				CopyFields(v, copy, map);
				result = copy;
				return true;
			}
			return engineField;
		}

		// ---- Messages and script calls ----
		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name) != null; }

		/// <summary>Calls a script method by name with zero or one argument; errors are logged, as the engine does.</summary>
		internal static object Call(MonoBehaviour mb, string name, object arg, bool throwIfMissing)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				if (throwIfMissing) throw new MissingMethodException(mb.GetType().Name, name);
				return null;
			}
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object a = arg;
				if (ps.Length == 1 && a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
				object result = m.Invoke(mb, ps.Length == 0 ? null : new object[] { a });
				// An Awake that returns an IEnumerator is also run as a coroutine here, whereas
				// Unity runs only Start that way.
				if (result is IEnumerator && (name == "Start" || name == "Awake")) StartCoroutine(mb, (IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Console.Error.WriteLine("[script error] " + text);
		}

		internal static void Send(GameObject go, string method, object value)
		{
			if (!go.active) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed) Call(mb, method, value, false);
			}
		}

		// ---- Invoke and coroutines ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(e => e.owner == mb && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_invokes.Exists(e => e.owner == mb && e.method == method);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = mb, m_routine = routine };
			Advance(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour mb) { s_coroutines.RemoveAll(co => co.m_owner == mb); }

		static void Advance(Coroutine co)
		{
			try { co.m_done = !co.m_routine.MoveNext(); }
			catch (Exception e) { co.m_done = true; Report(e); }
		}

		static bool Waiting(Coroutine co)
		{
			object current = co.m_routine.Current;
			if (current is WWW) return !((WWW)current).isDone;
			if (current is Coroutine) return !((Coroutine)current).m_done;
			if (current is WaitForSeconds) return Time.time < ((WaitForSeconds)current).m_until;
			return false;
		}

		// ---- Frames ----
		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.m_awoken && mb.m_gameObject.active && !mb.m_gameObject.m_isPrefab;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.active)
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Step(float seconds)
		{
			FrameCount++;
			Time.Advance(seconds);
			Input.BeginFrame();
			// Trigger checks run once in every stepped frame, before Start and Update, rather than
			// on Unity's fixed physics time step.
			Physics.Simulate();
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && !mb.m_started)
				{
					mb.m_started = true;
					Call(mb, "Start", null, false);
				}
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.m_started) Call(mb, "Update", null, false);
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time || !s_invokes.Contains(e)) continue;
				if (e.repeat >= 0) e.due += Mathf.Max(e.repeat, 0.0001f); else s_invokes.Remove(e);
				if (e.owner) Call(e.owner, e.method, null, false);
			}
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				// A routine started this frame in Start or Update that yields null, or anything
				// else not waited on in Waiting, is advanced again in the same frame. Unity
				// resumes it in the next frame.
				if (co.m_done || !s_coroutines.Contains(co) || Waiting(co)) continue;
				Advance(co);
				if (co.m_done) s_coroutines.Remove(co);
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.m_started) Call(mb, "LateUpdate", null, false);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.m_started) Call(mb, "OnGUI", null, false);
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> e in s_destroyQueue.ToArray())
				if (e.Value <= Time.time)
				{
					s_destroyQueue.Remove(e);
					DestroyNow(e.Key);
				}
			if (s_pendingLevel != null) LoadScene(s_pendingLevel);
		}

		public static void Run(int frames, float seconds)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Step(seconds);
		}

		/// <summary>Sends an application message (such as OnApplicationPause) to every active script.</summary>
		public static void SendToAll(string method, object value)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb)) Call(mb, method, value, false);
		}

		/// <summary>Destroys everything, kept objects too, and clears the clock and input: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
			s_objects.Clear();
			s_destroyQueue.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_pendingLevel = null;
			Errors.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.Reset();
		}
	}
}
