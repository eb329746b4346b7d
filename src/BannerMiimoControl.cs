/*
 * Spawns one character prefab under this object and gives it a breathing squash every frame, with
 * the shadow copying the character's scale. Setup must run before LateUpdate, which reads the
 * Character that Setup stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerMiimoControl : MonoBehaviour
{
    public Character character;
    public GameObject prefab;
    public Transform shadow;

    private float breatheTime = 0;
    /// <summary>
    /// Negative means the loop length is not yet known; LateUpdate fills it once from the time of
    /// the curve's last key.
    /// </summary>
    private float breatheLength = -1;

    public void Setup(int _id)
    {
        prefab = Control.instance.characterPrefabs[_id];
        GameObject theSquish = MonoBehaviour.Instantiate<GameObject>(prefab);

        theSquish.transform.SetParent(this.transform);
        theSquish.transform.localPosition = Vector3.zero;
        theSquish.transform.localScale = Vector3.one;
        SpriteRenderer sr = theSquish.GetComponent<SpriteRenderer>();
        // Raises the root renderer and each direct child renderer by 20 so the spawned sprites
        // draw above their usual order; deeper descendants keep theirs.
        sr.sortingOrder += 20;
        for(int x = 0; x < theSquish.transform.childCount; x++)
        {
            SpriteRenderer sr2 = theSquish.transform.GetChild(x).GetComponent<SpriteRenderer>();
            if(sr2 != null)
            {
                sr2.sortingOrder += 20;
            }
        }
        character = theSquish.GetComponent<Character>();
        character.store = true;
        character.storeFocus = true;
    }

    public void LateUpdate()
    {
        float xS = 1;
        float yS = 1;
        AnimationCurve ac = character.storeAnim;
        if (breatheLength < 0) breatheLength = ac.keys[ac.length-1].time;
        breatheTime = (breatheTime + Time.deltaTime) % breatheLength;
        xS = ac.Evaluate(breatheTime);
        // Y samples the curve half a loop ahead of x, so the two axes alternate. Example: with
        // length 2 and time 0.5, x reads the curve at 0.5 and y at 1.5.
        yS = ac.Evaluate((breatheTime + breatheLength*0.5f)%breatheLength);
        // The z scale acts as the base size and is never changed, so the squash does not compound
        // from frame to frame.
        character.transform.localScale = new Vector3(character.transform.localScale.z*xS, character.transform.localScale.z*yS, character.transform.localScale.z);
        shadow.localScale = character.transform.localScale;
    }
}
