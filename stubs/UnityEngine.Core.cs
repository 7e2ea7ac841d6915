// Stand-in for the Unity engine's core (UnityEngine): the object model, components, lifecycle messages,
// coroutines, Invoke timers and the frame step. Only what the game calls; the host drives Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// The root of a child object is kept here, while Unity honours DontDestroyOnLoad only
			// for root objects and logs a warning for others.
			if (go != null) go.transform.root.gameObject.m_Keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Clone(original, null);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.localRotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && !m_Destroyed && gameObject.activeInHierarchy && !gameObject.isTemplate && mb.m_Awoken)
					Engine.Message(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal readonly List<Engine.Timer> m_Timers = new List<Engine.Timer>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Name == methodName) Engine.Stop(c);
		}
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) Engine.Stop(c); }

		public void Invoke(string methodName, float time) { m_Timers.Add(new Engine.Timer { method = methodName, due = Time.time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{ m_Timers.Add(new Engine.Timer { method = methodName, due = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { m_Timers.Clear(); }
		public void CancelInvoke(string methodName) { m_Timers.RemoveAll(t => t.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_Due;
		internal int m_Frame;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_DoneFrame = int.MaxValue;
		public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Template, m_Keep;
		internal readonly Transform m_Transform;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_Template = template;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			if (!template) Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}
		internal bool isTemplate { get { return m_Transform.root.gameObject.m_Template; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			if (before != activeInHierarchy && !isTemplate) Engine.Activate(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb && !isTemplate) Engine.Wake(mb);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			// Unity's GetComponent returns null whenever nothing attached matches, and the
			// creation fallback after this loop is this stub's own.
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			// Scene and prefab content: an engine or NGUI component that a scene would have held is supplied on first lookup.
			if (type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
				&& type != typeof(UIEventListener))
				return AddComponent(type);
			return null;
		}
		public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
			return found != null ? found : GetComponent<T>();
		}
		public Component GetComponentInChildren(Type type)
		{
			return GetComponentsInChildren<Component>(false).FirstOrDefault(type.IsInstanceOfType) ?? GetComponent(type);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) Collect(child.gameObject, list, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			// Every behaviour on the object is called whether or not the object is active, while
			// Unity sends no message to an inactive object.
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.Message(mb, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogWarning("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string rootName = slash < 0 ? path : path.Substring(0, slash);
			GameObject root = null;
			foreach (GameObject go in Engine.s_Objects)
				if (go.m_Transform.m_Parent == null && go.name == rootName && go.activeInHierarchy && !go.m_Destroyed) { root = go; break; }
			if (slash < 0)
			{
				if (root != null) return root;
				foreach (GameObject go in Engine.s_Objects)
					if (go.name == name && go.activeInHierarchy && !go.m_Destroyed) return go;
				return null;
			}
			// Transform.Find creates any missing part of the path, so a path under an existing
			// root never gives null here, unlike Unity's GameObject.Find, which returns null for a
			// missing path.
			return root == null ? null : root.m_Transform.Find(path.Substring(slash + 1)).gameObject;
		}
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			// Only world position and scale are kept, and localRotation is left as it was, while
			// Unity also keeps the world rotation when worldPositionStays is true.
			Vector3 pos = position, scale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (gameObject.m_Template && p != null && !p.gameObject.isTemplate)
			{
				gameObject.m_Template = false;
				Engine.Adopt(gameObject);
			}
			if (worldPositionStays)
			{
				position = pos;
				Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				if (m_Parent == null) return s;
				Vector3 ps = m_Parent.lossyScale;
				return new Vector3(s.x * ps.x, s.y * ps.y, s.z * ps.z);
			}
		}
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, o = position;
			// Rotation is ignored, so a point is only scaled and offset, whereas Unity's
			// TransformPoint also rotates it by the transform's world rotation.
			return new Vector3(o.x + p.x * s.x, o.y + p.y * s.y, o.z + p.z * s.z);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, o = position;
			return new Vector3(Div(p.x - o.x, s.x), Div(p.y - o.y, s.y), Div(p.z - o.z, s.z));
		}

		// Scene and prefab content: a missing part of the path is supplied on first lookup. A trailing '/' is ignored.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Transform next = t.m_Children.FirstOrDefault(c => c.name == part && !c.m_Destroyed);
				// Unity's Transform.Find returns null when a child is missing, while here an empty
				// child is created in its place.
				if (next == null)
				{
					GameObject go = new GameObject(part, t.gameObject.isTemplate);
					go.m_Transform.m_Parent = t;
					t.m_Children.Add(go.m_Transform);
					next = go.m_Transform;
				}
				t = next;
			}
			return t;
		}
	}

	/// The frame loop and the object registry that Unity's player would keep.
	public static class Engine
	{
		internal class Timer { public string method; public float due, rate; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static bool s_InStep;
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;

		/// The host builds a scene's content: the game scripts that the scene holds, on their objects.
		public static Action<string> sceneBuilder;
		public static IEnumerable<GameObject> roots { get { return s_Objects.Where(g => g.transform.parent == null && !g.m_Destroyed).ToList(); } }

		/// Starts from an empty engine: no objects, time at zero, PlayerPrefs read again.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
			s_PendingScene = null; s_PendingOp = null;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); Resources.Clear();
		}

		public static void Step(float dt)
		{
			s_InStep = true;
			try
			{
				Time.Advance(dt);
				Input.BeginFrame();
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (!b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Message(b, "Start"); }
				Broadcast("Update");
				foreach (Coroutine c in s_Coroutines.ToArray())
					if (!c.m_Done && Ready(c)) Advance(c);
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					foreach (Timer t in b.m_Timers.ToArray())
						if (t.due <= Time.time && !b.m_Destroyed)
						{
							// A repeat rate of zero or less is raised to 0.0001 s here, and the
							// timer fires at most once per Step, while Unity refuses such a small
							// repeat rate with an exception.
							if (t.rate < 0f) b.m_Timers.Remove(t); else t.due += Math.Max(t.rate, 0.0001f);
							Message(b, t.method);
						}
				Broadcast("LateUpdate");
				GUI.recordedLabels.Clear();
				GUI.recordedControls.Clear();
				// OnGUI runs once per frame here, while Unity calls it at least for layout and
				// repaint and again for each input event.
				Broadcast("OnGUI");
				foreach (KeyValuePair<Object, float> d in s_DestroyQueue.ToArray())
					if (d.Value <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
			}
			finally { s_InStep = false; }
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene; s_PendingScene = null;
				DoLoad(scene);
				if (s_PendingOp != null) { s_PendingOp.m_DoneFrame = Time.frameCount + 1; s_PendingOp = null; }
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && b.isActiveAndEnabled) Message(b, message);
		}

		/// OnApplicationPause and OnApplicationQuit go to every live behaviour.
		public static void SendToAll(string message, object value = null)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (!b.m_Destroyed) Message(b, message, value, value != null);
		}

		public static void LoadScene(string name, AsyncOperation op)
		{
			if (s_InStep) { s_PendingScene = name; s_PendingOp = op; return; }
			DoLoad(name);
			if (op != null) op.m_DoneFrame = Time.frameCount + 1;
		}

		static void DoLoad(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null && !go.m_Keep && !go.m_Destroyed) DestroyNow(go);
			Time.timeSinceLevelLoad = 0f;
			sceneBuilder?.Invoke(name);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || (n == (withArg ? 1 : 0) && best.GetParameters().Length != n)) best = m;
				}
				if (best != null) break;
			}
			s_Methods[key] = best;
			return best;
		}

		/// Calls a message by name; a returned IEnumerator runs as a coroutine. False when there is no such method.
		internal static bool Message(MonoBehaviour b, string name, object value = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(b.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				object r = m.Invoke(b, args);
				if (r is IEnumerator e) StartCoroutine(b, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.m_Awoken) return;
			b.m_Awoken = true;
			s_Behaviours.Add(b);
			// Awake runs at once even when the object is inactive in the hierarchy, while Unity
			// holds Awake back until the object first becomes active, and Adopt and Clone reach
			// this same path.
			Message(b, "Awake");
			if (b.isActiveAndEnabled) Message(b, "OnEnable");
		}

		// A template (a prefab placeholder) joins the scene when it is parented under a scene object.
		internal static void Adopt(GameObject go)
		{
			go.m_Template = false;
			s_Objects.Add(go);
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform t in go.transform.m_Children.ToArray()) Adopt(t.gameObject);
		}

		internal static void Activate(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_Enabled && mb.m_Awoken && !mb.m_Destroyed)
				{
					if (!active) mb.StopAllCoroutines();
					Message(mb, active ? "OnEnable" : "OnDisable");
				}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_ActiveSelf) Activate(t.gameObject, active);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Name = name };
			if (routine == null) { c.m_Done = true; return c; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.m_Done = true;
				return c;
			}
			c.m_Stack.Push(routine);
			owner.m_Coroutines.Add(c);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c.m_Done = true;
			c.m_Owner.m_Coroutines.Remove(c);
			s_Coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_Frame >= Time.frameCount) return false;
			switch (c.m_Wait)
			{
				case WaitForSeconds _: return Time.time >= c.m_Due;
				case Coroutine other: return other.m_Done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void Advance(Coroutine c)
		{
			while (c.m_Stack.Count > 0 && !c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); break; }
				if (c.m_Done) return;
				if (!moved) { c.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = y;
				c.m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) c.m_Due = Time.time + w.m_Seconds;
				return;
			}
			if (!c.m_Done) Stop(c);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				go.transform.m_Destroyed = true;
				go.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				// Destroying a Transform destroys its whole object here, while Unity refuses to
				// destroy a Transform and logs an error.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp is MonoBehaviour mb && mb.m_Awoken)
				{
					if (mb.isActiveAndEnabled) Message(mb, "OnDisable");
					Message(mb, "OnDestroy");
					mb.StopAllCoroutines();
					mb.m_Timers.Clear();
					s_Behaviours.Remove(mb);
				}
				comp.m_Destroyed = true;
				comp.gameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		// Instantiate: clones the object with its children and components. Fields are copied, and references
		// into the cloned hierarchy point at the clones, as Unity's serializer does.
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			if (!copy.isTemplate) Adopt(copy);
			map.TryGetValue(original, out Object result);
			return result ?? copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localRotation = src.transform.localRotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			go.m_Template = false;
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool stub = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					// Array elements are not remapped, so a cloned array still points at the
					// original's objects, while Unity points such references at the clones;
					// generic lists are remapped below.
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is Array arr) v = arr.Clone();
					else if (v is IList list && v.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object em) ? em : e);
						v = copy;
					}
					else if (v is Delegate || (v != null && !(v is string) && !v.GetType().IsValueType && !(v is Object))) continue;
					// Plain class fields, dictionaries and other reference values were skipped
					// just above, so the clone keeps its own initial values, while Unity copies
					// the fields of serializable classes by value.
					f.SetValue(to, v);
				}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
