// Stand-in for the Unity engine (not Unity's code): the player loop (lifecycle messages, frames,
// coroutines, Invoke, deferred Destroy, Instantiate), scene loading, and the host-only controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// A fixed-step player loop over shared lists of roots, destroys, invokes and coroutines. Step
	/// advances the frame and runs Start, Update, due Invoke calls and due coroutines. EndOfFrame
	/// then applies deferred destroys and any pending scene load. The scene builder runs with
	/// activation held off until every root exists. Clone copies a hierarchy and rewires references
	/// into it.
	/// </summary>
	internal static class World
	{
		internal const float step = 0.02f;
		const double eps = 1e-6;
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		internal static List<Coroutine> invokes = new List<Coroutine> (), routines = new List<Coroutine> ();
		internal static List<string> sceneNames = new List<string> ();
		internal static List<Action> builders = new List<Action> ();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();
		internal static long frame;
		internal static int loading, activeScene = -1, pendingScene = -1;

		internal static double time { get { return frame * (double)step; } }

		internal static IEnumerable<GameObject> Tree (GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.active)
				yield break;
			yield return go;
			foreach (Transform child in go.transform)
				foreach (GameObject g in Tree (child.gameObject, activeOnly))
					yield return g;
		}

		internal static IEnumerable<GameObject> ActiveObjects ()
		{
			return roots.ToArray ().SelectMany (r => Tree (r, true));
		}

		internal static IEnumerable<FieldInfo> SerializedFields (Type type)
		{
			for (Type t = type; t.Assembly != typeof (World).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsDefined (typeof (NonSerializedAttribute))) || f.IsDefined (typeof (SerializeField)))
						yield return f;
		}

		internal static void Call (MonoBehaviour mb, string method, object arg = null)
		{
			for (Type t = mb.GetType (); t != typeof (MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length <= 1);
				if (m == null)
					continue;
				try {
					m.Invoke (mb, m.GetParameters ().Length == 0 ? null : new [] { arg });
				}
				catch (TargetInvocationException e) {
					Debug.LogException (e.InnerException);
				}
				return;
			}
		}

		// Awake, then OnEnable, for each behaviour that has just become active.
		internal static void Activate (GameObject go)
		{
			if (loading > 0 || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (!mb.awoken) {
					mb.awoken = true;
					Call (mb, "Awake");
				}
				if (mb.enabled && !mb.onEnabled && !mb.destroyed && go.activeInHierarchy) {
					mb.onEnabled = true;
					Call (mb, "OnEnable");
				}
			}
			foreach (Transform child in go.transform)
				Activate (child.gameObject);
		}

		internal static void Deactivate (GameObject go, bool dying = false)
		{
			foreach (GameObject g in Tree (go, false).ToArray ())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().ToArray ())
					if (mb.onEnabled && (dying || !g.activeInHierarchy)) {
						mb.onEnabled = false;
						routines.RemoveAll (r => r.owner == mb);
						Call (mb, "OnDisable");
					}
		}

		internal static void DestroyNow (Object obj)
		{
			// Destroying a Transform is ignored silently here, whereas Unity refuses it with an
			// error.
			if (!obj || obj is Transform)
				return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is MonoBehaviour && ((MonoBehaviour)c).onEnabled) {
					((MonoBehaviour)c).onEnabled = false;
					Call ((MonoBehaviour)c, "OnDisable");
				}
				c.gameObject.components.Remove (c);
				Forget (c);
				return;
			}
			// Only OnDisable runs on teardown here, whereas Unity also calls OnDestroy on the
			// scripts of a destroyed object or component that had been active; nothing here calls
			// it.
			Deactivate (go, true);
			if (go.transform.parent)
				go.transform.parent.children.Remove (go.transform);
			roots.Remove (go);
			foreach (GameObject g in Tree (go, false).ToArray ()) {
				Forget (g);
				g.components.ForEach (Forget);
			}
		}

		static void Forget (Object o)
		{
			o.destroyed = true;
			routines.RemoveAll (r => r.owner == o);
			invokes.RemoveAll (r => r.owner == o);
		}

		internal static void Advance (Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
				routines.Remove (c);
				return;
			}
			bool more;
			try {
				more = c.routine.MoveNext ();
			}
			catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) {
				routines.Remove (c);
				return;
			}
			// Every yield other than WaitForSeconds waits one frame here, including a Coroutine
			// returned by StartCoroutine, whereas Unity waits for a yielded coroutine to finish.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.at = time + (w == null ? 0 : w.seconds);
			c.frame = frame + 1;
			if (!routines.Contains (c))
				routines.Add (c);
		}

		internal static void Step ()
		{
			frame++;
			List<MonoBehaviour> all = ActiveObjects ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call (mb, "Start");
				}
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Call (mb, "Update");
			foreach (Coroutine i in invokes.ToArray ())
				if (time + eps >= i.at && invokes.Remove (i))
					Call (i.owner, i.method);
			foreach (Coroutine r in routines.ToArray ())
				if (routines.Contains (r) && frame >= r.frame && time + eps >= r.at)
					Advance (r);
			keysUp.Clear ();
			EndOfFrame ();
		}

		internal static void EndOfFrame ()
		{
			foreach (KeyValuePair<Object, double> d in destroys.ToArray ())
				if (time + eps >= d.Value && destroys.Remove (d))
					DestroyNow (d.Key);
			if (pendingScene < 0)
				return;
			activeScene = pendingScene;
			pendingScene = -1;
			foreach (GameObject root in roots.ToArray ())
				if (!root.keep)
					DestroyNow (root);
			loading++;
			try {
				builders [activeScene] ();
			}
			finally {
				loading--;
			}
			foreach (GameObject root in roots.ToArray ())
				Activate (root);
		}

		internal static GameObject Clone (GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, map, null);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					foreach (FieldInfo f in CopiedFields (pair.Key.GetType ()))
						f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			Activate (copy);
			return copy;
		}

		static GameObject CopyTree (GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = new GameObject (src.name) { tag = src.tag, layer = src.layer, active = src.active };
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (parent) {
				roots.Remove (go);
				t.mParent = parent;
				parent.children.Add (t);
			}
			map [src] = go;
			map [s] = t;
			foreach (Component c in src.components.Skip (1)) {
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				n.gameObject = go;
				go.components.Add (n);
				map [c] = n;
			}
			foreach (Transform child in s)
				CopyTree (child.gameObject, map, t);
			return go;
		}

		// Game scripts keep their serialized fields; the engine's own components keep all their data.
		static IEnumerable<FieldInfo> CopiedFields (Type type)
		{
			if (type.Assembly != typeof (World).Assembly)
				return SerializedFields (type);
			List<FieldInfo> fields = new List<FieldInfo> ();
			for (Type t = type; t != typeof (Component) && t != typeof (MonoBehaviour); t = t.BaseType)
				fields.AddRange (t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals (o, null))
				return map.ContainsKey (o) ? map [o] : o;
			Array a = value as Array;
			if (a != null) {
				a = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++)
					a.SetValue (Remap (a.GetValue (i), map), i);
				return a;
			}
			IList l = value as IList;
			if (l != null && value.GetType ().IsGenericType) {
				IList n = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object e in l)
					n.Add (Remap (e, map));
				return n;
			}
			// Instances of plain serializable classes keep their reference, so original and clone
			// share them, whereas Unity's Instantiate gives the clone its own deep copy of such
			// fields.
			return value;
		}
	}

	/// <summary>
	/// Host-only: what the engine's own loop and editor do, for the host program and tests. No game
	/// script calls these.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = World.step;

		/// <summary>Registers a scene builder under a name, in build order.</summary>
		public static void AddScene (string name, Action build)
		{
			World.sceneNames.Add (name);
			World.builders.Add (build);
		}

		/// <summary>Takes an object out of the scene, as a template for Instantiate.</summary>
		public static void MakePrefab (GameObject go)
		{
			World.roots.Remove (go);
			go.prefab = true;
		}

		/// <summary>Lets the given seconds of game time pass, one fixed frame at a time.</summary>
		public static void Wait (float seconds)
		{
			for (long n = (long)Math.Round (seconds / World.step); n > 0; n--)
				World.Step ();
		}

		/// <summary>Runs the end of the current frame: due destroys and a pending scene load.</summary>
		public static void EndOfFrame ()
		{
			World.EndOfFrame ();
		}

		/// <summary>Key is released: Input.GetKeyUp sees it during the next frame.</summary>
		public static void ReleaseKey (KeyCode key)
		{
			World.keysUp.Add (key);
		}

		public static void SetPlaying (bool playing)
		{
			Application.isPlaying = playing;
		}

		public static void SetCurrentCamera (Camera camera)
		{
			Camera.current = camera;
		}

		/// <summary>Clears the whole world: objects, time, scenes, prefs and engine settings.</summary>
		public static void Reset ()
		{
			foreach (GameObject root in World.roots.ToArray ())
				foreach (GameObject g in World.Tree (root, false).ToArray ()) {
					g.destroyed = true;
					g.components.ForEach (c => c.destroyed = true);
				}
			World.roots.Clear ();
			World.destroys.Clear ();
			World.invokes.Clear ();
			World.routines.Clear ();
			World.sceneNames.Clear ();
			World.builders.Clear ();
			World.keysUp.Clear ();
			World.frame = 0;
			World.loading = 0;
			World.activeScene = World.pendingScene = -1;
			PlayerPrefs.DeleteAll ();
			Physics.Reset ();
			AudioListener.volume = 1;
			Application.isPlaying = true;
			Camera.current = null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }

		public GameObject[] GetRootGameObjects ()
		{
			return World.roots.Where (r => !r.keep).ToArray ();
		}
	}

	public static class SceneManager
	{
		public static void LoadScene (string sceneName)
		{
			LoadScene (World.sceneNames.IndexOf (sceneName));
		}

		public static void LoadScene (int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= World.sceneNames.Count)
				Debug.LogError ("Scene couldn't be loaded because it has not been added to the build settings");
			else
				World.pendingScene = sceneBuildIndex;
		}

		public static Scene GetActiveScene ()
		{
			int i = World.activeScene;
			return new Scene { buildIndex = i, name = i < 0 ? "" : World.sceneNames [i] };
		}
	}
}
