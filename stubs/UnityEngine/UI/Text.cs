// Stands in for Unity's UI Text: shows a string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
