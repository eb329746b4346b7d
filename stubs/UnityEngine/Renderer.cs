// Stands in for Unity's Renderer: draws something with a material in a sorting order.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }
}
