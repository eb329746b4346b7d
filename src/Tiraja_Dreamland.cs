/*
 * Shows how many coins remain until 100 and, at 100 or more, acts as a button calling GoDreamland.
 * Refresh gates visibility on coin changes plus random alternation, and requests reappearance on
 * later changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Tiraja_Dreamland : Tiraja
{
	private bool mode;

	public static int lastCoins = -1;

	public Text left;
	public GameObject goes;
	public GameObject countdown;
	private int alternadorTiraja = 0;

	public override void DoClick()
	{
		if (mode)
		{
			Interface.instance.GoDreamland();
		}
	}

	private bool firstShown;
	public override bool Refresh(bool _first,bool _priority = false)
	{
		if (Purchases.unlocked.prefs[Control.characterIndex.content].content < 0)
		{
			return false;
		}

		// Eligible only when coins differ from the value saved on the last first pass, or reach
		// 90.
		bool showing = lastCoins != Control.instance.coins.content || Control.instance.coins.content >= 90;
		bool mostrar = true;

		if (showing)
		{
			if ((lastCoins < 100 && Control.instance.coins.content >= 100) || _priority)
			{
				alternadorTiraja = 0;
			}
			// Integer Random.Range excludes 3, so the limit is 1 or 2: after a reset the banner
			// shows on one or two consecutive passes, and a miss restarts the counter.
			mostrar = alternadorTiraja < UnityEngine.Random.Range(1, 3);
			alternadorTiraja++;
			if (!mostrar)
			{
				alternadorTiraja = 0;
			}
		}

		if (_first) {
			lastCoins = Control.instance.coins.content;
		}

		bool lastmode = mode;
		mode = Control.instance.coins.content >= 100;
		if (!mode)
		{
			left.text = (100 - Control.instance.coins.content).ToString();
		}
		isButton = mode;
		goes.SetActive(mode);
		countdown.SetActive(!mode);
		bool show = showing && mostrar;
		if (_first)
		{
			firstShown = show;
		}
		else
		{
			show = firstShown || show;
			if (firstShown != show || mode != lastmode)
			{
				TirajasControl.instance.Reappear(2);
			}
		}
		return show;
	}
}
