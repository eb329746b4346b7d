using UnityEngine;
using UnityEngine.UI;

public class Tiraja_IAP : Tiraja
{
	// The character this banner offers for purchase (Control.Characters), -1 none.
	[HideInInspector]
	public int currentIndex = -1;
	[HideInInspector]
	public bool bought;
	public GameObject playButton;
	public GameObject buyButton;

	// Bonus2 pays a prize for the deer bought from this banner.
	private const int deerIndex = (int)Control.Characters.Deer;
	private const int deerBonus = 100;

	public override void DoClick()
	{
		if (bought)
		{
			Control.characterIndex.SetValue(currentIndex);
			Interface.instance.NewGame();
		}
		else
		{
			Purchases.instance.BuyCharacter(currentIndex, Bought);
		}
	}

	private void Bought()
	{
		bought = true;
		SetButtons();
		if (currentIndex == deerIndex && Tiraja_Bonus2.instance != null && Tiraja_Bonus2.instance.shown && !SaveCentral.GetBool("deer_prize"))
		{
			SaveCentral.SetBool("deer_prize", true);
			Control.instance.coins.SetValue(Control.instance.coins.content + deerBonus);
			Tiraja_Bonus2.instance.Bought();
		}
	}

	/// <summary>
	/// On the first refresh it offers a random locked character; shown while one is offered.
	/// </summary>
	public override bool Refresh(bool _first, bool _priority = false)
	{
		if (_first)
		{
			bought = false;
			currentIndex = -1;
			int locked = Purchases.unlocked.prefs.Length - Purchases.pinataUnlockedCount;
			int pick = UnityEngine.Random.Range(0, locked);
			for (int i = 0; i < Purchases.unlocked.prefs.Length && currentIndex < 0; i++)
			{
				if (Purchases.unlocked.prefs[i].content < 0)
				{
					if (pick == 0)
					{
						currentIndex = i;
					}
					pick--;
				}
			}
		}
		isButton = true;
		SetButtons();
		shown = currentIndex >= 0;
		return shown;
	}

	private void SetButtons()
	{
		playButton.SetActive(bought);
		buyButton.SetActive(!bought);
	}
}
