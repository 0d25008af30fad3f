// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and
// MonoBehaviour, with only the members the game's scripts call. Plain own code, not Unity's; the
// scene, the frame loop and the lifecycle live in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Like Unity, a destroyed object compares equal to null.
		public static bool operator == (Object x, Object y)
		{
			if (ReferenceEquals (x, null))
				return ReferenceEquals (y, null) || y.destroyed;
			if (ReferenceEquals (y, null))
				return x.destroyed;
			return ReferenceEquals (x, y);
		}

		public static bool operator != (Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			// Only a game object can be cloned in this stub, and a component argument fails the
			// cast. Unity instead clones the component's whole object and returns the copy's
			// matching component.
			return (T)(Object)Player.Clone ((GameObject)(Object)original);
		}

		public static void Destroy (Object obj)
		{
			Player.DestroyLater (obj);
		}

		public static void DestroyImmediate (Object obj, bool allowDestroyingAssets = false)
		{
			Player.DestroyNow (obj);
		}

		public static Object FindObjectOfType (Type type)
		{
			return Player.FindObjectOfType (type);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component> ();
		internal bool prefab;

		public GameObject (string name)
		{
			this.name = name;
			Player.Register (this);
			// Every object gets a RectTransform in this stub, whereas Unity gives a plain
			// Transform to objects outside the UI.
			transform = (Transform)AddComponent (typeof(RectTransform));
		}

		public bool activeSelf { get; internal set; } = true;

		public Transform transform { get; private set; }

		public bool activeInHierarchy {
			get {
				if (destroyed || prefab)
					return false;
				for (Transform t = transform; t != null; t = t.parent) {
					if (!t.gameObject.activeSelf)
						return false;
				}
				return true;
			}
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T found)
					return found;
			}
			return default(T);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Player.Added (c);
			return c;
		}

		public void SetActive (bool value)
		{
			if (destroyed)
				throw new MissingReferenceException ("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			Player.SetActive (this, value);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Player.FindGameObjectsWithTag (tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>Enumerating a transform gives its children.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);

		public Transform parent { get { return parentTransform; } }

		public void SetParent (Transform newParent)
		{
			Player.SetParent (this, newParent);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	/// <summary>Every game object's transform; rect.size follows sizeDelta.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;

		public Rect rect { get { return new Rect (0f, 0f, sizeDelta.x, sizeDelta.y); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, enabledSent, started;

		/// <summary>
		/// This stub has no enabled flag, so the result depends only on the object being live and
		/// active in its hierarchy. In Unity a disabled behaviour also reads false.
		/// </summary>
		public bool isActiveAndEnabled { get { return !destroyed && gameObject.activeInHierarchy; } }

		public void Invoke (string methodName, float time)
		{
			Player.AddInvoke (this, methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Player.AddInvoke (this, methodName, time, repeatRate);
		}

		public void CancelInvoke (string methodName)
		{
			Player.CancelInvoke (this, methodName);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)Player.Call (this, methodName));
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Player.StartCoroutine (this, routine);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}
}
