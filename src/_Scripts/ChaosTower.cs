/*
 * Runs an instant-hit tower that hits several opponents at once. When TowerManager reports the
 * tower built, Update starts LaunchMissile. LaunchMissile damages each entry of lockedTargets
 * through OpponentManager.OpponentGetHit, waits towerFreq seconds, then rescans with
 * CheckOpponentToAttack itself before starting again. There is no comparison of progress: targets
 * are all colliders in range for area damage, or otherwise the first opponentToShoot of them in
 * array order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChaosTower : MonoBehaviour {

    public TowerManager currentManager;

    GameObject createdMissle;
    List<GameObject> lockedTargets;

    float currentMaxRangeDist;

    Collider2D[] colsInArea;
    int opponentInRange;

    int foundOpponentsToShoot;

    float areaSearchingFreq = 0.5f;

    bool isTowerAttackingBegin = false;

    // Use this for initialization
    void Start () {
        lockedTargets = new List<GameObject>();
        CalculateCurrentMaxRangeDist();
    }
	
	// Update is called once per frame
	void Update () {
        if (currentManager.isTowerBuilt && !isTowerAttackingBegin)
        {
            isTowerAttackingBegin = true;
            StartCoroutine(LaunchMissile());
        }
    }

    public void CalculateCurrentMaxRangeDist()
    {
        // Range is the collider radius times this object's and its parent's x scale. For example,
        // 2 × 1.5 × 1 gives 3.
        currentMaxRangeDist = this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x * this.transform.parent.localScale.x;
    }

    bool CheckOpponentToAttack()
    {
        colsInArea = Physics2D.OverlapCircleAll(this.transform.position, currentMaxRangeDist, currentManager.layerMask);
        opponentInRange = colsInArea.Length;

        if(opponentInRange > 0)
        {
            if (currentManager.isAreaDamage)
            {
                foundOpponentsToShoot = opponentInRange;

                lockedTargets.Clear();

                for (int i = 0; i < foundOpponentsToShoot; i++)
                {
                    lockedTargets.Add(colsInArea[i].gameObject);
                }

            }
            else
            {
                // With opponentToShoot 3 and 5 in range, 3 are locked; with 2 in range, both are.
                if (opponentInRange >= currentManager.opponentToShoot)
                {
                    foundOpponentsToShoot = currentManager.opponentToShoot;
                }
                else
                {
                    foundOpponentsToShoot = opponentInRange;
                }

                // Both branches clear the list before refilling it, so each scan replaces the
                // previous targets.
                lockedTargets.Clear();

                for (int i = 0; i < foundOpponentsToShoot; i++)
                {
                    lockedTargets.Add(colsInArea[i].gameObject);
                }
            }

            return true;
        }
        else
        {
            lockedTargets.Clear();
            return false;
        }
    }

    IEnumerator LaunchMissile()
    {
        // The list is empty on the first call, so the first pass skips the hit and scans straight
        // away.
        if (lockedTargets.Count > 0)
        {
            currentManager.towerFireEffect.Play();

            for (int i = 0; i < lockedTargets.Count; i++)
            {
                lockedTargets[i].transform.GetComponent<OpponentManager>().OpponentGetHit(currentManager.towerDamage, currentManager);
            }

            yield return new WaitForSeconds(currentManager.towerFreq);

        }

        // A scan that finds opponents starts the next launch at once. Otherwise the loop polls
        // every 0.2 seconds, faster than areaSearchingFreq.
        if (CheckOpponentToAttack())
        {
            StartCoroutine(LaunchMissile());
        }
        else
        {
            while (!CheckOpponentToAttack())
            {
                yield return new WaitForSeconds(0.2f);
            }
            StartCoroutine(LaunchMissile());
        }

    }

    IEnumerator CheckAndFoundOpponents()
    {
        // Clears the list and scans. On a miss it polls every areaSearchingFreq seconds, then
        // starts LaunchMissile.
        lockedTargets.Clear();
        if (CheckOpponentToAttack())
        {
            StartCoroutine(LaunchMissile());
        }
        else
        {
            while (!CheckOpponentToAttack())
            {
                yield return new WaitForSeconds(areaSearchingFreq);
            }
            StartCoroutine(LaunchMissile());
        }
    }

    public void IncreaseRange(float increaseAmount)
    {
        // Scales the transform, and with it the collider, then recomputes the range.
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();
    }

}
