// Stands in for Unity's SpriteRenderer: draws a Sprite tinted by a color.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
