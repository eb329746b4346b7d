/*
 * Spins the graphic clockwise around Z at 500 degrees per second.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public Transform graphic;

    private void Update()
    {
        graphic.Rotate(0, 0, -500 * Time.smoothDeltaTime);
    }
}
