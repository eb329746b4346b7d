// Stands in for Unity's SerializeReference: inspector marker for a field kept by reference.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeReference : Attribute
    {
    }
}
