using UnityEngine;

public static class Identifier {

	public static string unique{
		get{
			AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");

			AndroidJavaClass secureClass = new AndroidJavaClass("android.provider.Settings$Secure");

			// Settings.Secure needs the current activity's content resolver, so this only works on
			// an Android device.
			string android_id = secureClass.CallStatic<string>("getString", contentResolver, "android_id");

			return android_id;
		}
	}
}
