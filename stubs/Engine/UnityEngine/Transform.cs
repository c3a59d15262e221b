// Stand-in for UnityEngine.Transform: local/world position, rotation and scale, and the parent/children tree
// (sibling order, Find by name or path, enumeration of the children).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPositionValue = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// This stub multiplies the local scales up the parent chain and ignores rotation.
			// Unity reads lossyScale from the world matrix, so the two differ for a rotated child
			// under a non-uniformly scaled parent.
			get { return ReferenceEquals(parentTransform, null) ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			// This stub applies scale, rotation and offset separately, so it never shears. Unity
			// applies the full localToWorldMatrix, which can shear a point under a rotated,
			// non-uniformly scaled parent.
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (!ReferenceEquals(t.parentTransform, null))
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform) || destroyed)
			{
				return;
			}
			for (var t = p; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't set a transform's parent to itself or to one of its children.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			SceneData scene = root.gameObject.sceneData;
			Detach();
			if (ReferenceEquals(p, null))
			{
				SceneManager.AddRoot(gameObject, scene);
			}
			else
			{
				parentTransform = p;
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
				localScaleValue = new Vector3(
					parentScale.x == 0f ? localScaleValue.x : worldScale.x / parentScale.x,
					parentScale.y == 0f ? localScaleValue.y : worldScale.y / parentScale.y,
					parentScale.z == 0f ? localScaleValue.z : worldScale.z / parentScale.z);
			}
			if (wasActive != gameObject.activeInHierarchy)
			{
				EngineLoop.Sync(gameObject);
			}
		}

		// Takes this transform out of its parent's children or out of its scene's roots.
		internal void Detach()
		{
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children.Remove(this);
				parentTransform = null;
			}
			else if (gameObject.sceneData != null)
			{
				gameObject.sceneData.roots.Remove(gameObject);
				gameObject.sceneData = null;
			}
		}

		public int GetSiblingIndex()
		{
			if (!ReferenceEquals(parentTransform, null))
			{
				return parentTransform.children.IndexOf(this);
			}
			return gameObject.sceneData != null ? gameObject.sceneData.roots.IndexOf(gameObject) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			if (!ReferenceEquals(parentTransform, null))
			{
				var list = parentTransform.children;
				list.Remove(this);
				list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
			}
			else if (gameObject.sceneData != null)
			{
				var list = gameObject.sceneData.roots;
				list.Remove(gameObject);
				list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), gameObject);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		// Finds a direct child by name, or a descendant by a path such as "A/B" (inactive ones too).
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (var child in t.children)
				{
					if (!child.destroyed && child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			// This stub walks a copy of the child list taken when the loop starts, so reparenting
			// inside the loop doesn't change what it visits. Unity's enumerator reads the live
			// children by index.
			return children.ToArray().GetEnumerator();
		}

		// Turns this Transform into a RectTransform (as Unity does when a UI component is added).
		internal void ReplaceWithRectTransform()
		{
			var rect = new RectTransform();
			rect.gameObject = gameObject;
			rect.localPositionValue = localPositionValue;
			rect.localRotationValue = localRotationValue;
			rect.localScaleValue = localScaleValue;
			rect.parentTransform = parentTransform;
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
			}
			foreach (var child in children)
			{
				child.parentTransform = rect;
				rect.children.Add(child);
			}
			children.Clear();
			parentTransform = null;
			gameObject.components[0] = rect;
			gameObject.transform = rect;
			destroyed = true;
		}
	}
}
