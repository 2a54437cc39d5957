/*
 * Makes the shop character blink forever: the eyes squash to zero Y scale over 0.25 s, reopen,
 * then wait a random 3 to 10 seconds before the next blink.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopGuy : MonoBehaviour
{
    public GameObject eyes;
    void Start()
    {
        StartCoroutine(BlinkEye());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator BlinkEye()
    {
        while (true)
        {
            eyes.transform.DOScaleY(0, 0.25f);
            yield return new WaitForSeconds(0.25f);
            eyes.transform.DOScaleY(1, 0.25f);
            yield return new WaitForSeconds(Random.Range(3f,10f));

        }
    }
}
