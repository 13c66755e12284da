/*
 * Grid tile that downloads its image from imgURL into a sprite and opens linkURL when its button
 * is clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoregameElement : MonoBehaviour {
	string imgURL;
	string linkURL;
	Button Mybtn;
	Image MyImg;
	bool isloaded;
	[SerializeField] Sprite LoadingError;
	void Awake()
	{
		Mybtn = GetComponent<Button> ();
		Mybtn.onClick.AddListener (Clicked);
		MyImg = GetComponent<Image> ();
	}
	void OnEnable()
	{
		// Hides the image while it loads, and restarts the download for a tile given a URL whose
		// image has not arrived yet.
		if (!isloaded && imgURL != null) {
			MyImg.color=new Color(1,1,1,0);
			StartCoroutine (UpdateImage ());
		}
	}
	IEnumerator UpdateImage()
	{
		// Yielding a plain object waits one frame before the request starts.
		yield return imgURL;
		WWW www = new WWW (imgURL);
		yield return www;
		if (www.error == null) {
			// The 1x1 texture is resized by LoadImageIntoTexture to the downloaded image's size.
			Texture2D texture2d = new Texture2D(1,1);
			www.LoadImageIntoTexture(texture2d);
			Sprite sprite=Sprite.Create(texture2d,new Rect(0,0,texture2d.width,texture2d.height),new Vector2(0.5f,0.5f));


			MyImg.sprite=sprite;
			isloaded=true;
		}
		else {
			LoadingErro();
		}
		// The image becomes visible again whether the load worked or fell back to the error
		// sprite.
		MyImg.color=new Color(1,1,1,1);
	}
	public void LoadingErro()
	{
		MyImg.color=new Color(1,1,1,1);
		MyImg.sprite = LoadingError;
	}
	public void UpdateState(string imageURL,string LinkURL)
	{
		
		imgURL = imageURL;
		linkURL = LinkURL;
		StartCoroutine (UpdateImage ());
	}
	void Clicked()
	{
		// A tile that never received data does nothing when clicked.
		if (linkURL == null) {
			return;
		}
		Application.OpenURL (linkURL);
	}
}
