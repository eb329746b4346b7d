using UnityEngine;
using UnityEngine.UI;

public class Tiraja_Try : Tiraja
{
	// One button per character offered for a trial (TryButton.index is the character).
	public TryButton[] buttons;

	// The character to come back to after the trial round.
	public static PrefInt prevChar = new PrefInt("try_prevChar", Pref.MergeType.Local, 0);
	// Set when the trial round has ended, and kept in the save; Control.NewGame then reverts the character.
	static PrefBool trialEnded = new PrefBool("try_finished", Pref.MergeType.Local, false);
	public static bool finished
	{
		get { return trialEnded.content; }
		set { trialEnded.SetValue(value); }
	}

	/// <summary>
	/// Starts a trial round with the locked character _index.
	/// </summary>
	public void Try(int _index)
	{
		MelvovexAudio.WEvent("button_positive");
		prevChar.SetValue(Control.characterIndex.content);
		Control.characterIndex.SetValue(_index);
		finished = false;
		Interface.instance.NewGame();
	}

	/// <summary>
	/// Shown after a round with an owned character while one of its characters is still locked.
	/// </summary>
	public override bool Refresh(bool _first, bool _priority = false)
	{
		isButton = false;
		bool owned = Purchases.unlocked.prefs[Control.characterIndex.content].content >= 0;
		bool any = false;
		for (int i = 0; i < buttons.Length; i++)
		{
			bool locked = Purchases.unlocked.prefs[buttons[i].index].content < 0;
			buttons[i].gameObject.SetActive(locked);
			any = any || locked;
		}
		shown = owned && any;
		return shown;
	}
}
