/*
 * Cycles an Image through a list of sprites, moving one frame every animFreq seconds and wrapping
 * back to the start.
 */
using UnityEngine;
using System.Collections;


public class GoldAnim : MonoBehaviour {

   
    public Sprite[] goldSprites;

    int spriteCount;
    int currentSprite;

    public float animFreq = 0.5f;

    public UnityEngine.UI.Image goldAnimImage;

	// Use this for initialization
	void Start ()
    {
        spriteCount = goldSprites.Length;
        StartCoroutine(AnimateGoldImage());
    }
	

    IEnumerator AnimateGoldImage()
    {
        while(true)
        {
            yield return new WaitForSeconds(animFreq);
            currentSprite++;
            // With three sprites the index goes 1, 2, 0, 1, so the first sprite in the list
            // appears only after one full loop.
            if(currentSprite >= spriteCount)
            {
                currentSprite = 0;
            }

            goldAnimImage.sprite = goldSprites[currentSprite];
        }
    }
}
