/*
 * Runs the age and consent dialog: More16 swaps step1 for step2, and Less16, Yes and No each
 * record the choice through Legal, destroy the dialog and invoke the static onEnded callback if
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belnoren
{
	public class Consent : MonoBehaviour
	{

		public GameObject step1;
		public GameObject step2;
		public static System.Action onEnded;
		public Text[] texts;

		public void OnEnable()
		{
			ChargeTexts();
		}

		public void Less16()
		{
			Legal.HitMinor();
			// Unity defers Destroy to the end of the frame, so onEnded still runs.
			Destroy(gameObject);
			if(onEnded !=null)
			{
				onEnded();
			}
		}

		/// <summary>
		/// Takes Legal.consentText.content unless it is "n" and splits it on '$'. It uses part 1
		/// when language_option is 1 and part 0 otherwise. The chosen text is split on '|' into one
		/// piece per Text, so there must be at least texts.Length pieces. Example: "A|B$C|D" with
		/// language 1 gives "C" and "D".
		/// </summary>
		public void ChargeTexts()
		{
			string allText;
			if(Legal.consentText.content != "n")
			{
				string[] fullContent = Legal.consentText.content.Split('$');
				if (Localization.language_option.content == 1)
				{
					allText = fullContent[1];
				}
				else
				{
					allText = fullContent[0];
				}
			}
			else
			{
				allText = Localization.GetText("legal", 1, false);
			}
			
			string[] texts_string = allText.Split('|');
			for (int a = 0; a < texts.Length; a++)
			{
				texts[a].text = texts_string[a];
			}
		}

		public void More16()
		{
			step1.SetActive(false);
			step2.SetActive(true);
		}

		public void Yes()
		{
			Legal.HitConsent();
			Destroy(gameObject);
			if (onEnded != null)
			{
				onEnded();
			}
		}

		public void No()
		{
			Legal.HitNoConsent();
			Destroy(gameObject);
			if (onEnded != null)
			{
				onEnded();
			}
		}

		public void Privacy()
		{
			Application.OpenURL("http://studio.example/legal/privacy_hop.html");
		}
	}
}
