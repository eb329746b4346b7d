using UnityEngine;

public class Scenario : MonoBehaviour
{
    public static Scenario instance;

    // Half the playfield width in world units.
    public static float limitX = 4.75f;

    // The game's background; normalBackground is the menu one (the same object when the game uses it).
    public Background background;
    public Background normalBackground;

    void Awake()
    {
        instance = this;
    }
}
