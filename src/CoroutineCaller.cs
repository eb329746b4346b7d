using UnityEngine;

/// <summary>
/// An empty object that static code runs its coroutines on; the caller destroys it when done.
/// </summary>
public class CoroutineCaller : MonoBehaviour
{
    public static CoroutineCaller Create()
    {
        GameObject go = new GameObject ("CoroutineCaller");
        return go.AddComponent<CoroutineCaller> ();
    }
}
