/*
 * Each time the object is enabled, waits timeAuto seconds, one by default, then passes it to
 * Recycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    [SerializeField] private float timeAuto = 1;
    private void OnEnable()
    {
        AutoDes();
    }

    void AutoDes()
    {
        StartCoroutine(IAutoDes());
    }
    IEnumerator IAutoDes()
    {
        yield return new WaitForSeconds(timeAuto);
        gameObject.Recycle();
    }
   

}
