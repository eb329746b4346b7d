/*
 * Colors the main and shadow images with either the active pair or the off pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsTiraja : MonoBehaviour
{
    public Color activeMain, activeShadow, offMain, offShadow;
    public Image main, shadow;
    public Text label;

    public void SetMode(bool _mode)
    {
        main.color = _mode ? activeMain : offMain;
        shadow.color = _mode ? activeShadow : offShadow;
    }
}
