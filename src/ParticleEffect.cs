/*
 * On each enable, applies the configured sorting layer and order to the renderer and, if
 * killAfterLifetime is set, passes the object to Recycle after the system's duration plus start
 * lifetime.
 */
using System.Collections;
using UnityEngine;

public class ParticleEffect : MonoBehaviour {
	private ParticleSystem ps;
	public string sortingLayer;
	public int sortingOrder;
	public bool killAfterLifetime = true;

	// Use this for initialization
	private void OnEnable() {
		ps = GetComponent<ParticleSystem>();

		GetComponent<Renderer>().sortingLayerName = sortingLayer;
		GetComponent<Renderer>().sortingOrder = sortingOrder;

		if (killAfterLifetime) {
			StartCoroutine("Kill");
		}
	}

	private IEnumerator Kill() {
		yield return new WaitForSeconds(ps.duration + ps.startLifetime);
		gameObject.Recycle();
	}
}
