/*
 * Initialize points the canvas at the main camera and shows only the panel at _panel; Close and
 * Buy both destroy the popup.
 */
using UnityEngine;

/// <summary>
/// Offers the sailor cat; one of two panel variants shows.
/// </summary>
public class SailorCatPopup : MonoBehaviour
{
    public Canvas canvas;
    public GameObject[] panels;

    public void Initialize(int _panel)
    {
        canvas.worldCamera = Camera.main;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == _panel);
        }
    }

    public void Close()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(gameObject);
    }

    public void Buy()
    {
        MelvovexAudio.WEvent("button_positive");
        // The popup is destroyed right after this call returns, whatever the purchase outcome.
        Purchases.instance.BuySailorCat();
        Destroy(gameObject);
    }
}
