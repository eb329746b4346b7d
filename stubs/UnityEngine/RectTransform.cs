// Stands in for Unity's RectTransform: a UI Transform with anchors, pivot and size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // Kept as the local position's x/y (anchors are taken as meeting at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                float w = sizeDelta.x, h = sizeDelta.y;
                RectTransform p = parentTransform as RectTransform;
                if (p != null)
                {
                    Rect pr = p.rect;
                    w += (anchorMax.x - anchorMin.x) * pr.width;
                    h += (anchorMax.y - anchorMin.y) * pr.height;
                }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - sizeDelta.x * pivot.x, a.y - sizeDelta.y * pivot.y);
            }
            set
            {
                Vector2 cur = offsetMin;
                float dx = value.x - cur.x, dy = value.y - cur.y;
                sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * (1f - pivot.x), a.y + dy * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + sizeDelta.x * (1f - pivot.x), a.y + sizeDelta.y * (1f - pivot.y));
            }
            set
            {
                Vector2 cur = offsetMax;
                float dx = value.x - cur.x, dy = value.y - cur.y;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * pivot.x, a.y + dy * pivot.y);
            }
        }
    }
}
