/*
 * Keeps the buttons and labels of the pet unlock screen in step with the current Unlock instance,
 * checking every frame and calling SetActive only when a visibility changes. Share, Buy, Play and
 * Back are the button handlers: Play and Back resume the unlock sequence, and Buy replaces it with
 * the Dreamland object. The shared flag is cleared on enable and by Play and Back, and it lets
 * Share give way to Buy once Share has been used.
 */
using UnityEngine;
using UnityEngine.UI;

public class DreamlandButtons : MonoBehaviour
{
    public Text namet, namet2, name2, playText;

    public GameObject backButton;
    public GameObject buy, play, share, collect, continueIcon;

    /// <summary>
    /// Static cache of the Dreamland component used by Buy; it is set only when Buy creates a new
    /// one.
    /// </summary>
    public static Dreamland dreamland;

    private bool shared;

    private void OnEnable()
    {
        shared = false;
    }

    private void Update()
    {
        // Label text is set only when the labels become visible, not every frame.
        bool nameShow = Unlock.instance != null && Unlock.instance.shownPet >= 0;
        if (namet.gameObject.activeSelf != nameShow)
        {
            namet.gameObject.SetActive(nameShow);
            namet2.gameObject.SetActive(nameShow);
            name2.gameObject.SetActive(nameShow);
            if (nameShow)
            {
                namet.text = Localization.GetText(4);
                namet2.text = Store.GetPetName(Unlock.instance.shownPet);
                name2.text = Localization.GetText(Unlock.instance.sequence.newpet ? 27 : 28);
            }
        }

        // Play needs the unlock to be ready for a new pet and already collected. On the last step
        // of a sequence, the play label and Back button appear in place of the continue icon.
        bool playShow = Unlock.instance != null && Unlock.instance.readyForNew && Unlock.instance.collected;
        bool playTextShow = playShow && Unlock.instance.sequence.last;

        if (play.activeSelf != playShow)
        {
            play.SetActive(playShow);
            playText.gameObject.SetActive(playTextShow);
            continueIcon.gameObject.SetActive(!playTextShow);
        }

        if (backButton.activeSelf != playTextShow)
        {
            backButton.SetActive(playTextShow);
        }

        // Unlock.instance is tested first, so no Unlock is read once it is gone.
        bool shareShow = Unlock.instance != null && (!shared || Control.instance.coins.content < 100 || !Unlock.instance.sequence.origin.Equals(Unlock.Sequence.Origin.Unlocked))
            && Unlock.instance.readyForNew && Unlock.instance.sequence.newpet && Unlock.instance.collected;

        if (share.activeSelf != shareShow)
        {
            share.SetActive(shareShow);
        }

        if (Unlock.instance != null && Unlock.instance.sequence.origin.Equals(Unlock.Sequence.Origin.Unlocked))
        {
            // With 150 coins after sharing an Unlocked pet, share hides and buy shows. With 50
            // coins, share stays visible and buy stays hidden.
            bool buyShow = playShow && Control.instance.coins.content >= 100 && !shareShow && Unlock.instance.collected;

            if (buy.activeSelf != buyShow)
            {
                buy.SetActive(buyShow);

                if (buyShow)
                {
                    // The newly shown buy button becomes the transform held in
                    // Interface.instance.vibr.
                    Interface.instance.vibr = buy.transform;
                }
            }
        }
        else if (buy.activeSelf)
        {
            buy.SetActive(false);
        }

        bool collectShow = Unlock.instance != null && !Unlock.instance.collected;

        if (collect.activeSelf != collectShow)
        {
            collect.SetActive(collectShow);
        }

        // Escape only acts while the play button is visible.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Interface.instance.BackButton())
            {
                if (play.activeSelf)
                {
                    Back();
                }
            }
        }
    }

    public void Share()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);

        HShare.selected = Unlock.instance.shownPet;
        Interface.instance.Share(Unlock.instance.sequence.origin.Equals(Unlock.Sequence.Origin.Unlocked) ? Interface.ShareLocation.DreamLand : Interface.ShareLocation.Unlock, Unlock.instance.sequence.newpet);
        shared = true;
    }

    public void Buy()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);

        // The unlock object is destroyed first. The Dreamland object is loaded from the
        // "dreamland" resource only if Interface does not hold one yet.
        Destroy(Unlock.instance.gameObject);

        if (Interface.instance.dreamland == null)
        {
            Interface.instance.dreamland = Instantiate(Resources.Load("dreamland") as GameObject).GetComponent<Dreamland>();
            dreamland = Interface.instance.dreamland;
        }

        dreamland.Prepare();
    }

    public void Play()
    {
        shared = false;
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Unlock.instance.Continue(true);
    }

    public void Back()
    {
        shared = false;
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Unlock.instance.Continue(false);
    }
}
