/*
 * Each frame this works out which pinata buttons to show from the Pinata's state and the coin
 * balance, and changes an object only when its state differs. While no pinata is current, a star
 * counter is shown and scaled in along an animation curve. The button handlers pass on to Pinata
 * and Interface.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinataButtons : MonoBehaviour
{
    public Pinata pinata;
    public GameObject back, buyJackpot, collect;
    public Text current;

    float timeShowMoney = 0f;
    public AnimationCurve appear;

    void Update()
    {
        // timeShowMoney grows while the counter is shown and resets to 0 otherwise, so the appear
        // curve plays again from its start each time the counter reappears.
        bool showStarsMenu = !pinata.currentPinata;
        if (showStarsMenu)
        {
            string next = pinata.currentStars.ToString ();
            // Comparing first means the text is reassigned only when the star count changes.
            if (current.text != next)
            {
                current.text = next;
            }

            timeShowMoney += Time.deltaTime;
            current.transform.parent.localScale = Vector3.one * appear.Evaluate (timeShowMoney);
        }
        else
        {
            timeShowMoney = 0f;
        }

        if (current.transform.parent.gameObject.activeSelf != showStarsMenu)
        {
            current.transform.parent.gameObject.SetActive (showStarsMenu);
        }

        bool backShow = !pinata.currentPinata && pinata.collected;
        if (back.activeSelf != backShow)
        {
            back.SetActive (backShow);
            // A newly shown button is handed to Interface.vibr; when several appear in the same
            // frame, the last one checked wins.
            if (backShow)
                Interface.instance.vibr = back.transform;
        }

        // Buying the jackpot also needs at least 100 coins.
        bool buyShow = !pinata.currentPinata && pinata.collected && Control.instance.coins.content >= 100;
        if (buyJackpot.activeSelf != buyShow)
        {
            buyJackpot.SetActive (buyShow);
            if (buyShow)
                Interface.instance.vibr = buyJackpot.transform;
        }

        bool collectShow = !pinata.currentPinata && !pinata.collected;
        if (collect.activeSelf != collectShow)
        {
            collect.SetActive (collectShow);
            if (collectShow)
                Interface.instance.vibr = collect.transform;
        }
    }

    public void Collect()
    {
        pinata.CollectButton ();
    }

    public void Back()
    {
        Interface.instance.BackPinata ();
    }

    public void Buy()
    {
        Interface.instance.PinataToDreamland ();
    }
}
