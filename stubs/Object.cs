// Stand-in for Unity's UnityEngine (the host engine is not here): objects, the scene, the life cycle and
// the host's frame loop, with only the members that the game's scripts and the start call. Nothing is drawn.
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

		public virtual string name { get; set; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		/// <summary>Copies a GameObject with its children and components. References that lead inside the
		/// original point at the copy's counterparts; the copy is active.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) {
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					}
				}
			}
			// Unity gives the copy the active state of the original; here the copy is always
			// activated.
			copy.SetActive(true);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			// The root copy keeps the source's name, where Unity appends "(Clone)" to it.
			var copy = new GameObject(source.name, source.transform.GetType());
			copy.activeSelf = false;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				var added = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform) {
				GameObject childCopy = Clone(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform);
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object asset = value as Object;
			if ((object)asset != null) return map.TryGetValue(asset, out Object mapped) ? mapped : asset;
			// An instance of a plain serializable class is returned as is, so copy and original
			// share it, unlike Unity, which copies it.
			if (!(value is IList list) || !(value is Array || value.GetType().IsGenericType)) return value;
			IList copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++) {
				if (value is Array) copy[i] = CopyValue(list[i], map);
				else copy.Add(CopyValue(list[i], map));
			}
			return copy;
		}

		/// <summary>Runs OnDisable and OnDestroy and takes the object out of the scene at once.</summary>
		public static void Destroy(Object obj)
		{
			// Unity destroys at the end of the frame; here the object is gone when the call
			// returns.
			GameObject go = obj as GameObject;
			if (go == null) {
				// A destroyed component is only marked: it stays in its GameObject's component
				// list and gets no OnDisable or OnDestroy, unlike Unity.
				obj.destroyed = true;
				return;
			}
			if (go.activeInHierarchy) go.Propagate(false);
			go.transform.SetParent(null);
			go.Kill(true);
		}

		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> All = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			All.Add(this);
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) component.Activate(true);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true)) {
				if (GetComponent(required.type) == null) AddComponent(required.type);
			}
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>Calls the named method on every component that has one, as Unity's SendMessage does.</summary>
		public void SendMessage(string methodName)
		{
			// A message that no component takes is dropped silently, where Unity's default options
			// log an error.
			foreach (Component component in components.ToList()) component.Send(methodName);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy) Propagate(value);
		}

		internal void Propagate(bool active)
		{
			foreach (Component component in components.ToList()) component.Activate(active);
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
			}
		}

		internal void Kill(bool callbacks)
		{
			foreach (Transform child in transform) child.gameObject.Kill(callbacks);
			foreach (Component component in components) {
				if (callbacks && component.awoken) component.Send("OnDestroy");
				component.destroyed = true;
			}
			destroyed = true;
			All.Remove(this);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return All.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal void Activate(bool active)
		{
			if (active && !awoken) {
				awoken = true;
				Send("Awake");
			}
			Behaviour behaviour = this as Behaviour;
			if (behaviour != null && behaviour.enabled) Send(active ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a life cycle method by name, public or private, as Unity does.</summary>
		internal object Send(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				return method == null ? null : method.Invoke(this, null);
			}
			catch (TargetInvocationException e) {
				// The exception reaches the caller with its original stack trace, where Unity logs
				// a throwing life cycle method and goes on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Step();
			if (!coroutine.done) Coroutine.Running.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine) { coroutine.done = true; }
	}

	public class ScriptableObject : Object { }

	public sealed class Coroutine
	{
		internal static List<Coroutine> Running = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
		internal bool done;

		internal void Step()
		{
			done = !routine.MoveNext();
			// Any yield other than WaitForSeconds, a Coroutine included, waits one frame; Unity
			// waits for a yielded Coroutine to finish.
			WaitForSeconds seconds = done ? null : routine.Current as WaitForSeconds;
			wait = seconds == null ? 0 : seconds.seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's part, only in this stand-in: Unity's player loop, driven by the start and the tests.</summary>
	public static class Host
	{
		/// <summary>One frame: Start once for new behaviours, then Update, then the coroutines that were
		/// waiting when the frame began.</summary>
		public static void RunFrame(float deltaTime = 1 / 60f)
		{
			Time.deltaTime = deltaTime;
			List<Coroutine> waiting = Coroutine.Running.ToList();
			List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				IEnumerator routine = behaviour.Send("Start") as IEnumerator;
				if (routine != null) behaviour.StartCoroutine(routine);
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b != null)) behaviour.Send("Update");
			foreach (Coroutine coroutine in waiting) {
				if (!coroutine.done && coroutine.owner != null && coroutine.owner.gameObject.activeInHierarchy) {
					coroutine.wait -= deltaTime;
					if (coroutine.wait <= 0) coroutine.Step();
				}
				else coroutine.done = true;
				if (coroutine.done) Coroutine.Running.Remove(coroutine);
			}
		}

		/// <summary>Empties the scene, as loading a new one does; no callbacks run.</summary>
		public static void Clear()
		{
			// Unity runs OnDisable and OnDestroy when a scene unloads.
			foreach (GameObject go in GameObject.All.ToList()) go.Kill(false);
			Coroutine.Running.Clear();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
