using UnityEngine;

/// <summary>
/// The pet's room; the first visit gives the starting objects (the catalogue's theme None items).
/// </summary>
public class Room : MonoBehaviour
{
    public void DoStart()
    {
        if (!GotchiStats.initializedObjects.content)
        {
            foreach (HappygotchiMeta meta in GotchiStats.allMetas)
            {
                if (meta.theme == HappygotchiMeta.Theme.None)
                {
                    meta.pref.SetValue(0);
                }
            }
            GotchiStats.initializedObjects.SetValue(true);
        }
    }
}
