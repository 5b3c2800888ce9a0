// Stand-in for the Unity engine (not Unity's code): bodies, colliders and joints as plain data (no
// simulation), the layer collision matrix, and layers read from ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Physics types only hold fields. Ignored layer pairs are stored order-free, so (3, 8) and (8,
	/// 3) share the key 3*32+8 = 104. Layer names are parsed once, on the first lookup, and then
	/// cached.
	/// </summary>
	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public int direction = 1;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
		public Vector3 anchor, axis = Vector3.right;
	}

	public class HingeJoint : Joint
	{
		public bool useSpring, useLimits;
		public JointSpring spring;
		public JointLimits limits;
	}

	public class FixedJoint : Joint
	{
	}

	public class CharacterJoint : Joint
	{
	}

	public struct JointSpring
	{
		public float spring;
	}

	public struct JointLimits
	{
		public float min, max;
	}

	public static class Physics
	{
		static HashSet<int> ignored = new HashSet<int> ();

		public static int defaultSolverIterations = 6;

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min (layer1, layer2) * 32 + Math.Max (layer1, layer2);
			if (ignore)
				ignored.Add (key);
			else
				ignored.Remove (key);
		}

		public static bool GetIgnoreLayerCollision (int layer1, int layer2)
		{
			return ignored.Contains (Math.Min (layer1, layer2) * 32 + Math.Max (layer1, layer2));
		}

		internal static void Reset ()
		{
			ignored.Clear ();
			defaultSolverIterations = 6;
		}
	}

	public static class LayerMask
	{
		static List<string> layers;

		/// <summary>The index of the named layer in the project's TagManager.asset; -1 when unknown.</summary>
		public static int NameToLayer (string layerName)
		{
			if (layers == null) {
				layers = new List<string> ();
				string file = Find (Directory.GetCurrentDirectory ()) ?? Find (AppContext.BaseDirectory);
				bool inLayers = false;
				foreach (string line in file == null ? new string[0] : File.ReadAllLines (file)) {
					if (line.Trim () == "layers:")
						inLayers = true;
					else if (inLayers && line.TrimStart ().StartsWith ("-"))
						layers.Add (line.Trim ().TrimStart ('-').Trim ());
					else
						inLayers = false;
				}
			}
			return layers.IndexOf (layerName);
		}

		static string Find (string dir)
		{
			for (; dir != null; dir = Path.GetDirectoryName (dir)) {
				string file = Path.Combine (dir, "ProjectSettings", "TagManager.asset");
				if (File.Exists (file))
					return file;
			}
			return null;
		}
	}
}
