// Stands in for Unity's Transform: position, rotation and scale in a parent/children hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition = new Vector3(0f, 0f, 0f);
        public Quaternion localRotation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException.
        /// </summary>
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
            if (ReferenceEquals(p, parentTransform)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;

            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }

            bool now = gameObject.activeInHierarchy;
            if (was != now && gameObject.IsLive)
            {
                if (now) EngineLoop.Activate(gameObject);
                else EngineLoop.Deactivate(gameObject);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : Mul(parentTransform.rotation, localRotation); }
            set { localRotation = parentTransform == null ? value : Mul(Inverse(parentTransform.rotation), value); }
        }

        /// <summary>
        /// Multiplies the local scales axis by axis and ignores rotation, so the result can differ
        /// from Unity's, which comes from the world matrix, when a parent with uneven scale holds a
        /// rotated child.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 v)
        {
            Vector3 s = new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
            Vector3 r = Rotate(localRotation, s);
            Vector3 p = new Vector3(r.x + localPosition.x, r.y + localPosition.y, r.z + localPosition.z);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 v = parentTransform == null ? w : parentTransform.InverseTransformPoint(w);
            Vector3 d = new Vector3(v.x - localPosition.x, v.y - localPosition.y, v.z - localPosition.z);
            Vector3 r = Rotate(Inverse(localRotation), d);
            return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = Mul(localRotation, Euler(xAngle, yAngle, zAngle));
        }

        // Engine use: moves this transform's place in the hierarchy to another transform (Transform -> RectTransform).
        internal void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localRotation = localRotation;
            t.localScale = localScale;
            t.parentTransform = parentTransform;
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            t.children = children;
            foreach (Transform c in children) c.parentTransform = t;
            children = new List<Transform>();
            parentTransform = null;
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0f)), Inverse(q));
            return new Vector3(r.x, r.y, r.z);
        }

        // Unity's order: around z, then x, then y.
        static Quaternion Euler(float x, float y, float z)
        {
            float d = (float)System.Math.PI / 360f;
            Quaternion qx = new Quaternion((float)System.Math.Sin(x * d), 0f, 0f, (float)System.Math.Cos(x * d));
            Quaternion qy = new Quaternion(0f, (float)System.Math.Sin(y * d), 0f, (float)System.Math.Cos(y * d));
            Quaternion qz = new Quaternion(0f, 0f, (float)System.Math.Sin(z * d), (float)System.Math.Cos(z * d));
            return Mul(Mul(qy, qx), qz);
        }
    }
}
