/*
 * Keeps one object alive across scene loads that creates the analytics object from its prefab when
 * Legal.consented is true, destroys it when false, and spawns the consent dialog on request. Awake
 * runs that check once and passes it to Legal.Register; OnDestroy passes it to Legal.Forget.
 */
using UnityEngine;

namespace Belnoren
{
    public class BelnorenBeacon : MonoBehaviour
    {

        public static BelnorenBeacon instance;

        public GameObject gameAnalyticsPrefab;
        public GameObject consentPrefab;
        private GameObject gameAnalytics;

        void Awake()
        {
            // A later copy destroys itself, so the first instance stays the one in use.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);

            instance = this;

            ConsiderGameAnalytics();
            Legal.Register(ConsiderGameAnalytics);
        }

        void OnDestroy()
        {
            Legal.Forget(ConsiderGameAnalytics);
        }

        void ConsiderGameAnalytics()
        {
            if (gameAnalyticsPrefab != null && Legal.consented)
            {
                gameAnalytics = Instantiate(gameAnalyticsPrefab);
            }
            if (!Legal.consented && gameAnalytics != null)
            {
                Destroy(gameAnalytics);
            }
        }

        public void ShowConsent()
        {
            Instantiate(consentPrefab);
        }
    }
}
