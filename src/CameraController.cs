using UnityEngine;

public static class CameraController
{
    // Dreamland shows a wider view than the game.
    private const float wideFactor = 1.16f;
    private static float normalSize = -1f;

    public static bool IsNotch()
    {
        return false;
    }

    // The game's size is read once, so changing twice does not widen twice.
    private static float NormalSize()
    {
        if (normalSize < 0f)
        {
            normalSize = Camera.main.orthographicSize;
        }
        return normalSize;
    }

    public static void ChangeOrthographicSize()
    {
        Camera.main.orthographicSize = NormalSize() * wideFactor;
    }

    public static void RevertOrthographicSize()
    {
        Camera.main.orthographicSize = NormalSize();
    }
}
