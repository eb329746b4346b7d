// Stands in for Unity's UI Button: a clickable UI element (the host taps methods directly).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
