// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world position,
// rotation and scale). World = parent position + parent rotation * (parent lossyScale * local).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        [System.NonSerialized] internal Transform par;
        [System.NonSerialized] internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => par == null ? lp : par.TransformPoint(lp);
            set => lp = par == null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform parent { get => par; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        /// <summary>
        /// Only direct children are matched by exact name; Unity's Find also takes a
        /// slash-separated path to reach deeper descendants.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform k in kids) if (k.go.name == n) return k;
            return null;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.par) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            Engine.Refresh(go);
        }

        // Re-link without lifecycle or position change.
        internal void Link(Transform p)
        {
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// This reads and writes localPosition directly, unlike Unity, where anchoredPosition is
        /// measured from the anchor reference point and so follows the anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector3 anchoredPosition3D { get => lp; set => lp = value; }
    }
}
