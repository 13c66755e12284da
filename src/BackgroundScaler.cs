using UnityEngine;

public class BackgroundScaler : MonoBehaviour {

	public Camera targetCamera;
	public float minSize = 5f;
	public float multiplier = 0.2f;

	// Update is called once per frame
	void LateUpdate () {
		// Tracks the camera size with a floor of minSize. A size of 10 gives a scale of 2.
		transform.localScale = Vector3.one * Mathf.Max(minSize, targetCamera.orthographicSize) * multiplier;
	}
}
