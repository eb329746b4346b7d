/*
 * Photo sets the flash to opaque white, and Update fades its alpha linearly over flashDuration,
 * then hides it. At 0.1 seconds left, alpha is 0.4. ShareVeil only shows or hides the separate
 * veil.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashFX : MonoBehaviour
{
    public Image flash;
    public GameObject veil;

    private const float flashDuration = 0.25f;
    private float flashTime;

    /// <summary>
    /// A white flash that fades out, as for a photo.
    /// </summary>
    public void Photo()
    {
        flashTime = flashDuration;
        flash.color = new Color(1f, 1f, 1f, 1f);
        flash.gameObject.SetActive(true);
    }

    public void ShareVeil(bool _mode)
    {
        veil.SetActive(_mode);
    }

    void Update()
    {
        if (flashTime > 0f)
        {
            flashTime -= Time.deltaTime;
            flash.color = new Color(1f, 1f, 1f, Mathf.Clamp01(flashTime / flashDuration));
            // The object is hidden only once the timer reaches zero, so a new Photo call during a
            // fade restarts it at full alpha.
            if (flashTime <= 0f)
            {
                flash.gameObject.SetActive(false);
            }
        }
    }
}
