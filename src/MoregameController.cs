/*
 * Fills a grid of MoregameElement children from a JSON list fetched from Url, or marks each child
 * with its loading-error sprite when the request fails.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;

public class MoregameController : MonoBehaviour
{
	[SerializeField] string Url;
	JsonData MyData;
	[SerializeField] RectTransform GridPanel;
	bool isLoaded;
	bool isUpdated;

    private void _OnEnable()
	{
		if(!isLoaded)
			StartCoroutine (UpdateState ());
		else{
			if(!isUpdated)
				UpdateMoregame();
		}
	}
	/// <summary>
	/// Waits for the download, then keeps the array found under data.list_advertise in MyData; on
	/// failure it logs the message and sets every grid child to its error image.
	/// </summary>
	IEnumerator UpdateState()
	{
		WWW www = new WWW (Url);
		yield return www;
		if (www.error == null) {
			isLoaded=true;
			MyData=JsonMapper.ToObject(www.text)["data"]["list_advertise"];

			UpdateMoregame();
		} else {
			print(www.error);
			for(int i=0;i<GridPanel.childCount;i++){
				GridPanel.GetChild(i).GetComponent<MoregameElement>().LoadingErro();
			}
		}
	}
	public void UpdateMoregame()
	{
		// Asks the current Unity Android activity to run its Java method exitPopup.
		exitPopup ();
	}
	/// <summary>
	/// Gives the i-th grid child the image and link of the i-th list entry, so MyData needs at
	/// least as many entries as the grid has children.
	/// </summary>
	public void _UpdateMoregame()
	{
		isUpdated = true;
		for(int i=0;i<GridPanel.childCount;i++){
			GridPanel.GetChild(i).GetComponent<MoregameElement>().UpdateState(MyData[i]["image_advertise"].ToString(),MyData[i]["link_advertise"].ToString());
		}
	}
	void exitPopup()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
			{
				jo.Call ("exitPopup");
			}
		}
	}
}
