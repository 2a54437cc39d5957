/*
 * Runs a Zeus tower that, once built, strikes locked opponents instantly through OpponentGetHit,
 * shows a pooled Thunder effect on each and then waits towerFreq seconds. Between strikes it polls
 * every half second for Enemy-tagged objects in range. Each strike cycle ends by starting a new
 * LaunchMissile coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZeusTower : MonoBehaviour {

	public TowerManager currentManager;
	GameObject[] alltargets;
	List<GameObject> lockedTargets;
	float currentMaxRangeDist;
	int foundEnemyCount;
	float areaSearchingFreq = 0.5f;
	bool isTowerAttackingBegin;
	GameObject selectedRandomEnemy;
	int foundOpponentsToShoot;

    // Use this for initialization
    void Start () {
        lockedTargets= new List<GameObject>();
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
        currentMaxRangeDist = GetComponent<CircleCollider2D>().radius * transform.localScale.x * transform.parent.localScale.x;
    }

    private bool CheckOpponentToAttack()
    {
        // Finds every object tagged Enemy and keeps those within currentMaxRangeDist. There is no
        // sorting, so multi-target and single-target picks take the first entries in the order
        // FindGameObjectsWithTag returns them.
        alltargets = System.Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), target => Vector2.Distance(target.transform.position, transform.position) <= currentMaxRangeDist);
        foundEnemyCount = alltargets.Length;

        if (foundEnemyCount > 0)
        {
            lockedTargets.Clear();
            if (currentManager.isAreaDamage)
            {
                foundOpponentsToShoot = foundEnemyCount;

                for (int i = 0; i < foundOpponentsToShoot; i++)
                {
                    lockedTargets.Add(alltargets[i].gameObject);
                }
            }
            else
            {
                if (currentManager.opponentToShoot > 1)
                {
                    if (foundEnemyCount >= currentManager.opponentToShoot)
                    {
                        foundOpponentsToShoot = currentManager.opponentToShoot;
                    }
                    else
                    {
                        foundOpponentsToShoot = foundEnemyCount;
                    }

                    for (int i = 0; i < foundOpponentsToShoot; i++)
                    {
                        lockedTargets.Add(alltargets[i].gameObject);
                    }
                }
                else
                {
                    lockedTargets.Add(alltargets[0]);
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// On the first run no targets are locked, so it goes straight to polling. Once
    /// CheckOpponentToAttack locks targets, the new coroutine strikes them at once, because a
    /// started coroutine runs up to its first yield immediately.
    /// </summary>
    IEnumerator LaunchMissile()
    {
        if (lockedTargets.Count>0)
        {
            SoundManager.Instance.PlaySound(TOWERSOUNDTYPES.ZEUSSHOOT);

            for (int i = 0; i < lockedTargets.Count; i++)
            {
                lockedTargets[i].transform.GetComponent<OpponentManager>().OpponentGetHit(currentManager.towerDamage, currentManager);
                ObjectPooler.Instance.GetPooledObject("Thunder", lockedTargets[i].transform.position);
            }

            yield return new WaitForSeconds(currentManager.towerFreq);
        }

        while (!CheckOpponentToAttack())
        {
            yield return new WaitForSeconds(areaSearchingFreq);
        }
        StartCoroutine(LaunchMissile());
    }
   
    /// <summary>
    /// Scaling the transform enlarges the collider radius, and the range is recomputed from it: a
    /// 1.1 raise on radius 2 gives 2.2.
    /// </summary>
    public void IncreaseRange(float increaseAmount)
    {
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();

    }
}
