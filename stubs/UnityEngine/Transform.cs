// Stand-in for the Unity engine's Transform: a parent/child hierarchy with local position,
// rotation and scale, and world values derived through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Vector3 ownLocalPosition = Vector3.zero;
		private Quaternion ownLocalRotation = Quaternion.identity;
		private Vector3 ownLocalScale = Vector3.one;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return ownLocalPosition; }
			set { ownLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return ownLocalRotation; }
			set { ownLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return ownLocalScale; }
			set { ownLocalScale = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? ownLocalPosition : parentTransform.TransformPoint(ownLocalPosition); }
			set { ownLocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownLocalRotation : parentTransform.rotation * ownLocalRotation; }
			set { ownLocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? ownLocalScale : Vector3.Scale(parentTransform.lossyScale, ownLocalScale); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		/// <summary>
		/// Re-parenting keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				// The local scale is kept, so the world scale changes under a scaled parent;
				// Unity's parent setter keeps the world scale as well.
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 scale = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				ownLocalRotation = ownLocalRotation * Quaternion.Euler(eulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			}
		}
	}
}
