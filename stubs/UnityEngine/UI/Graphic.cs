// Stands in for Unity's UI Graphic: a colored UI element on a RectTransform.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Material material;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
