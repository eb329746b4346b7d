// Stands in for Unity's KeyCode: the keys the game and host use (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
