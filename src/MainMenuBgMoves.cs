/*
 * Makes a background object drift back and forth along X around its starting position, with a
 * random offset and duration for each leg.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class MainMenuBgMoves : MonoBehaviour
{
    private float randomTime = 0;
    private float randomMove = 0;
    private float initialXPos;
    public float randomMoveRange = .5f;
    public float randomTimeRange = 10f;
    // Use this for initialization
    void Start()
    {
        initialXPos = transform.position.x;
        StartCoroutine(BeginSmoothMove());
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator BeginSmoothMove()
    {

        while (true)
        {
            // Example: with range 0.5 and time 10, a leg might move to start x + 0.3 over 14
            // seconds.
            randomMove = Random.Range(-randomMoveRange,randomMoveRange);
            randomTime = Random.Range(randomTimeRange, randomTimeRange * 2);
            transform.DOMoveX(initialXPos + randomMove, randomTime).SetEase(Ease.Linear);

            yield return new WaitForSeconds(randomTime);
        }
    }
}
