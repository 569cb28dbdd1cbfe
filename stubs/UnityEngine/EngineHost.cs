// Stand-in for the Unity engine: the host that runs frames, scenes, messages, coroutines, invokes, destroys and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;
		public static List<string> Logged = new List<string>();
		public static bool QuitRequested { get; internal set; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Inv> invokes = new List<Inv>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int pendingScene = -1;
		internal static bool building, cloning;

		internal class Inv { public MonoBehaviour b; public string method; public float at, rate; public bool done; }

		public static void Reset()
		{
			foreach (var g in objects) MarkDead(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
			pendingScene = -1; building = cloning = false; QuitRequested = false;
			Time.Reset(); Input.Reset(); Screen.width = 800; Screen.height = 480;
			Application.platform = RuntimePlatform.LinuxPlayer; Application.loadedLevel = -1;
			PlayerPrefs.DeleteAll(); LayerMask.user.Clear();
			AudioListener.volume = 1; AudioListener.pause = false;
			Logged.Clear();
			// Seeds Random with a fixed value so each run repeats, whereas Unity seeds it
			// differently at each launch.
			Random.InitState(1);
		}
		static void MarkDead(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			foreach (var ch in g.transform.children) MarkDead(ch.go);
		}

		public static void RegisterScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);
		internal static void RequestScene(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded: not in the build"); return; }
			pendingScene = index;
		}
		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded: not in the build"); return; }
			LoadScene(i);
		}
		static void LoadScene(int index)
		{
			foreach (var g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
			Application.loadedLevel = index;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			for (int i = 0; i < behaviours.Count; i++) Activate(behaviours[i]);
		}

		public static GameObject CreatePrefab(string name) => new GameObject(name, true);

		public static void Step()
		{
			Time.Advance();
			var list = behaviours.ToArray();
			foreach (var b in list)
				if (!b.started && Live(b)) { b.started = true; CallLifecycle(b, "Start"); }
			foreach (var b in list) if (b.started && Live(b)) CallLifecycle(b, "Update");
			RunCoroutines(false);
			foreach (var i in invokes.ToArray())
			{
				if (i.done || i.b.destroyed) { i.done = true; continue; }
				if (Time.time < i.at) continue;
				if (i.rate >= 0) i.at += i.rate; else i.done = true;
				var m = FindMethod(i.b.GetType(), i.method, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.b, m, null);
			}
			invokes.RemoveAll(i => i.done);
			// Physics runs once per Step, after Update and coroutines, with the frame's deltaTime;
			// Unity steps physics on its fixed timestep before Update, possibly several times per
			// frame.
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.comps) if (c is Rigidbody r) r.Integrate(Time.deltaTime);
			foreach (var b in list) if (b.started && Live(b)) CallLifecycle(b, "LateUpdate");
			foreach (var b in list) if (b.started && Live(b)) CallLifecycle(b, "OnGUI");
			RunCoroutines(true);
			var due = destroys.FindAll(d => d.Value <= Time.time);
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) if (!d.Key.destroyed) DestroyNow(d.Key);
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
			Input.EndFrame();
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) CallLifecycle(b, "OnApplicationQuit");
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		static bool Live(MonoBehaviour b) => b.awoken && !b.destroyed && b.mEnabled && b.go.activeInHierarchy;

		// Input the host gives for the next frame.
		public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void MouseDown(Vector2 p) { Input.mouse = p; Input.held = Input.down = true; }
		public static void MouseMove(Vector2 p) => Input.mouse = p;
		public static void MouseUp(Vector2 p) { Input.mouse = p; Input.held = false; Input.up = true; }
		public static void Touch(TouchPhase phase, Vector2 p) => Input.touchList = new[] { new Touch { phase = phase, position = p } };
		public static void NoTouch() => Input.touchList = new Touch[0];
		public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void AddLayer(string name) { if (!LayerMask.user.Contains(name)) LayerMask.user.Add(name); }

		// Behaviour life cycle.
		internal static void Activate(MonoBehaviour b)
		{
			if (b.awoken || building || b.destroyed || b.go.prefab || !b.go.activeInHierarchy) return;
			b.awoken = true;
			CallLifecycle(b, "Awake");
			if (b.mEnabled && !b.destroyed) CallLifecycle(b, "OnEnable");
		}
		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (!b.awoken) { if (nowActive) Activate(b); }
				else if (b.mEnabled) CallLifecycle(b, nowActive ? "OnEnable" : "OnDisable");
			}
			if (!nowActive) foreach (var c in coroutines) if (c.owner.go == g) c.done = true;
			foreach (var ch in g.transform.children.ToArray()) if (ch.go.active) ActiveChanged(ch.go, nowActive);
		}
		internal static void SetPrefab(GameObject g, bool prefab)
		{
			g.prefab = prefab;
			if (prefab) objects.Remove(g); else if (!objects.Contains(g)) objects.Add(g);
			foreach (var ch in g.transform.children) SetPrefab(ch.go, prefab);
			if (!prefab) foreach (var c in g.comps) if (c is MonoBehaviour b) Activate(b);
		}

		// Reflection, cached per type.
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			if (methods.TryGetValue(key, out var m)) return m;
			MethodInfo best = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || (n == 1) == withArg) best = mi;
				}
			return methods[key] = best;
		}
		internal static void CallLifecycle(MonoBehaviour b, string name)
		{
			var m = FindMethod(b.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
		}
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				var r = m.Invoke(b, args);
				// Any method run through Call that returns IEnumerator becomes a coroutine here,
				// Update included; Unity allows this only for Start and some other messages.
				if (r is IEnumerator e) StartCoroutine(b, e, null);
				return r;
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex, b.GetType().Name + "." + m.Name); return null; }
		}
		internal static void LogException(Exception e, string where)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
			Console.Error.WriteLine(e);
		}
		internal static void Send(GameObject g, string name, object arg, bool hasArg)
		{
			bool found = false;
			foreach (var c in g.comps.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				var m = FindMethod(b.GetType(), name, hasArg);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1) args = new[] { hasArg ? Coerce(arg, ps[0].ParameterType) : ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
				Call(b, m, args);
			}
			if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static object Coerce(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			try
			{
				if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
				if (t == typeof(string)) return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
				if (t == typeof(GameObject) && v is Component c) return c.gameObject;
				if (typeof(Component).IsAssignableFrom(t) && (v as GameObject ?? (v as Component)?.gameObject) is GameObject o) return o.GetComponent(t) ?? v;
				return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception) { return v; }
		}

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!b.go.activeInHierarchy && !building)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = e, name = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				object w = c.routine.Current;
				if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested, null);
				c.wait = w;
				c.frame = Time.frameCount;
				if (w is WaitForSeconds ws) c.until = Time.time + ws.seconds;
			}
			catch (Exception ex) { c.done = true; LogException(ex, c.owner.GetType().Name + " coroutine"); }
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				bool ready = c.wait is WaitForEndOfFrame || (Time.frameCount > c.frame && (c.wait switch
				{
					WaitForSeconds _ => Time.time >= c.until,
					WWW w => w.isDone,
					Coroutine n => n.done,
					_ => true
				}));
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Destroying.
		internal static void ScheduleDestroy(Object o, float t) => destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.go);
				foreach (var c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				g.destroyed = g.transform.destroyed = true;
				g.transform.parentT?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.mEnabled && b.go.activeInHierarchy) CallLifecycle(b, "OnDisable");
					CallLifecycle(b, "OnDestroy");
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			}
			else o.destroyed = true;
		}

		// Instantiate: copies the object with its children and components; references into the original point at the copies.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.CloneRaw(); o.name += "(Clone)"; return o; }
			var map = new Dictionary<object, object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			var made = new List<GameObject>();
			cloning = true;
			GameObject copy;
			try { copy = CopyTree(src, null, map, pairs, made); }
			finally { cloning = false; }
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = pos ?? src.transform.position;
			copy.transform.rotation = rot ?? src.transform.rotation;
			foreach (var g in made) { objects.Add(g); foreach (var c in g.comps) if (c is MonoBehaviour b) behaviours.Add(b); }
			foreach (var g in made) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Activate(b);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			made.Add(g);
			map[src] = g; map[src.transform] = g.transform;
			var t = g.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (var c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var ch in src.transform.children) if (!ch.go.destroyed) CopyTree(ch.go, t, map, pairs, made);
			return g;
		}

		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;
		// Unity copies the serialized fields of game scripts (public or [SerializeField]); the engine's own components keep all their state.
		static FieldInfo[] CopiedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var r)) return r;
			var list = new List<FieldInfo>();
			for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType)))
						list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}
		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine
				|| (!t.IsInterface && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).mEnabled = sb.mEnabled;
			foreach (var f in CopiedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			if (src is Component sc) ((Component)dst).CopyFrom(sc);
		}
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in l) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine) return v;
			var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
			return c;
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}
}
