/*
 * Reads the Android secure setting "android_id" through JNI, using the content resolver of Unity's
 * current activity; each read creates Java handles and disposes them on return.
 */
using UnityEngine;

public static class Identifier {

	public static string unique{
		get{
			using AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			using AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");

			using AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");

			using AndroidJavaClass secureClass = new AndroidJavaClass("android.provider.Settings$Secure");

			return secureClass.CallStatic<string>("getString", contentResolver, "android_id");
		}
	}
}
