using UnityEngine;

public class Slot : MonoBehaviour
{
    // Where a room item goes.
    public enum Type
    {
        Wall,
        Floor,
        Window,
        Furniture,
        WallObject,
        FloorObject
    }
}
