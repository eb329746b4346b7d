/*
 * Fills a chest popup with the number of chests left and passes its close and tap actions on to
 * the Interface singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestPopup : MonoBehaviour
{
    public Text chestPopupNumber;
    public Text chestPopupText;
    public Canvas canvas;

    public void DoStart()
    {
        canvas.worldCamera = Camera.main;
        int num = GotchiStats.ChestsLeft();
        string numS = num.ToString();

        chestPopupNumber.text = numS;
        // The count is joined to the localized text by a space, and the last argument tells
        // whether more than one chest remains.
        chestPopupText.text = numS + ' ' + Localization.GetText("open_chest", 2, num > 1);
    }

    public void Close()
    {
        Interface.instance.CloseChestPopup();
    }

    public void TapChest()
    {
        Interface.instance.OpenChestFromPopup();
    }
}
