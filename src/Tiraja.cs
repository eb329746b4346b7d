/*
 * Base banner widget whose subclasses override the click, refresh and check hooks; the default
 * Refresh clears isButton and reports visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tiraja : MonoBehaviour
{
	public bool isButton = false;
	[HideInInspector]
	public bool shown = false;

	public virtual void DoClick()
	{
	}

	public virtual bool Refresh(bool _first, bool _priority = false)
	{
		isButton = false;
		return true;
	}

	public virtual void Check()
	{
	}

	public virtual void Update()
	{
		if (isButton)
		{
		}
	}
}
