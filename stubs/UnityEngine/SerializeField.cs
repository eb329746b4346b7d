// Stands in for Unity's SerializeField: inspector marker; the Resources JSON loader fills such private fields too.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
