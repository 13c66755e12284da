/*
 * Opens the Android share sheet with a plain-text Play Store link for PackageName.
 */
using UnityEngine;
using UnityEngine.UI;

public class Share : MonoBehaviour {
	[SerializeField] string PackageName;
	
	void Awake()
	{
		GetComponent<Button> ().onClick.AddListener (ShareBtn);
	}
	void ShareBtn()
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");  
		// Each builder call returns the intent, hence the AndroidJavaObject result type.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")); 
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "http://play.google.com/store/apps/details?id=" + PackageName);
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");  

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");  
		// Wraps the send intent in a chooser with an empty title, started from Unity's current
		// activity.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "");  
		currentActivity.Call("startActivity", jChooser);
	}
}
