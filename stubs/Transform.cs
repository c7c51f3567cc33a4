// Stand-in for UnityEngine.Transform and RectTransform: parent/children, Find("a/b"), local and world position, scale
// (rotation is kept but does not move children: the scripts only turn belt sprites).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => parentField == null ? m_LocalPosition : parentField.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        /// <summary>
        /// lossyScale is internal here, so it cannot be read from outside this assembly, while
        /// Unity's Transform exposes it publicly.
        /// </summary>
        internal Vector3 lossyScale => parentField == null ? m_LocalScale : Vector3.Scale(m_LocalScale, parentField.lossyScale);

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = p - position;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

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
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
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

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// Centred on the object (the pivot is always the middle).
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }
}
