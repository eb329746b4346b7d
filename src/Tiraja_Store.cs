using UnityEngine;
using UnityEngine.UI;

public class Tiraja_Store : Tiraja
{
	public GameObject button;

	public override void DoClick()
	{
		Interface.instance.GoStore();
	}

	/// <summary>
	/// Shown once there is more than one owned character to choose from.
	/// </summary>
	public override bool Refresh(bool _first, bool _priority = false)
	{
		isButton = true;
		shown = Purchases.pinataUnlockedCount > 1;
		return shown;
	}
}
