/*
 * After a one-second wait, records the scale and loops forever, tweening up over 2 s and back over
 * 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PompingScale : MonoBehaviour 
{
    Vector3 startingScale;
	// Use this for initialization
	void Start () {
        StartCoroutine(BeginPompingBlood());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    IEnumerator BeginPompingBlood()
    {
        yield return new WaitForSeconds(1);
        startingScale = transform.localScale;
        while(true)
        {

            // The float overload sets all three axes, e.g. a start of (1, 2, 1) tweens to (1.02,
            // 1.02, 1.02).
            transform.DOScale(startingScale.x * 1.02f, 2);
            yield return new WaitForSeconds(2);
            transform.DOScale(startingScale, 2);
            yield return new WaitForSeconds(2);

        }
    }
}
