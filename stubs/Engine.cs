// Stand-in for the Unity engine's object model: game objects, components, the transform tree, the
// script lifecycle and coroutines. Written from what the game's scripts call; Engine.Frame lets the
// host run one frame the way the engine's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored here, while Unity's AddComponent also adds the required component,
		/// so each needed component must be added by hand.
		/// </summary>
		public RequireComponent(Type type) {
		}
	}

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference is false here; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}

		/// <summary>
		/// Copies the object with its children and components; the copy of an inactive original is
		/// inactive, so it runs nothing until it is activated.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			var copy = original.Copy(null);
			copy.name = original.name + "(Clone)";
			copy.Refresh();
			return copy;
		}

		/// <summary>
		/// Components of type T on active objects only.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.Objects().SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public bool activeInHierarchy { get; private set; }
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			activeSelf = true;
			transform = (Transform) AddComponent(types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
			Engine.roots.Add(this);
			Refresh();
			foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) {
				AddComponent(t);
			}
		}

		public void SetActive(bool value) {
			activeSelf = value;
			Refresh();
		}

		public Component AddComponent(Type type) {
			var c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour b) {
				b.Activate(this);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T) AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			var own = GetComponent<T>();
			if (own != null) {
				return own;
			}
			foreach (Transform child in transform) {
				if (child.gameObject.activeInHierarchy && child.GetComponentInChildren<T>() is T found) {
					return found;
				}
			}
			return default;
		}

		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				if (t.GetComponent<T>() is T found) {
					return found;
				}
			}
			return default;
		}

		/// <summary>
		/// Calls the named method on every script of this object, as the engine does for OnMouseDown.
		/// </summary>
		public void SendMessage(string method) {
			// A message that no script handles is ignored here, whereas Unity's SendMessage logs
			// an error by default.
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				b.Call(method);
			}
		}

		/// <summary>
		/// Recomputes whether the object and its children are active in the hierarchy, then runs
		/// Awake, OnEnable and OnDisable on the scripts whose state changed.
		/// </summary>
		internal void Refresh() {
			var changed = new List<(GameObject, bool)>();
			Mark(changed);
			foreach (var (o, now) in changed) {
				foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) {
					if (o.activeInHierarchy != now) {
						break;
					}
					if (now) {
						b.Activate(o);
					} else if (b.enabled) {
						b.enabled = false;
						Engine.Stop(b);
						b.Call("OnDisable");
					}
				}
			}
		}

		void Mark(List<(GameObject, bool)> changed) {
			var now = activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			if (now == activeInHierarchy) {
				return;
			}
			activeInHierarchy = now;
			changed.Add((this, now));
			foreach (Transform child in transform) {
				child.gameObject.Mark(changed);
			}
		}

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name, transform.GetType());
			copy.SetActive(false);
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (var c in components.Where(c => !(c is Transform))) {
				// Components are shallow copies, so a field pointing into the original's hierarchy
				// still points there, whereas Unity's Instantiate redirects such references to the
				// matching parts of the copy.
				var clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform) {
				child.gameObject.Copy(copy.transform);
			}
			copy.activeSelf = activeSelf;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInParent<T>() {
			return gameObject.GetComponentInParent<T>();
		}

		internal virtual Component Clone() {
			return (Component) MemberwiseClone();
		}
	}

	public class Behaviour : Component {
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		/// <summary>
		/// enabled is internal here, so scripts cannot set it as they can with Unity's public
		/// property.
		/// </summary>
		internal bool enabled;

		public static void print(object message) {
			Debug.Log(message);
		}

		internal override Component Clone() {
			var clone = (MonoBehaviour) base.Clone();
			clone.awoken = clone.started = clone.enabled = false;
			return clone;
		}

		internal void Activate(GameObject owner) {
			if (!awoken) {
				awoken = true;
				Call("Awake");
			}
			if (owner.activeInHierarchy && !enabled) {
				enabled = true;
				Call("OnEnable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string method) {
			return StartCoroutine((IEnumerator) Engine.Method(GetType(), method).Invoke(this, null));
		}

		internal void Call(string method) {
			Engine.Method(GetType(), method)?.Invoke(this, null);
		}
	}

	/// <summary>
	/// The player loop, driven by the host one frame at a time.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;

		/// <summary>
		/// Forgets every object, coroutine and tween, and resets time, for a new scene.
		/// </summary>
		public static void Reset() {
			roots.Clear();
			coroutines.Clear();
			DG.Tweening.DOTween.tweens.Clear();
			Time.timeScale = 1;
			Time.time = 0;
		}

		/// <summary>
		/// Runs one frame of the given length: Start, FixedUpdate, Update, coroutines and tweens,
		/// LateUpdate, then end-of-frame coroutines.
		/// </summary>
		public static void Frame(float seconds) {
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			// FixedUpdate runs once per frame whenever time moves, not at Unity's fixed timestep,
			// which may run it zero or several times in a frame.
			if (Time.deltaTime > 0) {
				Run("FixedUpdate");
			}
			Run("Update");
			Resume(c => c.wait is WaitForSeconds ? Time.time >= c.until : !(c.wait is WaitForEndOfFrame) && c.frame < frameCount);
			DG.Tweening.DOTween.Update(Time.deltaTime);
			Run("LateUpdate");
			Resume(c => c.wait is WaitForEndOfFrame);
			Input.up = false;
		}

		internal static IEnumerable<GameObject> Objects() {
			return roots.ToList().SelectMany(Tree).Where(o => o.activeInHierarchy);
		}

		static IEnumerable<GameObject> Tree(GameObject o) {
			return new[] { o }.Concat(o.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
		}

		static List<MonoBehaviour> Behaviours() {
			return Objects().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static void Run(string message) {
			foreach (var b in Behaviours()) {
				if (b.started && b.gameObject.activeInHierarchy) {
					b.Call(message);
				}
			}
		}

		static void Resume(Func<Coroutine, bool> due) {
			foreach (var c in coroutines.ToList()) {
				if (!c.done && due(c)) {
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Step(Coroutine c) {
			if (!c.routine.MoveNext()) {
				c.done = true;
			}
			if (c.done) {
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds w) {
				c.until = Time.time + w.seconds;
			}
		}

		/// <summary>
		/// Deactivating an object stops the coroutines of its scripts.
		/// </summary>
		internal static void Stop(MonoBehaviour owner) {
			foreach (var c in coroutines.Where(c => c.owner == owner)) {
				c.done = true;
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out var m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = m;
			}
			return m;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
