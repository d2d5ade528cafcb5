// Stand-in for UnityEngine's Transform and RectTransform: the object tree, positions, rotations and scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTF;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal void CopyLocal(Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
			localScl = from.localScl;
		}

		public Transform parent
		{
			get { return parentTF; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentTF == null ? this : parentTF.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			Engine.TrackActive(gameObject, () =>
			{
				if (parentTF != null)
				{
					parentTF.children.Remove(this);
				}
				parentTF = p;
				if (p != null)
				{
					p.children.Add(this);
				}
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		/// <summary>
		/// Every root transform gives 0 in this stub, whereas Unity returns its index among the
		/// scene's root objects.
		/// </summary>
		public int GetSiblingIndex()
		{
			return parentTF == null ? 0 : parentTF.children.IndexOf(this);
		}

		/// <summary>
		/// On a root transform this stub does nothing, whereas Unity reorders the scene's root
		/// objects.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (parentTF == null)
			{
				return;
			}
			List<Transform> list = parentTF.children;
			list.Remove(this);
			list.Insert(System.Math.Clamp(index, 0, list.Count), this);
		}

		public Transform Find(string path)
		{
			return FindPath(this, path, false);
		}

		public Transform FindChild(string path)
		{
			return FindPath(this, path, false);
		}

		internal static Transform FindPath(Transform start, string path, bool fromSelf)
		{
			string[] parts = path.Split('/');
			int i = 0;
			if (fromSelf)
			{
				if (start.name != parts[0])
				{
					return null;
				}
				i = 1;
			}
			Transform cur = start;
			for (; i < parts.Length && cur != null; i++)
			{
				Transform next = null;
				foreach (Transform child in cur.children)
				{
					if (child.name == parts[i])
					{
						next = child;
						break;
					}
				}
				cur = next;
			}
			return cur;
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentTF == null ? localPos : parentTF.TransformPoint(localPos); }
			set { localPos = parentTF == null ? value : parentTF.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTF == null ? localRot : parentTF.rotation * localRot; }
			set { localRot = parentTF == null ? value : Quaternion.Inverse(parentTF.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTF == null ? localScl : Vector3.Scale(parentTF.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTF == null ? p : parentTF.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (parentTF == null ? point : parentTF.InverseTransformPoint(point)) - localPos;
			p = Quaternion.Inverse(localRot) * p;
			return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self)
			{
				localRot = localRot * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Both anchored positions are plain localPosition in this stub, ignoring anchors and
		/// pivot. Unity measures them from the anchor reference point, so they match localPosition
		/// only when that point lies at the parent's pivot.
		/// </summary>
		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
