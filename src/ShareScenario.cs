/*
 * Holds inspector-set background and banner colors and a ShareColorize reference.
 */
using UnityEngine;

public class ShareScenario : MonoBehaviour
{
    public Color backColor, bannerColor;
    public ShareColorize colorize;
}
