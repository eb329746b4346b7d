// Stands in for Unity's CanvasGroup: fades and blocks input for a UI subtree.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
