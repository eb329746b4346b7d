/*
 * Each frame, checks the tiraja at index in TirajasControl.instance and restyles it: as a button,
 * the shadow darkens, main squashes vertically and blinks toward dark, and the Button component
 * turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TirajaGraphic : MonoBehaviour
{
	public int index;
	public Color normal;
	public Color dark;
	public Image main, shadow;
	public RectTransform[] content;
	
	
	private const float swapTime = 1f;
	private const float fadeTime = .15f;
	
	public bool big;
	
	private float GetTirajaProg()
	{
		// Gives a square wave over one second, e.g. Time.time 2.3 gives x .3, so 1.
		float x = Time.time % swapTime / swapTime;
		float p = x < .5f ? 1f : 0f;
		return p;
	}

	void Setup(bool _button)
	{
		shadow.color = _button ? dark : normal;
		// A button squashes to .95 height if big, otherwise .9.
		main.transform.localScale = new Vector3(1f, _button ? big ? .95f : .9f : 1f, 1f);
		if(_button)
		{
			main.color = Color.Lerp(normal, Color.Lerp(normal, dark, .5f), GetTirajaProg());
		}
		else
		{
			main.color = normal;
		}
		GetComponent<Button>().enabled = _button;
	}

	void Update()
	{
		TirajasControl.instance.tirajas[index].Check();
		Setup(TirajasControl.instance.tirajas[index].isButton);
	}
}
