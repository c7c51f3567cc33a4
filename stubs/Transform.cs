// Stand-in for UnityEngine.Transform and RectTransform: parent/children, Find("a/b"), local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentField == null ? m_LocalPosition : parentField.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? m_LocalRotation : parentField.rotation * m_LocalRotation;
            set => m_LocalRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform p = parentField; p != null; p = p.parentField) s = Vector3.Scale(s, p.m_LocalScale);
                return s;
            }
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public void Translate(Vector3 v) => position += v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(System.Math.Clamp(index, 0, parentField.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentField) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            SetParentQuiet(p, worldPositionStays);
            if (p != null && p.gameObject.inScene) foreach (Transform t in Tree()) t.gameObject.EnterScene();
            Driver.Refresh(gameObject);
        }

        internal void SetParentQuiet(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// This transform and all its descendants, depth first.
        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.Tree()) yield return d;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Rect rect => new Rect(-m_SizeDelta.x * m_Pivot.x, -m_SizeDelta.y * m_Pivot.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}
