using UnityEngine;

public class ShareColorize : MonoBehaviour
{
    public Color[] colors;
    private int current;

    /// <summary>
    /// Picks colour _index (-1 keeps the current one) and paints the camera with it.
    /// </summary>
    public void Colorize(int _index)
    {
        if (_index >= 0)
        {
            current = _index;
        }
        SetBackgroundColor();
    }

    public void SetBackgroundColor()
    {
        Camera.main.backgroundColor = colors[current];
    }
}
