// Stand-in for the Unity player loop: the scene's objects, the lifecycle messages by method name,
// a simulated frame clock, Invoke and coroutines, deferred Destroy and Instantiate's copy of an
// object tree. Its public members are the part the host and the tests drive: load the scene, run
// a frame, tap an object, release a key, mark a prefab, and unload the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Player
	{
		sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
		}

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<Invocation> invocations = new List<Invocation> ();
		static readonly List<Coroutine> routines = new List<Coroutine> ();
		static readonly List<Object> doomed = new List<Object> ();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int frameCount;

		static bool Playing;

		/// <summary>Seconds of game time played since Load.</summary>
		internal static double Now { get; private set; }

		/// <summary>The scene's objects, prefabs left out, in creation order.</summary>
		public static IReadOnlyList<GameObject> SceneObjects { get { return objects; } }

		public static float FrameLength {
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}

		/// <summary>Destroys every object of the current scene and stops its clock.</summary>
		public static void UnloadScene ()
		{
			PlayerPrefs.Flush (true);
			foreach (GameObject go in objects.ToArray ())
				Kill (go);
			objects.Clear ();
			behaviours.Clear ();
			invocations.Clear ();
			routines.Clear ();
			doomed.Clear ();
			released.Clear ();
			keysUp.Clear ();
			Playing = false;
			Now = 0;
		}

		/// <summary>Starts playing: every active component gets Awake and OnEnable, before any Start.</summary>
		public static void Load ()
		{
			Playing = true;
			foreach (GameObject go in objects.ToArray ())
				Sync (go);
		}

		/// <summary>Plays one frame: Start, Update, coroutine steps, due invokes, then destroys.</summary>
		public static void Frame ()
		{
			frameCount++;
			Now += FrameLength;
			keysUp.Clear ();
			keysUp.UnionWith (released);
			released.Clear ();
			MonoBehaviour[] live = behaviours.ToArray ();
			foreach (MonoBehaviour mb in live) {
				if (mb.enabledSent && !mb.started && mb.isActiveAndEnabled) {
					mb.started = true;
					Send (mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live) {
				if (mb.started && mb.enabledSent && mb.isActiveAndEnabled)
					Send (mb, "Update");
			}
			foreach (Coroutine c in routines.ToArray ()) {
				if (c.frame >= frameCount)
					continue;
				c.frame = frameCount;
				// Whatever the routine yields, it resumes one frame later in this stub. Unity
				// honours the yielded instruction, so a WaitForSeconds or a nested coroutine waits
				// for it there but lasts a single frame here.
				if (!c.owner.isActiveAndEnabled || !Logged (c.routine.MoveNext))
					routines.Remove (c);
			}
			for (;;) {
				Invocation next = null;
				foreach (Invocation i in invocations) {
					if (i.due <= Now + 1e-6 && (next == null || i.due < next.due))
						next = i;
				}
				if (next == null)
					break;
				if (next.rate > 0f)
					next.due += next.rate;
				else
					invocations.Remove (next);
				Send (next.target, next.method);
			}
			foreach (Object o in doomed.ToArray ())
				DestroyNow (o);
			doomed.Clear ();
			PlayerPrefs.Flush (false);
		}

		/// <summary>A tap: the nearest object up from this one that handles clicks gets OnPointerClick.</summary>
		public static void Tap (GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) {
				// The caller names the tapped object instead of a raycast choosing it. Nothing
				// covering it, and no missing raycast target, blocks the tap, as either would in
				// Unity's event system.
				EventSystems.IPointerClickHandler[] handlers = t.gameObject.components.OfType<EventSystems.IPointerClickHandler> ().ToArray ();
				if (handlers.Length == 0)
					continue;
				foreach (EventSystems.IPointerClickHandler h in handlers)
					Logged (() => {
						h.OnPointerClick (new EventSystems.PointerEventData ());
						return true;
					});
				return;
			}
		}

		/// <summary>Input.GetKeyUp sees the key in the next frame.</summary>
		public static void ReleaseKey (KeyCode key)
		{
			released.Add (key);
		}

		/// <summary>Keeps the object and its children out of the scene, as a prefab asset.</summary>
		public static void MarkPrefab (GameObject go)
		{
			foreach (GameObject g in Tree (go)) {
				g.prefab = true;
				objects.Remove (g);
				foreach (Component c in g.components)
					behaviours.Remove (c as MonoBehaviour);
			}
		}

		internal static bool KeyUp (KeyCode key)
		{
			return keysUp.Contains (key);
		}

		internal static void Register (GameObject go)
		{
			objects.Add (go);
		}

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour mb && !c.gameObject.prefab) {
				behaviours.Add (mb);
				Sync (mb);
			}
		}

		internal static void SetActive (GameObject go, bool value)
		{
			if (go.activeSelf == value)
				return;
			go.activeSelf = value;
			Sync (go);
		}

		internal static void SetParent (Transform t, Transform newParent)
		{
			if (t.parentTransform != null)
				t.parentTransform.children.Remove (t);
			t.parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (t);
			Sync (t.gameObject);
		}

		static IEnumerable<GameObject> Tree (GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray ()) {
				foreach (GameObject g in Tree (child.gameObject))
					yield return g;
			}
		}

		/// <summary>Sends Awake/OnEnable or OnDisable wherever a component's activity changed.</summary>
		static void Sync (GameObject go)
		{
			foreach (GameObject g in Tree (go).ToArray ()) {
				foreach (Component c in g.components.ToArray ()) {
					if (c is MonoBehaviour mb)
						Sync (mb);
				}
			}
		}

		static void Sync (MonoBehaviour mb)
		{
			bool active = Playing && mb.isActiveAndEnabled;
			if (active && !mb.enabledSent) {
				mb.enabledSent = true;
				if (!mb.awoken) {
					mb.awoken = true;
					Send (mb, "Awake");
				}
				if (mb.enabledSent)
					Send (mb, "OnEnable");
			} else if (!active && mb.enabledSent) {
				mb.enabledSent = false;
				Send (mb, "OnDisable");
			}
		}

		static MethodInfo Method (Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue ((type, name), out m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods [(type, name)] = m;
			}
			return m;
		}

		static void Send (MonoBehaviour mb, string name)
		{
			if (!mb.destroyed)
				Call (mb, name);
		}

		internal static object Call (MonoBehaviour mb, string name)
		{
			MethodInfo m = Method (mb.GetType (), name);
			return m == null ? null : Logged (() => m.Invoke (mb, null));
		}

		/// <summary>Like Unity, a script's exception is logged and the frame goes on.</summary>
		static T Logged<T> (Func<T> step)
		{
			try {
				return step ();
			} catch (Exception e) {
				Debug.LogError (e is TargetInvocationException ? e.InnerException : e);
				return default(T);
			}
		}

		internal static void AddInvoke (MonoBehaviour mb, string method, float time, float rate)
		{
			invocations.Add (new Invocation { target = mb, method = method, due = Now + time, rate = rate });
		}

		internal static void CancelInvoke (MonoBehaviour mb, string method)
		{
			invocations.RemoveAll (i => i.target == mb && i.method == method);
		}

		/// <summary>The first step runs at once, each later one a frame later; not on an inactive object.</summary>
		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine)
		{
			// An inactive owner gets null here with no message. Unity also returns without
			// starting the routine, but it logs an error.
			if (!mb.isActiveAndEnabled || routine == null)
				return null;
			Coroutine c = new Coroutine { owner = mb, routine = routine, frame = frameCount };
			if (routine.MoveNext ())
				routines.Add (c);
			return c;
		}

		internal static void DestroyLater (Object o)
		{
			doomed.Add (o);
		}

		internal static void DestroyNow (Object o)
		{
			GameObject go = o as GameObject;
			// Only a game object is destroyed in this stub, and a component passed to Destroy or
			// DestroyImmediate is ignored. Unity removes that component from its object.
			if (go == null)
				return;
			foreach (GameObject g in Tree (go).ToArray ()) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour mb && mb.enabledSent) {
						mb.enabledSent = false;
						Send (mb, "OnDisable");
					}
				}
			}
			if (go.transform.parentTransform != null)
				go.transform.parentTransform.children.Remove (go.transform);
			go.transform.parentTransform = null;
			Kill (go);
		}

		static void Kill (GameObject go)
		{
			GameObject[] tree = Tree (go).ToArray ();
			foreach (GameObject g in tree) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour mb && mb.awoken)
						Send (mb, "OnDestroy");
				}
			}
			foreach (GameObject g in tree) {
				g.destroyed = true;
				objects.Remove (g);
				foreach (Component c in g.components) {
					c.destroyed = true;
					if (c is MonoBehaviour mb) {
						behaviours.Remove (mb);
						invocations.RemoveAll (i => i.target == mb);
						routines.RemoveAll (r => r.owner == mb);
					}
				}
			}
		}

		internal static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType (c))
						return c;
				}
			}
			return null;
		}

		internal static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// No tag list exists here, so an unknown tag gives an empty array. Unity throws a
			// UnityException for a tag that is not defined.
			return objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}

		/// <summary>
		/// Copies a tree as Unity's serializer does: public fields copied, references into the
		/// original's own tree pointed at the copy, lists, arrays and [Serializable] classes copied,
		/// events left out.
		/// </summary>
		internal static GameObject Clone (GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)> ();
			GameObject copy = CopyTree (original, original.name + "(Clone)", map, pairs);
			foreach ((Component from, Component to) in pairs)
				CopyFields (from, to, map, 0);
			Sync (copy);
			return copy;
		}

		static GameObject CopyTree (GameObject from, string name, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject to = new GameObject (name) { tag = from.tag };
			to.activeSelf = from.activeSelf;
			map [from] = to;
			foreach (Component c in from.components) {
				Component d = c is Transform ? to.transform : Raw (to, c.GetType ());
				map [c] = d;
				pairs.Add ((c, d));
			}
			foreach (Transform child in from.transform.children) {
				GameObject childCopy = CopyTree (child.gameObject, child.gameObject.name, map, pairs);
				childCopy.transform.parentTransform = to.transform;
				to.transform.children.Add (childCopy.transform);
			}
			return to;
		}

		static Component Raw (GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = go;
			go.components.Add (c);
			if (c is MonoBehaviour mb)
				behaviours.Add (mb);
			return c;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType (); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				// Only public fields are copied. Unity's serializer also copies private fields
				// marked SerializeField.
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || !Serialized (f.FieldType))
						continue;
					f.SetValue (to, CopyValue (f.GetValue (from), map, depth));
				}
			}
		}

		static bool Serialized (Type type)
		{
			if (type.IsArray)
				return Serialized (type.GetElementType ());
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>))
				return Serialized (type.GetGenericArguments () [0]);
			// A custom struct without the Serializable attribute is copied here too, unlike
			// Unity's serializer, which skips it.
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom (type)
			|| (type.IsDefined (typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom (type));
		}

		static object CopyValue (object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType ().IsValueType)
				return value;
			if (value is Object)
				return map.TryGetValue (value, out object mapped) ? mapped : value;
			if (value is Array array) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (CopyValue (array.GetValue (i), map, depth), i);
				return copy;
			}
			if (value is IList list) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					copy.Add (CopyValue (item, map, depth));
				return copy;
			}
			if (depth >= 10)
				return null;
			object inline = RuntimeHelpers.GetUninitializedObject (value.GetType ());
			CopyFields (value, inline, map, depth + 1);
			return inline;
		}
	}
}
