// Stand-in for the Unity engine (not Unity's code): Transform, with local and world pose and the
// hierarchy of children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the local pose and derives world position, rotation and scale by walking up the
	/// parents. Changing the parent keeps the world pose and fires activation or deactivation when
	/// the active state in the hierarchy changes.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return mParent; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				if (mParent)
					mParent.children.Remove (this);
				else
					World.roots.Remove (gameObject);
				mParent = value;
				if (value)
					value.children.Add (this);
				else
					World.roots.Add (gameObject);
				position = p;
				rotation = r;
				Vector3 ps = value ? value.lossyScale : Vector3.one;
				localScale = new Vector3 (Div (s.x, ps.x), Div (s.y, ps.y), Div (s.z, ps.z));
				if (wasActive && !gameObject.activeInHierarchy)
					World.Deactivate (gameObject);
				else if (!wasActive)
					World.Activate (gameObject);
			}
		}

		static float Div (float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		/// <summary>
		/// Private here, whereas Unity exposes lossyScale as a public read-only property.
		/// </summary>
		Vector3 lossyScale { get { return mParent ? Vector3.Scale (mParent.lossyScale, localScale) : localScale; } }

		public Vector3 position {
			get { return mParent ? mParent.TransformPoint (localPosition) : localPosition; }
			set {
				if (!mParent) {
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse (mParent.rotation) * (value - mParent.position), s = mParent.lossyScale;
				localPosition = new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
			}
		}

		public Quaternion rotation {
			get { return mParent ? mParent.rotation * localRotation : localRotation; }
			set { localRotation = mParent ? Quaternion.Inverse (mParent.rotation) * value : value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string name)
		{
			return children.Find (c => c.name == name);
		}

		public Vector3 TransformPoint (Vector3 position)
		{
			return this.position + rotation * Vector3.Scale (lossyScale, position);
		}

		public void Rotate (Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}
}
