// Engine stand-in: the player loop. It keeps the scene's objects, calls the life cycle in Unity's order,
// runs coroutines and Invoke, delivers SendMessage, copies objects for Instantiate, loads scenes through
// the builders that the start registers, and reads the typed commands that stand for the touch screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Invocation { public MonoBehaviour owner; public string name; public float time; }
		sealed class PendingDestroy { public Object obj; public float time; }
		sealed class RefComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static readonly List<string[]> s_nativeMessages = new List<string[]>();
		static readonly Dictionary<int, Action> s_builders = new Dictionary<int, Action>();
		static readonly Dictionary<string, int> s_sceneIndex = new Dictionary<string, int>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static List<Component> s_built;
		static int s_suspend;
		static int s_pendingLevel = -1;
		static AsyncOperation s_pendingLoad;
		internal static bool s_buildingAsset;
		internal static bool s_quit, s_quitDone;
		internal static string s_loadedLevelName = "";

		public static bool Quitting { get { return s_quit; } }

		public static void RegisterScene(int index, string name, Action build)
		{
			s_builders[index] = build;
			s_sceneIndex[name] = index;
		}

		internal static int SceneIndex(string name)
		{
			int index;
			return s_sceneIndex.TryGetValue(name, out index) ? index : -1;
		}

		// ---------------- objects ----------------

		internal static void Register(GameObject go) { if (!go.m_isAsset) s_objects.Add(go); }

		internal static void MarkAsset(GameObject go)
		{
			if (go.m_isAsset) return;
			go.m_isAsset = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components) if (c is MonoBehaviour) s_behaviours.Remove((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children) MarkAsset(child.gameObject);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return s_objects.ToArray(); }

		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
			}
			return list;
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (path.StartsWith("/") && go.transform.parent != null) continue;
				GameObject found = FindActive(go.transform, parts, 1);
				if (found != null) return found;
			}
			return null;
		}

		// The first active object down the path; among children of one name, the active one.
		static GameObject FindActive(Transform t, string[] parts, int index)
		{
			if (index == parts.Length) return t.gameObject;
			foreach (Transform child in t.m_children)
			{
				if (child.m_destroyed || child.name != parts[index] || !child.gameObject.m_activeSelf) continue;
				GameObject found = FindActive(child, parts, index + 1);
				if (found != null) return found;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_isAsset) s_behaviours.Add(mb);
			if (s_built != null) s_built.Add(c);
			else if (mb != null && s_suspend == 0) Activate(mb);
			return c;
		}

		// ---------------- life cycle ----------------

		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && !mb.gameObject.m_isAsset && mb.gameObject.activeInHierarchy; }

		static void Activate(MonoBehaviour mb)
		{
			// Nothing wakes during a scene build or a clone; LoadLevel and Clone call this again
			// once they finish.
			if (s_built != null || s_suspend > 0 || !Live(mb)) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			// Live is checked again because Awake may have destroyed the behaviour or deactivated
			// its object.
			if (mb.m_enabled && !mb.m_enabledRunning && Live(mb))
			{
				mb.m_enabledRunning = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.m_enabledRunning) return;
			mb.m_enabledRunning = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			if (mb.m_enabled) Activate(mb);
			else Deactivate(mb);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_isAsset) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectActiveChange(go, list);
			foreach (MonoBehaviour mb in list)
			{
				if (nowActive) Activate(mb);
				else { Deactivate(mb); StopCoroutines(mb, null); }
			}
		}

		static void CollectActiveChange(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children) if (child.gameObject.m_activeSelf) CollectActiveChange(child.gameObject, list);
		}

		// ---------------- destruction ----------------

		internal static void ScheduleDestroy(Object obj, float t) { s_destroys.Add(new PendingDestroy { obj = obj, time = Time.time + t }); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// The child and component lists are copied first because each DestroyNow removes
				// the destroyed part from the list it came from.
				foreach (Transform child in new List<Transform>(go.transform.m_children)) DestroyNow(child.gameObject);
				foreach (Component c in new List<Component>(go.m_components)) if (!(c is Transform)) DestroyNow(c);
				go.m_destroyed = true;
				go.transform.m_destroyed = true;
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp == null) { obj.m_destroyed = true; return; }
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb);
				if (mb.m_awoken) Call(mb, "OnDestroy");
				s_behaviours.Remove(mb);
			}
			comp.m_destroyed = true;
			comp.gameObject.m_components.Remove(comp);
		}

		// ---------------- Instantiate ----------------

		internal static Object Clone(Object original)
		{
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool asset = s_buildingAsset;
			s_buildingAsset = false;
			// While s_suspend is raised no Awake or OnEnable runs, so no script sees a half-copied
			// tree; afterwards an active copy wakes at once, or during a scene build joins the
			// scene's new components.
			s_suspend++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map, pairs);
				copy.name = src.name + "(Clone)";
				// The copy has no parent, so its local position and rotation take the original's
				// world values.
				copy.transform.localPosition = src.transform.position;
				copy.transform.localRotation = src.transform.rotation;
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
			}
			finally { s_suspend--; s_buildingAsset = asset; }
			if (s_built != null) foreach (KeyValuePair<Component, Component> p in pairs) s_built.Add(p.Value);
			else if (copy.activeInHierarchy) HierarchyActiveChanged(copy, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_filled = src.m_filled;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_activeSelf = src.m_activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_gameObject = dst;
				dst.m_components.Add(d);
				if (d is MonoBehaviour) s_behaviours.Add((MonoBehaviour)d);
				if (c is Behaviour) ((Behaviour)d).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in src.transform.m_children)
			{
				if (child.m_destroyed) continue;
				GameObject dc = CopyTree(child.gameObject, map, pairs);
				dc.transform.SetParentKeepLocal(dst.transform);
			}
			return dst;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (!IsSerialized(f)) continue;
				object value;
				if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out value)) f.SetValue(dst, value);
			}
		}

		static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			// Value types and strings are kept as they are; a reference to an object inside the
			// copied tree is redirected to its copy, while one outside it, such as an asset, stays
			// pointing at the original.
			if (v == null || type.IsValueType || v is string) return true;
			if (v is Object)
			{
				object mapped;
				if (map.TryGetValue(v, out mapped)) result = mapped;
				return true;
			}
			if (v is Array)
			{
				Array a = (Array)v;
				Type et = type.GetElementType() ?? typeof(object);
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (CopyValue(a.GetValue(i), et, map, depth, out e)) copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				foreach (object item in (IList)v)
				{
					object e;
					CopyValue(item, et, map, depth, out e);
					list.Add(e);
				}
				result = list;
				return true;
			}
			// Nested plain classes are copied to a depth of eight; below that the field keeps what
			// the new object's constructor set.
			if (type.IsSerializable && !type.IsAbstract && depth < 8 && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(v, copy, map, depth + 1);
				result = copy;
				return true;
			}
			// Any other reference, such as a Dictionary, is not copied, so the field keeps its
			// constructor and initialiser value.
			return false;
		}

		// ---------------- the values the editor would have stored ----------------

		static bool IsGameType(Type t)
		{
			Assembly a = t.Assembly;
			return a != typeof(Engine).Assembly && a.GetName().Name != "Plugins";
		}

		static bool Acts(Type type)
		{
			foreach (string message in new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate" })
				if (FindMethod(type, message) != null) return true;
			return false;
		}

		internal static void FillFields(List<Component> components, int depth)
		{
			List<Component> added = new List<Component>();
			foreach (Component c in components.ToArray())
			{
				// The game's own scripts; the plug-ins' optional references (a tween's receiver) stay unset.
				if (c.m_destroyed || !IsGameType(c.GetType())) continue;
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
					// Object references are filled only on the scene's components and on the
					// blanks made for them: a built script's field gets a child with a new
					// component, that component's fields get children too, but the next level's
					// references stay null.
					if (depth > 1 || ft.IsAbstract || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
					// A game's own behaviour is the scene's one instance of it; one that acts by itself stays
					// unset without it, a passive one (a label, a value holder) gets a blank child.
					if (typeof(MonoBehaviour).IsAssignableFrom(ft) && IsGameType(ft))
					{
						List<Object> found = FindObjects(ft, true);
						if (found.Count == 1) { f.SetValue(c, found[0]); continue; }
						if (Acts(ft)) continue;
					}
					GameObject child = new GameObject(f.Name);
					child.m_filled = true;
					child.transform.SetParentKeepLocal(c.transform);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else
					{
						Component nc = child.AddComponent(ft);
						added.Add(nc);
						f.SetValue(c, nc);
					}
				}
			}
			if (added.Count > 0) FillFields(added, depth + 1);
		}

		/// <summary>Fills the fields left null on the components made while the asset was read.</summary>
		internal static void FillAssetFields(GameObject root)
		{
			List<Component> list = new List<Component>();
			CollectComponents(root, list);
			bool asset = s_buildingAsset;
			s_buildingAsset = true;
			try { FillFields(list, 0); } finally { s_buildingAsset = asset; }
		}

		static void CollectComponents(GameObject go, List<Component> list)
		{
			list.AddRange(go.m_components);
			foreach (Transform child in go.transform.m_children) CollectComponents(child.gameObject, list);
		}

		// ---------------- scenes ----------------

		internal static AsyncOperation RequestLoad(int index)
		{
			s_pendingLevel = index;
			s_pendingLoad = new AsyncOperation();
			return s_pendingLoad;
		}

		/// <summary>Loads a scene at once: destroys what is not kept, runs its builder, then wakes the new objects.</summary>
		public static void LoadLevel(int index)
		{
			Action build;
			if (!s_builders.TryGetValue(index, out build)) { Debug.LogError("Level " + index + " is not registered"); return; }
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy) DestroyNow(go);
			s_loadedLevelName = "";
			foreach (KeyValuePair<string, int> p in s_sceneIndex) if (p.Value == index) s_loadedLevelName = p.Key;
			List<Component> built = new List<Component>();
			s_built = built;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			try { FillFields(built, 0); }
			finally { s_built = null; }
			foreach (Component c in built)
				if (c is MonoBehaviour) Activate((MonoBehaviour)c);
		}

		// ---------------- messages ----------------

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
			s_methods[key] = m;
			return m;
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			object r = Invoke(mb, m, null);
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
		}

		internal static object CallMethod(Component c, string name, object value, bool require)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
			{
				if (require) Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
				return null;
			}
			return Invoke(c, m, value);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			if (!SendMessageTo(go, name, value, broadcast) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool SendMessageTo(GameObject go, string name, object value, bool broadcast)
		{
			if (go.m_destroyed || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name);
				if (m == null) continue;
				found = true;
				object r = Invoke(c, m, value);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, null);
			}
			if (broadcast)
				foreach (Transform child in go.transform.m_children.ToArray())
					found |= SendMessageTo(child.gameObject, name, value, true);
			return found;
		}

		/// <summary>What the Java side's UnitySendMessage does: the message reaches the named object on the next frame.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			s_nativeMessages.Add(new[] { objectName, methodName, message });
		}

		// ---------------- coroutines and Invoke ----------------

		internal interface IWait { bool keepWaiting { get; } }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			if (!Live(owner))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_done = true;
				return co;
			}
			Step(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.m_done) return;
			if (!Live(co.m_owner)) { co.m_done = true; return; }
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || co.m_done) { co.m_done = true; return; }
			object cur = co.m_routine.Current;
			co.m_waitFor = null;
			co.m_waitUntil = 0;
			co.m_resumeFrame = Time.s_frameCount + 1;
			if (cur is WaitForSeconds) co.m_waitUntil = Time.s_time + ((WaitForSeconds)cur).m_seconds;
			else if (cur is IEnumerator) co.m_waitFor = StartCoroutine(co.m_owner, (IEnumerator)cur, null);
			else if (cur is Coroutine || cur is AsyncOperation || cur is IWait) co.m_waitFor = cur;
		}

		static bool Ready(Coroutine co)
		{
			if (Time.s_frameCount < co.m_resumeFrame || Time.s_time < co.m_waitUntil) return false;
			object w = co.m_waitFor;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is IWait) return !((IWait)w).keepWaiting;
			return true;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == owner && (name == null || co.m_name == name)) co.m_done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time)
		{
			s_invokes.Add(new Invocation { owner = owner, name = name, time = Time.s_time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_invokes.Exists(i => i.owner == owner && i.name == name);
		}

		// ---------------- the frame ----------------

		/// <summary>One frame of 1/30 s game time: Start, Update, Invoke, coroutines, LateUpdate, then the end of the frame.</summary>
		public static void Frame()
		{
			Time.s_frameCount++;
			Time.s_time += Time.deltaTime;
			Time.s_realtime += Time.FrameTime;
			foreach (string[] m in s_nativeMessages.ToArray())
			{
				s_nativeMessages.Remove(m);
				GameObject target = Find(m[0]);
				if (target != null) target.SendMessage(m[1], m[2]);
			}
			Physics.UpdateTriggers();

			// The frame has no FixedUpdate or OnGUI pass of its own, both of which Unity runs.
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started || !mb.m_awoken || !mb.m_enabled || !Live(mb)) continue;
				mb.m_started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && mb.m_enabled && Live(mb)) Call(mb, "Update");

			foreach (Invocation i in s_invokes.ToArray())
			{
				// The Contains check skips a call that an earlier call in this same pass
				// cancelled.
				if (Time.s_time < i.time || !s_invokes.Contains(i)) continue;
				s_invokes.Remove(i);
				if (i.owner.m_destroyed) continue;
				CallMethod(i.owner, i.name, null, true);
			}
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && Ready(co)) Step(co);
			s_coroutines.RemoveAll(co => co.m_done);

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && mb.m_enabled && Live(mb)) Call(mb, "LateUpdate");

			foreach (PendingDestroy d in s_destroys.ToArray())
				if (d.time <= Time.s_time) { s_destroys.Remove(d); DestroyNow(d.obj); }
			if (s_pendingLevel >= 0)
			{
				int level = s_pendingLevel;
				AsyncOperation op = s_pendingLoad;
				s_pendingLevel = -1;
				LoadLevel(level);
				// A requested scene loads at the end of the requesting frame and its operation
				// reports done then, whereas Unity's asynchronous load can stretch over several
				// frames.
				op.m_isDone = true;
			}
			Input.EndFrame();
			if (s_quit) QuitNow();
		}

		/// <summary>Asks the player to quit: the frame ends, then every behaviour gets OnApplicationQuit.</summary>
		public static void Quit() { s_quit = true; }

		static void QuitNow()
		{
			if (s_quitDone) return;
			s_quitDone = true;
			foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (!mb.m_destroyed) Call(mb, "OnApplicationQuit");
		}

		/// <summary>Forgets every object and queue, so that a new start begins from nothing.</summary>
		public static void Reset()
		{
			// Only roots are destroyed here, since DestroyNow takes each root's children with it.
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_nativeMessages.Clear();
			s_pendingLevel = -1;
			s_quit = s_quitDone = false;
			Time.timeScale = 1f;
			Time.s_time = Time.s_realtime = 0f;
			Time.s_frameCount = 0;
			Resources.ClearCache();
		}

		// ---------------- the typed commands ----------------

		/// <summary>Loads scene 0, then reads the typed commands from input, one each frame, until quit or end of input.</summary>
		public static void Run(TextReader input, bool paced)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			Queue<string> lines = new Queue<string>();
			bool ended = false;
			object gate = new object();
			// Lines are read on a background thread, so a paced run keeps making frames while no
			// command has arrived.
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null) lock (gate) { lines.Enqueue(line); Monitor.PulseAll(gate); }
				lock (gate) { ended = true; Monitor.PulseAll(gate); }
			});
			reader.IsBackground = true;
			reader.Start();

			LoadLevel(0);
			float waitUntil = 0;
			DateTime clock = DateTime.UtcNow;
			while (!s_quit)
			{
				if (Time.s_realtime >= waitUntil)
				{
					string line = null;
					lock (gate)
					{
						while (!paced && lines.Count == 0 && !ended) Monitor.Wait(gate);
						if (lines.Count > 0) line = lines.Dequeue();
						else if (ended) break;
					}
					if (line != null) waitUntil = Command(line);
					if (s_quit) { QuitNow(); break; }
				}
				Frame();
				if (paced)
				{
					// The target clock moves in fixed steps of FrameTime, so after a late frame
					// the next sleeps are shorter and the average rate holds.
					clock = clock.AddSeconds(Time.FrameTime);
					TimeSpan ahead = clock - DateTime.UtcNow;
					if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
				}
			}
			if (!s_quit) QuitNow();
		}

		/// <summary>Applies one typed command; returns the game time until which the next one waits.</summary>
		public static float Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return 0;
			GameObject target = words.Length > 1 ? Find(words[1]) : null;
			switch (words[0])
			{
			case "wait":
				// For wait 2 read at realtime 5, no command is taken before realtime 7, while
				// frames keep running.
				return Time.s_realtime + float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
			case "tap":
				Input.Tap(words.Length > 2 ? new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
				break;
			case "key":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "click":
				if (target == null) Console.WriteLine("no active object " + words[1]);
				else target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "send":
				if (target == null || words.Length < 3) Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
				else target.SendMessage(words[2], words.Length > 3 ? Argument(target, words[2], string.Join(" ", words, 3, words.Length - 3)) : null);
				break;
			case "input":
				if (target == null) { Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : "")); break; }
				string text = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
				foreach (Component c in target.m_components)
				{
					PropertyInfo p = c.GetType().GetProperty("text");
					if (c.GetType().Name == "UIInput" && p != null) p.SetValue(c, text, null);
				}
				break;
			case "show":
				if (words.Length > 1 && target == null) Console.WriteLine("no active object " + words[1]);
				else if (target != null) Show(target, 0);
				else foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) Show(go, 0);
				break;
			case "quit":
				Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
			return 0;
		}

		static object Argument(GameObject go, string method, string arg)
		{
			foreach (Component c in go.m_components)
			{
				MethodInfo m = FindMethod(c.GetType(), method);
				if (m == null || m.GetParameters().Length == 0) continue;
				Type t = m.GetParameters()[0].ParameterType;
				if (t.IsEnum) return Enum.Parse(t, arg);
				// The first component whose method of that name takes a typed parameter decides
				// the conversion, so the text 3 becomes the int 3 for an int parameter; object and
				// string parameters get the text as it is.
				if (t != typeof(object) && t != typeof(string)) return Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			return arg;
		}

		static string Texts(GameObject go)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Component c in go.m_components)
			{
				PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
				object text = p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.GetValue(c, null) : null;
				if (!string.IsNullOrEmpty((string)text)) sb.Append(" \"").Append(text).Append('"');
			}
			return sb.ToString();
		}

		// The filled-in blanks stand for art and references, so they show only when they hold a text.
		static bool Visible(GameObject go)
		{
			if (!go.m_filled || Texts(go).Length > 0) return true;
			foreach (Transform child in go.transform.m_children)
				if (child.gameObject.m_activeSelf && !child.m_destroyed && Visible(child.gameObject)) return true;
			return false;
		}

		static void Show(GameObject go, int depth)
		{
			if (!Visible(go)) return;
			Console.WriteLine(new string(' ', depth * 2) + go.name + Texts(go));
			foreach (Transform child in go.transform.m_children)
				if (child.gameObject.m_activeSelf && !child.m_destroyed) Show(child.gameObject, depth + 1);
		}
	}
}
