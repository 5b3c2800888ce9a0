// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and
// MonoBehaviour with the members the game's scripts call, behaving as Unity documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity-style object identity and scene API. A destroyed object equals null and converts to
	/// false. GameObject, Component and MonoBehaviour pass creation, activation, lookup, messages,
	/// coroutines and destruction through the shared World lists, which apply lifecycle calls and
	/// deferred destroys.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public static bool operator == (Object a, Object b)
		{
			if (!Alive (a) || !Alive (b))
				return !Alive (a) && !Alive (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Only GameObjects are copied here: a component gives Clone a null and throws, whereas
		/// Unity clones the component's whole GameObject and returns the copy of that component.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)(Object)World.Clone (original as GameObject, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)(Object)World.Clone (original as GameObject, position, rotation);
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			if (obj)
				World.destroys.Add (new KeyValuePair<Object, double> (obj, World.time + t));
		}

		public static void DestroyImmediate (Object obj)
		{
			World.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			go.keep = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in World.ActiveObjects ()) {
				if (go is T)
					found.Add (go as T);
				found.AddRange (go.components.OfType<T> ());
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true, prefab, keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			Transform t = new Transform ();
			t.gameObject = this;
			components.Add (t);
			World.roots.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (!active || destroyed)
					return false;
				Transform p = transform.parent;
				return p ? p.gameObject.activeInHierarchy : !prefab && World.roots.Contains (this);
			}
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				World.Activate (this);
			else
				World.Deactivate (this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			// As Unity's serializer does, empty arrays, lists and strings replace nulls.
			foreach (FieldInfo f in World.SerializedFields (type)) {
				if (f.GetValue (c) != null)
					continue;
				if (f.FieldType == typeof (string))
					f.SetValue (c, "");
				else if (f.FieldType.IsArray)
					f.SetValue (c, Array.CreateInstance (f.FieldType.GetElementType (), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof (List<>))
					f.SetValue (c, Activator.CreateInstance (f.FieldType));
			}
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour)
				World.Activate (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.Where (c => !c.destroyed).OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.Where (c => !c.destroyed).OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			if (active) {
				found.AddRange (GetComponents<T> ());
				foreach (Transform child in transform)
					found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		public bool CompareTag (string value)
		{
			return tag == value;
		}

		/// <summary>
		/// A method that no behaviour defines is skipped silently here, whereas Unity's default
		/// SendMessage logs an error that the message had no receiver.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour> ())
				World.Call (mb, methodName, value);
		}

		public static GameObject Find (string name)
		{
			return World.ActiveObjects ().FirstOrDefault (go => go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public bool CompareTag (string value) { return gameObject.CompareTag (value); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		/// <summary>
		/// On an inactive object the routine is dropped without a word here, whereas Unity logs an
		/// error that the coroutine couldn't be started.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			World.Advance (c);
			return c;
		}

		public void Invoke (string methodName, float time)
		{
			World.invokes.Add (new Coroutine { owner = this, method = methodName, at = World.time + time });
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal double at;
		internal long frame;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
