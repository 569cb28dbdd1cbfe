// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int id = ++sNextId;
		internal bool destroyed;
		string mName = "";

		/// <summary>
		/// The name can still be read and set after the object is destroyed, whereas Unity throws
		/// on a destroyed object.
		/// </summary>
		public virtual string name { get => mName; set => mName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object CloneRaw() { var n = (Object)MemberwiseClone(); n.id = ++sNextId; return n; }

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == (object)b) return true;
			if ((object)b == null) return !Alive(a);
			if ((object)a == null) return !Alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.ScheduleDestroy(obj, t); }
		public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, position, rotation);
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asPrefab)
		{
			this.name = name;
			prefab = asPrefab;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			if (!prefab && !EngineHost.cloning) EngineHost.objects.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !prefab) EngineHost.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour b)
			{
				EngineHost.behaviours.Add(b);
				EngineHost.Activate(b);
			}
			return c;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type) return c; return null; }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var r = GetComponentsInChildren<T>(includeInactive); return r.Length > 0 ? r[0] : default(T); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var r = new List<T>();
			Collect(this, r, includeInactive);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> r, bool inactive)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.comps) if (c is T t) r.Add(t);
			foreach (var ch in g.transform.children) Collect(ch.go, r, inactive);
		}

		public void SendMessage(string methodName) => EngineHost.Send(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => EngineHost.Send(this, methodName, value, true);

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (var g in EngineHost.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (slash < 0) { if (g.name == name) return g; continue; }
				if (g.name != name.Substring(0, slash)) continue;
				var t = g.transform.Find(name.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, which throws in both cases.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { var r = FindGameObjectsWithTag(tag); return r.Length > 0 ? r[0] : null; }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var r = new List<GameObject>();
			foreach (var g in EngineHost.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		internal virtual void CopyFrom(Component src) { }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public virtual bool enabled { get => mEnabled; set => mEnabled = value; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public override bool enabled
		{
			get => mEnabled;
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (awoken && go.activeInHierarchy) EngineHost.CallLifecycle(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = m.GetParameters().Length == 1 ? m.Invoke(this, new[] { value }) : m.Invoke(this, null);
			return EngineHost.StartCoroutine(this, r as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.coroutines) if (c.owner == this && c.name == methodName) c.done = true; }

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Inv { b = this, method = methodName, at = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.Inv { b = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() { foreach (var i in EngineHost.invokes) if (i.b == this) i.done = true; }
		public void CancelInvoke(string methodName) { foreach (var i in EngineHost.invokes) if (i.b == this && i.method == methodName) i.done = true; }
		public bool IsInvoking() => EngineHost.invokes.Exists(i => i.b == this && !i.done);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			bool pf = p != null && p.go.prefab;
			if (pf != go.prefab) EngineHost.SetPrefab(go, pf);
			else if (!go.prefab && was != go.activeInHierarchy) EngineHost.ActiveChanged(go, !was);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Translate(Vector3 t) => position += rotation * t;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		// The old overload: angle in radians, about the object's own position.
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;

		public void LookAt(Vector3 worldPosition) { if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.go.name == part && !c.go.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}
}
