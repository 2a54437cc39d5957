/*
 * Drives the main menu's background fog. Two fog objects drift left and are replaced every minute
 * by fresh copies of the prefabs. Two other fog objects keep slowly shrinking and growing. Start
 * measures the spacing for new fogs, then starts the scale loop, the first drift and the spawn
 * loop. The list slots 0 and 1 are overwritten with each new pair, so older copies keep moving
 * until their own timed Destroy removes them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MainMenuFogs : MonoBehaviour
{
	public Transform fogsParent;
    public List<GameObject> currentFogs;

    public List<GameObject> fogsToInstantiate;
    public float fogwidth;
   public float newFogX;
    // Use this for initialization
    void Start()
    {
        // The spawn spacing is 1.5 times the sprite's bounds width times its x scale. For example,
        // bounds 10 and scale 2 give 30.
        fogwidth = 1.5f* currentFogs[0].GetComponent<SpriteRenderer>().bounds.size.x* currentFogs[0].transform.localScale.x;
        Debug.Log(fogwidth);
        StartCoroutine(ScaleFog());
        AnimateFogs();
        StartCoroutine(InstantiateFogs());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void AnimateFogs()
    {
        // Each fog in slots 0 and 1 glides linearly for 200 seconds to six times the negative
        // screen-right x. It is destroyed when that tween ends.
        currentFogs[0].transform.DOMoveX(GameManager.Instance.screenRightPoint * -6, 200).SetEase(Ease.Linear);
        currentFogs[1].transform.DOMoveX(GameManager.Instance.screenRightPoint * -6, 200).SetEase(Ease.Linear);
        Destroy(currentFogs[0], 200);
        Destroy(currentFogs[1], 200);
    }

    IEnumerator ScaleFog()
    {
        // This loop runs for 50 seconds per cycle. Both fogs shrink to 0.8 of the prefab's x scale
        // over 25 s, then return to the full scale over the next 25 s. Each wait matches its tween
        // so the two tweens never overlap.
        for (; ; )
        {
            currentFogs[2].transform.DOScaleX(fogsToInstantiate[2].transform.localScale.x * 0.8f, 25).SetEase(Ease.Linear);
            currentFogs[3].transform.DOScaleX(fogsToInstantiate[2].transform.localScale.x * 0.8f, 25).SetEase(Ease.Linear);
            yield return new WaitForSeconds(25);
            currentFogs[2].transform.DOScaleX(fogsToInstantiate[2].transform.localScale.x , 25).SetEase(Ease.Linear);
            currentFogs[3].transform.DOScaleX(fogsToInstantiate[2].transform.localScale.x , 25).SetEase(Ease.Linear);
            yield return new WaitForSeconds(25);

        }
    }

    IEnumerator InstantiateFogs()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(60);

            // The new fog goes one spacing to the right of the current fog's world x. Its y and z
            // come from the prefab's position. A new pair appears every 60 s but each lives 200 s,
            // so copies made at 0, 60, 120 and 180 s are all on screen together.
            newFogX = currentFogs[0].transform.position.x+ fogwidth;
            currentFogs[0] = Instantiate(fogsToInstantiate[0], Vector3.zero, Quaternion.identity);
            currentFogs[0].transform.SetParent(fogsParent);
            currentFogs[0].transform.localPosition =new Vector3(newFogX , fogsToInstantiate[0].transform.position.y , fogsToInstantiate[0].transform.position.z);
            currentFogs[0].transform.localScale = fogsToInstantiate[0].transform.localScale;

            newFogX = currentFogs[1].transform.position.x+ fogwidth;
            currentFogs[1] = Instantiate(fogsToInstantiate[1], fogsToInstantiate[1].transform.position, Quaternion.identity);
            currentFogs[1].transform.SetParent(fogsParent);
            currentFogs[1].transform.localPosition = new Vector3(newFogX , fogsToInstantiate[1].transform.position.y , fogsToInstantiate[1].transform.position.z);
            currentFogs[1].transform.localScale = fogsToInstantiate[1].transform.localScale;

            AnimateFogs();
        }
    }
}
