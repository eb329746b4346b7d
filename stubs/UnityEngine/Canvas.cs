// Stands in for Unity's Canvas: the root of a UI tree drawn by a camera.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
}
