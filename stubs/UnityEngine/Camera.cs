// Stands in for Unity's Camera: an orthographic 2D camera over the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);

        // The first live, enabled camera tagged "MainCamera", else the first live enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in EngineLoop.LiveObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Screen pixels (0,0 bottom left) to world units; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }
}
