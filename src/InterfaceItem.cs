/*
 * Draws one tile of the room interface, which shows either an item or a category taken from the
 * room's currentMetas. Setting current picks the meta by index and forces a full Refresh; a
 * negative index only clears it. Refresh sets tints, icons and backgrounds from the meta's in-use
 * flag, rarity and pref content and from the room's browse mode. The costly part reruns only when
 * forced or when the in-use or unlocked flag has changed since the last call.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterfaceItem : MonoBehaviour
{
    public RectTransform rectTransform;
    public Image rend;
    public Image categoryRend;
    public Image cursor;

    public Image itemBackground;
    public Image categoryBackground;

    public Image checkIcon;
    public Image rarityIcon;
    public Image newIcon;

    public Image velo;
    public Image candado;

    public bool newItem;
    public bool unlocked;

    public int rarity;
    public Color rarity1;
    public Color rarity2;
    public Color rarity3;
    public Color colorVelo;

    /// <summary>
    /// Starts at -1, meaning no meta is shown.
    /// </summary>
    private int m_current = -1;
    public int current
    {
        get
        {
            return m_current;
        }
        set
        {
            // Clearing skips Refresh, since Refresh reads currentMeta without checking for null.
            if(value < 0)
            {
                currentMeta = null;
                m_current = value;
            }
            else if(value != m_current || currentMeta != room.currentMetas[value])
            {
                currentMeta = room.currentMetas[value];
                m_current = value;
                Refresh(true);
            }
        }
    }

    [System.NonSerialized]
    public bool isCategory;

    [System.NonSerialized]
    public HappygotchiMeta currentMeta;
    public InterfaceRoom room;

    bool lastUnlocked;
    bool lastOnUse;

    public bool debug;

    /// <summary>
    /// Outside category browsing and category tiles, an item is usable only when it is not in use
    /// and its pref content is non-negative. This matches the condition under which Refresh hides
    /// the lock overlay.
    /// </summary>
    public bool interactable
    {
        get
        {
            if(currentMeta == null)
            {
                return false;
            }
			if (InterfaceRoom.instance.browseMode == InterfaceRoom.BrowseMode.Categories)
			{
				return true;
			}
            if (isCategory)
            {
                return true;
            }
            return !currentMeta.onUse && currentMeta.pref.content >= 0;
        }
    }

    public void Refresh(bool _force = false)
    {
        debug = currentMeta.onUse;
        // The cached lastOnUse lets repeated calls skip the recolouring until the meta's in-use
        // flag flips.
        if(_force || lastOnUse != currentMeta.onUse)
        {
            rend.color = currentMeta.onUse ? 
            new Color(1, 1, 1, 0.5f) : 
            Color.white;

            lastOnUse = currentMeta.onUse;

            checkIcon.color = currentMeta.onUse ? Color.white : new Color(1,1,1,0);

            // Category mode shows the category background and sprite and hides the item ones. Item
            // mode does the reverse, with the item sprite at half alpha while in use.
            if(InterfaceRoom.instance.browseMode == InterfaceRoom.BrowseMode.Categories)
            {
                categoryBackground.color = new Color(1, 1, 1, 1);
				itemBackground.color = new Color(1, 1, 1, 0);
				rend.color = new Color(1, 1, 1, 0);
				categoryRend.color = new Color(1, 1, 1, 1);
			}
			else
			{
                categoryBackground.color = new Color(1, 1, 1, 0);
				itemBackground.color = new Color(1, 1, 1, 1);
                rend.color = currentMeta.onUse ?
				new Color(1, 1, 1, 0.5f) :
				Color.white;
				categoryRend.color = new Color(1, 1, 1, 0);
			}

            if(currentMeta != null)
            {
                rarity = (int)currentMeta.rarity;
            }
            else
            {
                rarity = 0;
            }


            if(rarity == 0)
            {
                rarityIcon.color = new Color(1, 1, 1, 0);
            }
			else if (rarity == 1)
			{
				rarityIcon.color = rarity1;
			}
			else if (rarity == 2)
			{
				rarityIcon.color = rarity2;
			}
			else if (rarity == 3)
			{
				rarityIcon.color = rarity3;
			}

            // The lock overlay appears only in item mode for a meta with a pref whose content is
            // negative. It also hides the rarity icon set above.
            if(currentMeta.pref == null || currentMeta.pref.content >= 0 || InterfaceRoom.instance.browseMode == InterfaceRoom.BrowseMode.Categories)
            {
                velo.color = new Color(1, 1, 1, 0);
                candado.color = new Color(1, 1, 1, 0);
            }
            else
            {
                velo.color = colorVelo;
                candado.color = new Color(1, 1, 1, 1);
                rarityIcon.color = new Color(1, 1, 1, 0);
            }
        }

        // This uses the tile's own newItem flag, not the meta's, and runs on every call regardless
        // of force.
        if(newItem)
        {
            newIcon.color = Color.white;
        }
        else
        {
            newIcon.color = new Color(1, 1, 1, 0);
        }

        if(_force || lastUnlocked != currentMeta.unlocked)
        {
			// When unlocked, the colour chosen above is kept; otherwise the sprite is drawn as a
			// black silhouette.
			if (currentMeta.unlocked == true)
			{
				rend.color = rend.color;
			}
			else
			{
				rend.color = Color.black;
			}
            lastUnlocked = currentMeta.unlocked;
        }
    }
}
