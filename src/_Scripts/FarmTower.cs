/*
 * Turns a built tower into a source of gold. Once TowerManager reports isTowerBuilt, Update starts
 * BeginIncreasingGold. Every towerFreq seconds while the current wave has not ended, it adds
 * towerDamage gold through GameManager and shows a floating "+ amount" text. The text rises 0.25
 * units over one second, after which DestroyIncomeText removes it and clears incomeTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FarmTower : MonoBehaviour {

    public TowerManager currentManager;
    public GameObject incomeText;

    bool isTowerAttackingBegin = false;
    float currentMaxRangeDist;

    GameObject createdIncomeText;
    Tween incomeTween;
    // Use this for initialization
    void Start () {
        CalculateCurrentMaxRangeDist();
    }
	
	// Update is called once per frame
	void Update () {
        if(currentManager.isTowerBuilt && !isTowerAttackingBegin)
        {
            isTowerAttackingBegin = true;
            StartCoroutine(BeginIncreasingGold());
        }
	}

    IEnumerator BeginIncreasingGold()
    {
        while (true)
        {
            if (!GameManager.Instance.isCurrentWaveEnd)
            {
                // Only one text exists at a time. While a tween is still running no new text
                // spawns, so with a towerFreq under 1 second some payouts show no text, though the
                // gold is still added.
                if (incomeTween == null)
                {
                    createdIncomeText = Instantiate(incomeText, this.transform.position + new Vector3(0, 0.25f, -3), Quaternion.identity, currentManager.transform);
                    incomeTween = createdIncomeText.transform.DOMoveY(createdIncomeText.transform.position.y + 0.25f, 1f).OnComplete(DestroyIncomeText);
                    createdIncomeText.GetComponent<TextMesh>().text = "+ " + currentManager.towerDamage.ToString();
                }

                GameManager.Instance.GoldChange(currentManager.towerDamage);
            }

            // The wait runs even after the wave has ended, so the flag is checked once per
            // towerFreq.
            yield return new WaitForSeconds(currentManager.towerFreq);
        }

    }

    public void CalculateCurrentMaxRangeDist()
    {
        currentMaxRangeDist = this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x * this.transform.parent.localScale.x;
    }

    public void IncreaseRange(float increaseAmount)
    {
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();
    }

    void DestroyIncomeText()
    {
        Destroy(createdIncomeText);
        // Resetting the tween to null is what lets the next payout spawn a new text.
        incomeTween = null;
    }
}
