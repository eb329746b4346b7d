/*
 * A tiraja whose Refresh clears isButton and reports whether tryTiraja is active; clicks do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tiraja_TryText : Tiraja
{

	public GameObject tryTiraja;
	
	public override void DoClick()
	{
		
	}

	public override bool Refresh(bool _first, bool _priority = false)
	{
		isButton = false;
		return tryTiraja.activeSelf;
	}
}
