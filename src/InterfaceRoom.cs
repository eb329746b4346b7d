/*
 * Passes each room button on to Interface, Store and Back after a button sound; the chest count
 * changes only when ChestButtonConfig is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The room's buttons: chests (with the count), shop, pet store and back to the game.
/// </summary>
public class InterfaceRoom : MonoBehaviour
{
    public static InterfaceRoom instance;

    public Text chestNumber;

    void Awake()
    {
        instance = this;
    }

    public void ChestButtonConfig()
    {
        // Sums every theme's chests, counting a never-set theme's -1 as zero, so counts 1, -1 and
        // 2 give 3.
        chestNumber.text = GotchiStats.ChestsLeft().ToString();
    }

    public void ChestButton()
    {
        Interface.instance.ChestsPopup(1);
    }

    public void ShopButton()
    {
        Interface.instance.ShopFromRoom();
    }

    public void StoreButton()
    {
        MelvovexAudio.WEvent("button_positive");
        Interface.instance.overveil.Show(Interface.VeilInterfaces.Room, Interface.VeilInterfaces.Miimos);
    }

    public void BackButton()
    {
        MelvovexAudio.WEvent("button_positive");
        Interface.instance.RoomToGame();
    }
}
