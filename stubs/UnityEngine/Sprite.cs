// Stands in for Unity's Sprite: an image asset; here only a named placeholder (no pixels).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
