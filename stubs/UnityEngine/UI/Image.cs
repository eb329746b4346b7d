// Stands in for Unity's UI Image: shows a Sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
