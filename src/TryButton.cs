/*
 * Forwards a click to tiraja.Try with this button's index.
 */
using UnityEngine;

public class TryButton : MonoBehaviour
{
	public int index;

	public Tiraja_Try tiraja;
	public Transform anchor;
	
	public void DoClick()
	{
		tiraja.Try(index);
	}
}
