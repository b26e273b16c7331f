// Stand-in for the Unity engine's core: objects, components, transforms, the lifecycle messages,
// coroutines, invokes and time. A stand-in, not Unity: it plays the part of the engine so the game's
// scripts run on .NET, and adds `Engine`, the driver a host calls to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		/// <summary>A component answers with its object's name.</summary>
		public string name
		{
			get => this is Component c ? c._gameObject._name : _name;
			set { if (this is Component c) c._gameObject._name = value; else _name = value; }
		}

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static implicit operator bool(Object exists) => !IsNull(exists);
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Returns the bare name, where Unity appends the type in parentheses, as "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name;

		/// <summary>Destroys at the end of the frame, or after t seconds of scaled time.</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// An empty body, unlike Unity, which marks the object to survive scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		/// <summary>Clones a whole hierarchy with its components and field values; references that point
		/// inside the cloned hierarchy are remapped to the clones.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c) Remap(c, map);
			if (clone.activeInHierarchy) Engine.Activate(clone);
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.tag = src.tag;
			go.layer = src.layer;
			go._activeSelf = src.activeSelf;
			map[src] = go;
			Transform t = go.transform;
			t._localPosition = src.transform._localPosition;
			t._localScale = src.transform._localScale;
			t._angles = src.transform._angles;
			if (src.transform is RectTransform sr)
			{
				((RectTransform)t).anchoredPosition = sr.anchoredPosition;
				((RectTransform)t).sizeDelta = sr.sizeDelta;
			}
			t._parent = parent;
			parent?._children.Add(t);
			map[src.transform] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and non-serialized ones too, where
				// Unity's Instantiate copies serialized fields only; plain objects from other
				// assemblies stay shared between original and clone (see Remap), where Unity gives
				// serialized ones their own copy.
				var copy = (Component)c.MemberwiseClone();
				copy._gameObject = go;
				copy.destroyed = false;
				copy._awoken = copy._started = copy._live = false;
				(copy as Collider2D)?.NewId();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform._children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o)
					{
						if (map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					}
					else if (v is Array arr)
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType(), list);
						for (int i = 0; i < copy.Count; i++)
							if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
						f.SetValue(c, copy);
					}
					else if (v != null && !(v is string) && !(v is Delegate) && f.FieldType.IsClass && v.GetType().Assembly == typeof(Object).Assembly)
					{
						// A plain object of a stand-in (a skeleton, an event): each clone gets its own.
						f.SetValue(c, typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null));
					}
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken, _started, _live;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>Nothing disables a component here; the stand-ins still ask.</summary>
		public bool enabled { get; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Console.WriteLine(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		readonly Transform _transform;

		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		/// <summary>A UI object passes typeof(RectTransform) and gets a RectTransform as its transform.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			_transform._gameObject = this;
			this.components.Add(_transform);
			Engine.objects.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform => _transform;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !destroyed && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			// A destroyed object ignores SetActive here; Unity throws MissingReferenceException.
			if (_activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
	}

	public class Transform : Component
	{
		internal Vector3 _localPosition;
		internal Vector3 _localScale = Vector3.one;
		internal Vector3 _angles;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		/// <summary>Parent position plus local position; parent rotation and scale are left out.</summary>
		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.position + _localPosition;
			set => _localPosition = _parent == null ? value : value - _parent.position;
		}

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Vector3 localEulerAngles { get => _angles; set => _angles = value; }
		/// <summary>
		/// World angles are the local ones, so a parent's rotation is not added as Unity adds it.
		/// </summary>
		public Vector3 eulerAngles { get => _angles; set => _angles = value; }
		/// <summary>
		/// Only the z angle enters the rotation read back; Unity's rotation keeps all three axes.
		/// </summary>
		public Quaternion rotation { get => Quaternion.Euler(0, 0, _angles.z); set => _angles = value.eulerAngles; }

		public Transform parent { get => _parent; set => SetParent(value); }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];

		/// <summary>Moves in the object's own space, turned by its z angle.</summary>
		public void Translate(Vector3 translation)
		{
			float a = _angles.z * Mathf.Deg2Rad;
			float c = Mathf.Cos(a), s = Mathf.Sin(a);
			position += new Vector3(translation.x * c - translation.y * s, translation.x * s + translation.y * c, translation.z);
		}

		/// <summary>Keeps the world position, as Unity does by default.</summary>
		public void SetParent(Transform parent)
		{
			if (_parent == parent) return;
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			Vector3 world = position;
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			position = world;
			if (!was && go.activeInHierarchy) Engine.Activate(go);
			else if (was && !go.activeInHierarchy) Engine.Deactivate(go);
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Both are plain values, not tied to position or anchors as in Unity, so setting one moves
		/// nothing.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 s and read-only, while Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime => Engine.FixedStep;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>A running coroutine: what it waits for and who owns it.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool done;
	}

	/// <summary>
	/// The host's driver (not a Unity API): runs frames of 1/60 s, with physics on 0.02 s steps of
	/// scaled time, and starts a fresh launch with Reset.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Func<bool>> updaters = new List<Func<bool>>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedTime;

		/// <summary>Stand-ins that keep static state clear it here.</summary>
		public static event Action Resetting;

		/// <summary>Exceptions thrown by messages, coroutines and invokes; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToList();

		public static void AddUpdater(Func<bool> tick) => updaters.Add(tick);

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame: fixed steps and physics, Start, Update, invokes, coroutines, tweens, LateUpdate, end of frame, destroys.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledTime += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			while (fixedTime + FixedStep <= Time.time + 1e-5f)
			{
				fixedTime += FixedStep;
				ForEachLive("FixedUpdate");
				Physics2D.Step(FixedStep);
			}
			foreach (Component c in LiveComponents())
				if (!c._started && Runs(c)) { c._started = true; Send(c, "Start"); }
			ForEachLive("Update");
			RunInvokes();
			ResumeCoroutines(false);
			foreach (Func<bool> tick in updaters.ToList())
				if (!Guard(tick)) updaters.Remove(tick);
			ForEachLive("LateUpdate");
			ResumeCoroutines(true);
			foreach (var d in destroys.ToList())
				if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
		}

		/// <summary>A fresh launch: no objects, empty prefs and pools, time 0, and the game's statics as a new process has them.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			updaters.Clear();
			destroys.Clear();
			Errors.Clear();
			Physics2D.Clear();
			Time.time = Time.unscaledTime = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			fixedTime = 0;
			Resetting?.Invoke();
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm == typeof(Engine).Assembly || asm.IsDynamic) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if (!typeof(Object).IsAssignableFrom(t) || t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					t.TypeInitializer?.Invoke(null, null);
				}
			}
		}

		internal static bool Runs(Component c) =>
			!c.destroyed && c._gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

		static List<Component> LiveComponents()
		{
			var list = new List<Component>();
			foreach (GameObject o in objects.ToList())
				if (!o.destroyed && o.activeInHierarchy) list.AddRange(o.components);
			return list;
		}

		static void ForEachLive(string message)
		{
			foreach (Component c in LiveComponents())
				if (c._started && Runs(c)) Send(c, message);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name whatever its access; a thrown exception is logged, as in Unity.</summary>
		internal static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return;
			Guard(() => { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); return true; });
		}

		static bool Guard(Func<bool> action)
		{
			try { return action(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
				Errors.Add(inner);
				Console.Error.WriteLine("Exception: " + inner);
				return false;
			}
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed || !c._gameObject.activeInHierarchy) return;
			if (!c._awoken) { c._awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && !b.enabled || !c._gameObject.activeInHierarchy || c._live) return;
			c._live = true;
			Send(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) Wake(c);
			foreach (Transform child in go.transform._children.ToList())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
				if (c._live) { c._live = false; Send(c, "OnDisable"); }
			coroutines.RemoveAll(co => co.owner != null && co.owner._gameObject == go);
			Physics2D.Forget(go);
			foreach (Transform child in go.transform._children.ToList())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Component c in go.components.ToList()) if (c._awoken) Send(c, "OnDestroy");
				go.transform._parent?._children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				// The component's own OnDestroy is not sent here, though Unity sends it to a
				// destroyed behaviour that has woken.
				if (c._live) { c._live = false; Send(c, "OnDisable"); }
				c._gameObject.components.Remove(c);
				c.destroyed = true;
				coroutines.RemoveAll(co => co.owner == c);
				invokes.RemoveAll(i => i.owner == c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			coroutines.RemoveAll(co => co.owner != null && co.owner._gameObject == go);
			invokes.RemoveAll(i => i.owner._gameObject == go);
			foreach (Transform child in go.transform._children.ToList()) MarkDestroyed(child.gameObject);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner._gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.Where(c => which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine co)
		{
			bool more = Guard(() => co.routine.MoveNext());
			if (!coroutines.Contains(co)) return;
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			if (y is IEnumerator nested && !(y is CustomYieldInstruction)) y = StartCoroutine(co.owner, nested, null);
			co.waitFor = y;
			co.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co)) continue;
				object y = co.waitFor;
				bool ready = endOfFrame
					? y is WaitForEndOfFrame
					: y is WaitForEndOfFrame ? false
					: y is WaitForSeconds ? co.yieldFrame < Time.frameCount && Time.time >= co.resumeAt - 1e-5f
					: y is CustomYieldInstruction cy ? !cy.keepWaiting
					: y is Coroutine inner ? inner.done
					: co.yieldFrame < Time.frameCount;
				if (ready) Advance(co);
			}
		}

		// Invokes

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (Runs(i.owner)) Send(i.owner, i.method);
			}
		}
	}
}
