// Stand-in for the Unity engine (UnityEngine): not the real package. Transform without rotation (position, scale, hierarchy) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get => parentT; set => SetParent(value); }
		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			set => localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x != 0 ? a.x / b.x : 0, b.y != 0 ? a.y / b.y : 0, b.z != 0 ? a.z / b.z : 0);

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Engine.ChangeActive(gameObject, () =>
			{
				parentT?.children.Remove(this);
				parentT = p;
				p?.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				localScale = parentT == null ? scale : Divide(scale, parentT.lossyScale);
			}
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t?.children.Find(c => c.name == part);
			}
			return t;
		}

		// AddComponent<RectTransform>: the object's transform becomes a RectTransform in place.
		internal static RectTransform MakeRect(GameObject go)
		{
			Transform old = go.transform;
			RectTransform r = new RectTransform { gameObject = go, localPosition = old.localPosition, localScale = old.localScale, parentT = old.parentT };
			r.children.AddRange(old.children);
			old.children.ForEach(c => c.parentT = r);
			if (old.parentT != null)
			{
				old.parentT.children[old.parentT.children.IndexOf(old)] = r;
			}
			old.destroyed = true;
			go.components[0] = go.transform = r;
			return r;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

		public void GetWorldCorners(Vector3[] corners)
		{
			Vector3 p = position, s = lossyScale;
			// Corners are taken around the position as the centre, since this stub has no pivot,
			// anchors or rotation; Unity places them by the pivot and rotation.
			float w = sizeDelta.x * s.x / 2, h = sizeDelta.y * s.y / 2;
			corners[0] = new Vector3(p.x - w, p.y - h, p.z);
			corners[1] = new Vector3(p.x - w, p.y + h, p.z);
			corners[2] = new Vector3(p.x + w, p.y + h, p.z);
			corners[3] = new Vector3(p.x + w, p.y - h, p.z);
		}
	}
}
