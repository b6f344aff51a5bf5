// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	//========================================================================================================================
	// Local position, rotation and scale under the parent; the world values follow the parent's.
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		private Transform parentTransform;
		private List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParent (value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParent (Transform value)
		{
			if (!ReferenceEquals (parentTransform, null))
				parentTransform.children.Remove (this);
			parentTransform = value;
			if (!ReferenceEquals (value, null))
				value.children.Add (this);
		}

		public Transform root { get { return ReferenceEquals (parentTransform, null) ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		public Transform FindChild (string name) { return children.Find (child => child.gameObject.name == name); }

		//========================================================================================================================
		public Vector3 position
		{
			get { return ReferenceEquals (parentTransform, null) ? localPosition : parentTransform.TransformPoint (localPosition); }
			set
			{
				if (ReferenceEquals (parentTransform, null))
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parentTransform.lossyScale;
				Vector3 local = Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3 (Divide (local.x, scale.x), Divide (local.y, scale.y), Divide (local.z, scale.z));
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals (parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals (parentTransform, null) ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		internal Vector3 lossyScale
		{
			get { return ReferenceEquals (parentTransform, null) ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 TransformPoint (Vector3 point)
		{
			// The stub scales by the product of the scales and then rotates. Unity applies the
			// full parent matrices, which give a different point when a rotated child sits under a
			// parent scaled unevenly.
			return position + rotation * Vector3.Scale (lossyScale, point);
		}

		private static float Divide (float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		//========================================================================================================================
		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler (eulers);
			else
				rotation = Quaternion.Euler (eulers) * rotation;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		// Moves along the object's own axes.
		public void Translate (Vector3 translation)
		{
			position = position + rotation * translation;
		}
	}
}
