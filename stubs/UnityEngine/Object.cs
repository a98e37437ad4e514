// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms
// and the script base class, doing the engine's work in its plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (o) Engine.ScheduleDestroy(o, Time.time + t); }
		public static void DestroyImmediate(Object o) { if (o) o.DestroyNow(); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go) go.transform.root.gameObject.keep = true;
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject src = comp ? comp.gameObject : original as GameObject;
			// Objects other than game objects and components get a shallow copy here, so a cloned
			// Material shares its colour, offset and scale dictionaries with the original, unlike
			// Unity, which gives an independent copy.
			if (!src) { Object o = (Object)original.MemberwiseClone(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Value is Component) RemapFields(pair.Value, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			Engine.Wake(copy);
			return comp ? (Object)map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = go;
			foreach (Component c in src.components)
			{
				// MemberwiseClone copies every field, private and unserialized ones included,
				// while Unity's Instantiate copies only serialized fields and leaves the rest at
				// their initial values; ResetEngineState clears only the stub's own playing and
				// scheduling state.
				Component n = c is Transform ? go.transform : (Component)c.MemberwiseClone();
				if (n is Transform) { var t = (Transform)n; t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale; }
				else { n.gameObject = go; n.ResetEngineState(); go.components.Add(n); }
				map[c] = n;
			}
			go.transform.SetParentRaw(parent);
			foreach (Transform child in src.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void RemapFields(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target), m;
					if (v == null || f.IsInitOnly) continue;
					if (map.TryGetValue(v, out m)) f.SetValue(target, m);
					else if (v is Array && !(v is string))
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); if (e != null && map.TryGetValue(e, out m)) a.SetValue(m, i); }
						f.SetValue(target, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						var l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e != null && map.TryGetValue(e, out m) ? m : e);
						f.SetValue(target, l);
					}
				}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			if (typeof(GameObject).IsAssignableFrom(type)) found.AddRange(Engine.objects.Where(g => g.activeInHierarchy));
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, isAsset, awoken;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { Engine.Wake(this); }
		internal GameObject(string name, bool raw)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeSelf && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelf; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.ActiveChanged(this, was);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in transform.children.ToList()) t.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is MonoBehaviour) Engine.FillSerializedDefaults(c);
			components.Add(c);
			if (awoken && activeInHierarchy) Engine.WakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && c); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => c).ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform t in transform.children) t.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				if (b) received |= Engine.Call(b, method, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string root = name.TrimStart('/').Split('/')[0];
				foreach (GameObject go in Engine.objects.ToList())
					if (go.name == root && go.transform.parent == null && go.activeInHierarchy)
					{
						Transform t = name.IndexOf('/', 1) < 0 ? go.transform : go.transform.Find(name.Substring(name.IndexOf('/', name.StartsWith("/") ? 1 : 0) + 1));
						if (t && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform t in transform.children.ToList()) t.gameObject.DestroyNow();
			foreach (Component c in components.ToList()) if (!(c is Transform)) c.DestroyNow();
			destroyed = transform.destroyed = true;
			transform.SetParentRaw(null);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal bool woke;
		internal virtual void ResetEngineState() { woke = false; }
		// Built-in components do their part of Awake here (e.g. play automatically).
		internal virtual void OnAwake() { }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
		public bool CompareTag(string t) { return go.tag == t; }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			// Destroying a Transform destroys its whole game object here; Unity refuses that and
			// logs an error saying to destroy the GameObject instead.
			if (this is Transform) { go.DestroyNow(); return; }
			if (this is MonoBehaviour && go.activeInHierarchy && ((MonoBehaviour)this).enabled) Engine.Call((MonoBehaviour)this, "OnDisable", null, false);
			if (this is MonoBehaviour) Engine.Call((MonoBehaviour)this, "OnDestroy", null, false);
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && go != null && go.awoken && go.activeInHierarchy)
				{
					if (value && !mb.awakeDone) Engine.WakeComponent(mb);
					else Engine.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int frame;
		internal float waitUntil = -1;
		internal Coroutine waitFor;
	}
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakeDone, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Engine.Timer> invokes = new List<Engine.Timer>();
		internal override void ResetEngineState() { base.ResetEngineState(); awakeDone = started = false; coroutines = new List<Coroutine>(); invokes = new List<Engine.Timer>(); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), method, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), method, -1);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartRoutine(this, routine, method);
		}
		public void StopCoroutine(string method) { foreach (Coroutine c in coroutines) if (c.method == method) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

		public void Invoke(string method, float time) { invokes.Add(new Engine.Timer { method = method, at = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string method, float time, float rate) { invokes.Add(new Engine.Timer { method = method, at = Time.time + time, rate = rate }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string method) { invokes.RemoveAll(t => t.method == method); }
		public bool IsInvoking(string method) { return invokes.Any(t => t.method == method); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				// Only position and rotation are kept across the reparent; localScale stays as it
				// was, so the world scale changes with the new parent, whereas Unity also adjusts
				// localScale to keep the world scale.
				Vector3 p = position; Quaternion r = rotation;
				SetParentRaw(value);
				position = p; rotation = r;
			}
		}
		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void DetachChildren() { foreach (Transform t in children.ToList()) t.parent = null; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = part == ".." ? t.parentT : t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			rotation = space == Space.Self ? rotation * q : q * rotation;
		}
		public void Rotate(Vector3 euler) { rotation = rotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space space) { Quaternion q = Quaternion.Euler(x, y, z); rotation = space == Space.Self ? rotation * q : q * rotation; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void RotateAround(Vector3 axis, float radians) { rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, axis) * rotation; }
		public void RotateAroundLocal(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }
		public void Translate(Vector3 v) { position += rotation * v; }
		public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	public enum Space { World, Self }
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
