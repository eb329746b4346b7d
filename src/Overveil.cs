/*
 * Fades the veil image in, has Interface.FullVeil swap screens at full cover, then fades it out,
 * all in one coroutine. Show sets Interface's static previous and next before the run starts, and
 * showing stays true until the fade-out ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Overveil : MonoBehaviour
{
    public Image veil;

    private const float fadeDuration = 0.25f;
    private bool showing;

    /// <summary>
    /// Covers the screen, swaps screens through Interface.FullVeil, then uncovers; a second call
    /// while the veil is running is ignored.
    /// </summary>
    public void Show(Interface.VeilInterfaces _previous, Interface.VeilInterfaces _next)
    {
        if (showing)
        {
            return;
        }
        showing = true;
        Interface.previous = _previous;
        Interface.next = _next;
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        veil.gameObject.SetActive(true);
        // At 60 frames a second each step adds about 0.067 of alpha, so the fade takes about 15
        // frames and can stop short of 1, hence SetAlpha(1f) after it.
        for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
        {
            SetAlpha(t / fadeDuration);
            yield return null;
        }
        SetAlpha(1f);
        Interface.instance.FullVeil();
        yield return null;
        for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
        {
            SetAlpha(1f - t / fadeDuration);
            yield return null;
        }
        veil.gameObject.SetActive(false);
        showing = false;
    }

    private void SetAlpha(float _alpha)
    {
        veil.color = new Color(veil.color.r, veil.color.g, veil.color.b, Mathf.Clamp01(_alpha));
    }
}
