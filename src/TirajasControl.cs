using UnityEngine;

public class TirajasControl : MonoBehaviour
{
    public static TirajasControl instance;

    // 0 Pinata, 1 Bonus2, 2 Dreamland, 3 Try, 4 Store, 5 IAP, 6 TryText.
    public Tiraja[] tirajas;

    // Bonus2 reads the IAP banner's state and TryText the Try banner's, so those refresh first.
    private static readonly int[] order = { 0, 5, 1, 2, 3, 4, 6 };
    private const int iapIndex = 5;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// At game end: a fresh pick for every banner; the banners that answer true are shown.
    /// </summary>
    public void Trigger()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < order.Length; i++)
        {
            Show(order[i], tirajas[order[i]].Refresh(true));
        }
    }

    /// <summary>
    /// Back on the game-over screen: the banners update without a fresh pick.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < order.Length; i++)
        {
            Show(order[i], tirajas[order[i]].Refresh(false));
        }
    }

    /// <summary>
    /// Shows the banner again from its start.
    /// </summary>
    public void Reappear(int _index)
    {
        Show(_index, false);
        Show(_index, true);
    }

    // Each banner's own object is toggled; the IAP banner's holder is toggled instead.
    private void Show(int _index, bool _mode)
    {
        GameObject g = (_index == iapIndex) ? tirajas[_index].transform.parent.gameObject : tirajas[_index].gameObject;
        if (g.activeSelf != _mode)
        {
            g.SetActive(_mode);
        }
    }
}
