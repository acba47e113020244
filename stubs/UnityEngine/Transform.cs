// Stands in for the Unity engine's Transform: local values, world values composed through the parents,
// angles in [0, 360). A plain stand-in with only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 euler;
		Quaternion local = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public override Transform transform { get { return this; } }

		// Setting the parent keeps the local values.
		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter keeps the world position, rotation and scale and recomputes
			// the local values against the new parent. This stub keeps the local values instead,
			// so a reparented object moves in world space.
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				if (was != gameObject.activeInHierarchy)
				{
					gameObject.Activated(!was);
				}
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string path) { return Find(path); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Quaternion localRotation
		{
			get { return local; }
			set
			{
				local = value;
				euler = value.eulerAngles;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set
			{
				euler = new Vector3(Mathf.Angle360(value.x), Mathf.Angle360(value.y), Mathf.Angle360(value.z));
				local = Quaternion.Euler(euler);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? local : parentTransform.rotation * local; }
			set
			{
				if (parentTransform == null || parentTransform.rotation == Quaternion.identity)
				{
					localRotation = value;
				}
				else
				{
					localRotation = Quaternion.Inverse(parentTransform.rotation) * value;
				}
			}
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null || parentTransform.rotation == Quaternion.identity ? euler : rotation.eulerAngles; }
			set
			{
				if (parentTransform == null || parentTransform.rotation == Quaternion.identity)
				{
					localEulerAngles = value;
				}
				else
				{
					rotation = Quaternion.Euler(value);
				}
			}
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
				{
					return localPosition;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
			}
		}
	}
}
