// Stand-in for the Unity engine: the player loop (lifecycle messages, coroutines, destroys, scene loads, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_DestroyQueue = new List<Object>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		internal static int s_DeferDepth, s_AssetMode;
		internal static bool s_InFrame;
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_Asset) s_Behaviours.Add(mb);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.m_Children.ToArray())
				foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		// ---- lifecycle ----
		internal static void Activate(GameObject go)
		{
			if (s_DeferDepth > 0 || go.m_Asset || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) Activate(go, c);
			foreach (Transform t in go.transform.m_Children.ToArray()) Activate(t.gameObject);
		}

		internal static void Activate(GameObject go, Component c)
		{
			if (s_DeferDepth > 0 || c.m_Destroyed || c.m_GameObject != go) return;
			if (go.activeInHierarchy && !c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
			}
			if (!(c is Behaviour b) || b.m_Destroyed) return;
			bool live = c.m_Awoken && b.m_Enabled && go.activeInHierarchy;
			if (live && !b.m_Live)
			{
				b.m_Live = true;
				Call(b, "OnEnable");
			}
			else if (!live && b.m_Live)
			{
				// Deactivating an object likewise sends no OnDisable, unlike Unity; its coroutines
				// are stopped, as in Unity.
				b.m_Live = false;
				if (!go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb, _ => true);
			}
		}

		internal static void Build(Action build)
		{
			s_DeferDepth++;
			try { build(); }
			finally { s_DeferDepth--; }
			if (s_DeferDepth == 0)
				foreach (GameObject go in s_Objects.Where(g => g.transform.m_Parent == null).ToArray()) Activate(go);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (s_Methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(kAll).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
			}
			return s_Methods[(type, name, withArg)] = found;
		}

		/// <summary>Calls a message by name on a script (any access level, inherited too); a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
		{
			if (!(c is MonoBehaviour mb)) return false;
			MethodInfo m = FindMethod(c.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void Broadcast(string name, object arg = null, bool withArg = false)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!Object.IsNull(mb) && mb.gameObject.activeInHierarchy) Call(mb, name, arg, withArg);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (Object.IsNull(mb) || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{mb?.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = mb, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)mb && which(c)) c.m_Done = true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.m_Done)
			{
				c.m_Done = true;
				foreach (Coroutine parent in s_Coroutines.ToArray())
					if (parent.m_Wait == c && !parent.m_Done && s_InFrame) Step(parent);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_Wait = y;
			c.m_Frame = Time.frameCount;
			c.m_WaitedForWww = false;
			if (y is WaitForSeconds w) c.m_WakeTime = Time.time + w.m_Seconds;
			else if (y is IEnumerator e) c.m_Wait = StartCoroutine(c.m_Owner, e, null);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.m_Wait)
			{
				case WaitForSeconds _: return Time.time >= c.m_WakeTime;
				case WWW www:
					if (!www.isDone && !c.m_WaitedForWww) { c.m_WaitedForWww = true; www.WaitBriefly(); }
					return www.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine co: return co.m_Done;
				default: return Time.frameCount > c.m_Frame;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (Object.IsNull(c.m_Owner)) c.m_Done = true;
				else if (Ready(c)) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- the frame ----
		internal static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Frame called from inside a frame");
			s_InFrame = true;
			try
			{
				Time.Advance();
				Input.NextFrame();
				foreach (AsyncOperation op in s_Pending.ToArray())
				{
					// Each pending load finishes on the first frame after the call, whatever it
					// builds, where Unity can take several frames.
					if (op.m_Frame >= Time.frameCount) continue;
					s_Pending.Remove(op);
					op.m_Action?.Invoke();
					op.isDone = true;
				}
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
				float dt = Time.deltaTime, now = Time.time;
				// Unlike Unity, there is no Time.maximumDeltaTime cap: however long FrameStep is,
				// every 0.02 s fixed step it covers runs FixedUpdate in this frame.
				while (Time.s_FixedTime + Time.kFixedDeltaTime <= now)
				{
					Time.time = Time.s_FixedTime += Time.kFixedDeltaTime;
					Time.deltaTime = Time.kFixedDeltaTime;
					RunMessage("FixedUpdate");
				}
				Time.deltaTime = dt;
				Time.time = now;
				// No LateUpdate is sent, unlike Unity, which calls it after Update and the
				// coroutines that yield null.
				RunMessage("Update");
				RunCoroutines();
				// OnGUI runs once a frame here; Unity calls it once per GUI event, at least for
				// layout and repaint.
				RunMessage("OnGUI");
				DestroyDue();
			}
			finally { s_InFrame = false; }
		}

		static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, name);
		}

		// ---- destroy ----
		static void DestroyDue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] due = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject go)
			{
				List<GameObject> all = Tree(go).ToList();
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed) Call(c, "OnDestroy");
				if (!go.m_Destroyed) go.transform.m_Parent?.m_Children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					s_Objects.Remove(g);
					foreach (Component c in g.m_Components) Forget(c);
				}
			}
			else if (o is Transform t)
				Debug.LogError($"Can't destroy Transform component of '{t.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component c)
			{
				if (c.m_Awoken) Call(c, "OnDestroy");
				c.m_GameObject.m_Components.Remove(c);
				Forget(c);
			}
			else o.m_Destroyed = true;
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				s_Behaviours.Remove(mb);
				StopCoroutines(mb, _ => true);
			}
		}

		// ---- scenes ----
		/// <summary>Builds a registered scene over the others (additive) on the next frame.</summary>
		internal static AsyncOperation LoadLevelAsync(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError($"Level '{name}' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation { m_Action = () => Build(build) };
			s_Pending.Add(op);
			return op;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
			Activate(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, tag = src.tag };
			Transform t = go.transform, st = src.transform;
			map[src] = go;
			map[st] = t;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, n);
				map[c] = n;
			}
			foreach (Transform child in st.m_Children.ToArray()) CloneTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Copies the fields the engine would serialise (public and private, not [NonSerialized]): object references inside the copied tree are remapped, arrays and lists copied, [Serializable] classes copied deeply.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			// Private fields are copied even without [SerializeField], unlike Unity, which
			// serialises only public fields and those marked with it.
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(kAll))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && IsSerialisable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static bool IsSerialisable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerialisable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialisable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System.");
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case string _: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map, depth));
					return nl;
			}
			if (v.GetType().IsValueType || depth > 7) return v;
			Type type = v.GetType();
			object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		// ---- host ----
		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.Where(g => g.transform.m_Parent == null).ToArray()) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Pending.Clear();
			s_Scenes.Clear();
			s_Prefabs.Clear();
			s_DeferDepth = s_AssetMode = 0;
		}
	}
}
