using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pet store: picks one of the owned pets and leads to the room, the shop and the chests.
/// </summary>
public class Store : MonoBehaviour
{
    public static Store instance;

    public GameObject holder;
    public GameObject safeAreaHolder;
    public Text petName;

    void Awake()
    {
        instance = this;
    }

    public void Initiate()
    {
        holder.SetActive(true);
        safeAreaHolder.SetActive(true);
        petName.text = GetPetName(Control.characterIndex.content);
    }

    public static string GetPetName(int _pet)
    {
        return Localization.GetText("pets", _pet);
    }

    /// <summary>
    /// Selects a pet the player owns; locked pets are ignored.
    /// </summary>
    public void Pick(int _pet)
    {
        if (Purchases.unlocked.prefs[_pet].content < 0)
        {
            return;
        }
        MelvovexAudio.WEvent("button_positive");
        Control.characterIndex.SetValue(_pet);
        HShare.selected = _pet;
        petName.text = GetPetName(_pet);
    }

    public void Back()
    {
        Interface.instance.GoStore();
    }

    public void Room()
    {
        MelvovexAudio.WEvent("button_positive");
        Interface.instance.FromStoreToHappyGotchi();
    }

    public void Shop()
    {
        MelvovexAudio.WEvent("button_positive");
        Interface.instance.ShopFromMiimoStore();
    }

    public void Chest()
    {
        Interface.instance.ChestsPopup(4);
    }
}
