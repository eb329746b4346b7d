// Stands in for Unity's [CreateAssetMenu]: editor menu entry for a ScriptableObject; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
