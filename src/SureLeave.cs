/*
 * Both handlers play a button sound and hide this panel; Leave also requests application quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SureLeave : MonoBehaviour
{
	public void Exit()
	{
		MelvovexAudio.WEvent("button_positive");
		gameObject.SetActive(false);
	}

	public void Leave()
	{
		MelvovexAudio.WEvent("button_positive");
		Application.Quit();
		gameObject.SetActive(false);
	}
}
