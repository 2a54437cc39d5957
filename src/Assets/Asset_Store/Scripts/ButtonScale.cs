/*
 * While the object is enabled, punches its scale by 0.05 on x and y once a second, first finishing
 * any leftover tweens.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ButtonScale : MonoBehaviour {

	void OnEnable()
    {
        transform.DOComplete();
        StartCoroutine(StartScaleAnim());
    }
    

    IEnumerator StartScaleAnim()
    {
        while(true)
        {
            transform.DOPunchScale(new Vector3(0.05f, 0.05f, 1), 1, 2, 0.5f);
            yield return new WaitForSeconds(1);
        }
    }
}
