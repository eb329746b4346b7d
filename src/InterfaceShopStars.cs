/*
 * Runs the star-pack shop screen, refreshing it every time the object is enabled: backgrounds get
 * gradient materials, labels get localized text and pack quantities, and price labels get store
 * prices. The textos list has fixed slots: 0–2 hold localized headings, 3–8 hold pack quantities
 * and 9 holds the coin count. UpdateStars plays a cue when coins rise to 100 or more from below
 * 100. Buttons pass their work to the Purchases and InterfaceShop singletons, and instance is
 * assigned in Start.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class InterfaceShopStars : MonoBehaviour {

    public static InterfaceShopStars instance;

    public List<GameObject> textos;
    public List<GameObject> starsPrices;
    public List<GameObject> backgrounds;

    public Color[] coloresFondo;
    public Material grad;

    public Transform moneyTransform;

    /// <summary>
    /// Starts at 9999 so the first UpdateStars call never counts as crossing 100. Example: 80 then
    /// 120 plays "buy_available", but 150 then 120 does not.
    /// </summary>
    int lastStars=9999;

    public void OnEnable(){
        loadBackgrounds();
        loadTexts();
        loadPrices();
    }

    void Start () {
        instance = this;
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void loadBackgrounds(){
        for (int i = 0; i < backgrounds.Count; i++){
            // Each background gets its own copy, so setting colours leaves the shared grad asset
            // unchanged. Top corners use coloresFondo[0] and bottom corners use [1].
            Material b = GameObject.Instantiate(grad);
            b.SetColor("_ColorUL", coloresFondo[0]);
            b.SetColor("_ColorUR", coloresFondo[0]);
            b.SetColor("_ColorDL", coloresFondo[1]);
            b.SetColor("_ColorDR", coloresFondo[1]);
            backgrounds[i].GetComponent<Image>().material = b;
        }
    }

    void loadTexts()
    {
        for (int i = 0; i < 3; i++)
        {
            textos[i].GetComponent<Text>().text = Localization.GetText("themes", i, false);
        }

        for (int i = 3; i < 9; i++)
        {
            // Slot i shows starsQty[i-3], so slot 3 shows pack 0.
            textos[i].GetComponent<Text>().text = Purchases.instance.starsQty[i-3] + " " + Localization.GetText("themes", 2, false);
        }

        UpdateStars();
    }

    public void UpdateStars(){
        bool wasBelowHundred=false;

        if(lastStars<100){
            wasBelowHundred=true;
        }

        lastStars = Control.instance.coins.content;

        textos[9].GetComponent<Text>().text = Control.instance.coins.content.ToString();

        if (lastStars >= 100 && wasBelowHundred){
            MelvovexAudio.WEvent("buy_available", 0f, 1f, 1f);
        }
    }

    void loadPrices(){
        for (int i = 0; i < 6; i++){
            // When a pack has no price yet, its label falls back to a localized placeholder.
            if (Purchases.instance.GetStarPackPrice(i) != null){
                starsPrices[i].GetComponent<Text>().text = Purchases.instance.GetStarPackPrice(i);
            }
            else{
                starsPrices[i].GetComponent<Text>().text = Localization.GetText(29, false);
            }
        }
    }

    public void buyStars(int n){
        MelvovexAudio.WEvent("button_positive", 0f, 1f, 1f);

        Purchases.instance.BuyStars(n);
        textos[9].GetComponent<Text>().text = Control.instance.coins.content.ToString();
    }

    public void Back(){
        InterfaceShop.instance.Back();
    }

	public void SwitchToChests(){
        MelvovexAudio.WEvent("button_positive", 0f, 1f, 1f);
        InterfaceShop.instance.SwitchToChests(HappygotchiMeta.Theme.Generic,true);
    }
}
