using UnityEngine;
using UnityEngine.UI;

public class Tiraja_Bonus2 : Tiraja
{
	public static Tiraja_Bonus2 instance;
	public GameObject faster;
	public GameObject bonus;
	public GameObject earned;
	public Tiraja_IAP iap;

	public override void DoClick()
	{
		iap.DoClick();
	}

	public void Bought()
	{
		faster.SetActive(false);
		bonus.SetActive(false);
		earned.SetActive(true);
	}

	public override bool Refresh(bool _first, bool _priority = false)
	{
		instance = this;
		isButton = false;

		if (_first)
		{
			bonus.SetActive(true);

			faster.SetActive(iap.currentIndex == 74);
			earned.SetActive(false);

			// Shown only while the linked purchase banner is showing item 74 or the deer and that
			// item's prize has not been saved as claimed.
			shown = (iap.currentIndex == 74 && iap.shown && !SaveCentral.GetBool("treasure_prize")) || (iap.currentIndex == (int)Control.Characters.Deer && iap.shown && !SaveCentral.GetBool("deer_prize"));
		}
		return shown;
	}
}
