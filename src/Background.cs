using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject floor;
    public ShareColorize colorize;

    /// <summary>
    /// Shows the floor only for the game and paints the camera with the current colour.
    /// </summary>
    public void Prepare(bool _game)
    {
        floor.SetActive(_game);
        colorize.SetBackgroundColor();
    }
}
