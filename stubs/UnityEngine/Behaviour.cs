// Stands in for Unity's Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.IsLive && !destroyed && owner.activeInHierarchy)
                {
                    if (value) EngineLoop.Enable(mb);
                    else EngineLoop.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && owner != null && owner.activeInHierarchy; }
        }
    }
}
