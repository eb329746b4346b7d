/*
 * Holds a graphic, a canvas group and a flag for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearTool : MonoBehaviour
{
    public bool napply;
    public Graphic graphic;
    public CanvasGroup cgroup;
}
