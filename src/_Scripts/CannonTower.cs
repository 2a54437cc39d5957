/*
 * Runs a projectile tower. Once its TowerManager reports the tower built, Update starts a chain of
 * coroutines. CheckAndFoundOpponents scans the range circle into lockedTargets through
 * CheckOpponentToAttack. LaunchMissile instantiates one towerMissle prefab per locked target,
 * gives it a velocity toward that target, and then waits towerFreq seconds. Targeting follows the
 * manager's settings: all colliders in range for area damage, up to opponentToShoot of them for
 * multi-shot, and otherwise the single opponent furthest along its waypoints. Each coroutine
 * starts the next one before it ends, so one chain runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonTower : MonoBehaviour {

    public TowerManager currentManager;

    GameObject createdMissle;
    List<GameObject> lockedTargets;

    float currentMaxRangeDist;

    Collider2D[] colsInArea;
    int opponentInRange;

    float areaSearchingFreq = 0.5f;

    /// <summary>
    /// Makes Update start the chain only once, after isTowerBuilt becomes true.
    /// </summary>
    bool isTowerAttackingBegin = false;

    int foundOpponentsToShoot;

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
        // radius 2, scale 1.5 and parent scale 1 give 3.
        currentMaxRangeDist = this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x * this.transform.parent.localScale.x;
    }

    bool IsLockeDOpponentInTheArea(GameObject lockedTarget)
    {
        // Unity's bool conversion is false for null and for a destroyed object, so a killed target
        // reads as out of range.
        if (lockedTarget)
        {
            if (Vector2.Distance(lockedTarget.transform.position, this.transform.position) <= currentMaxRangeDist)
            {
                return true;
            }
            else
            {
                lockedTarget = null;
                return false;
            }
        }
        else
        {
            lockedTarget = null;
            return false;
        }
    }

    bool CheckOpponentToAttack()
    {
        // Results are limited to the manager's layerMask and keep Physics2D's order, which is not
        // sorted by distance or progress.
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
            else if (currentManager.opponentToShoot > 1)
            {
                // With opponentToShoot 3 and 5 colliders found, 3 are locked; with 2 found, only 2
                // are.
                if (opponentInRange >= currentManager.opponentToShoot)
                {
                    foundOpponentsToShoot = currentManager.opponentToShoot;
                }
                else
                {
                    foundOpponentsToShoot = opponentInRange;
                }

                lockedTargets.Clear();

                for (int i = 0; i < foundOpponentsToShoot; i++)
                {
                    lockedTargets.Add(colsInArea[i].gameObject);
                }
            }
            else
            {
                // The first collider fills index 0, and each later one replaces it only if it is
                // further along. This relies on the list being empty first.
                foreach (Collider2D opponent in colsInArea)
                {
                    if (lockedTargets.Count > 0)
                    {
                        CompareOpponentsPositions(lockedTargets[0].GetComponent<OpponentManager>(), opponent.GetComponent<OpponentManager>());
                    }
                    else
                    {
                        lockedTargets.Add(opponent.gameObject);
                    }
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

    void CompareOpponentsPositions(OpponentManager selectedOpponent, OpponentManager newOpponent)
    {
        // A higher waypoint index wins. On an equal index the larger wpPasstime wins, and a full
        // tie keeps the current pick.
        if (newOpponent.currentWpIndex > selectedOpponent.currentWpIndex)
        {
            lockedTargets[0] = newOpponent.gameObject;
        }
        else if (newOpponent.currentWpIndex == selectedOpponent.currentWpIndex)
        {
            if (newOpponent.wpPasstime > selectedOpponent.wpPasstime)
            {
                lockedTargets[0] = newOpponent.gameObject;
            }
        }
    }

    void CompareOpponentsLife(OpponentManager selectedOpponent, OpponentManager newOpponent)
    {
        if (newOpponent.life > selectedOpponent.life)
        {
            lockedTargets[0] = newOpponent.gameObject;
        }
    }

    IEnumerator LaunchMissile()
    {

        // An empty list skips both the shot and the wait, so the first call goes straight to a
        // scan.
        if (lockedTargets.Count > 0)
        {
            SoundManager.Instance.PlaySound(TOWERSOUNDTYPES.CANNONSHOOT);
            currentManager.towerFireEffect.Play();
            for (int i = 0; i < lockedTargets.Count; i++)
            {
                // Creates a new instance per shot, spawned 0.1 lower on z than the parent tower.
                createdMissle = Instantiate(currentManager.towerMissle, this.transform.parent.position - new Vector3(0, 0, 0.1f), Quaternion.identity);
                // Velocity points from this tower toward the target's current position at speed
                // 25. A target offset of (3,4) normalizes to (0.6,0.8), which gives (15,20).
                createdMissle.GetComponent<MissleManager>().SetMissileVars(currentManager, currentManager.towerDamage, currentManager.piercingEffect, (lockedTargets[i].transform.position - this.transform.position).normalized * 25);
            }

            yield return new WaitForSeconds(currentManager.towerFreq);
        }

        // Multi-target and area modes always rescan; single-target mode fires again while its
        // target exists and stays in range.
        if (currentManager.opponentToShoot > 1 || currentManager.isAreaDamage)
        {
            StartCoroutine(CheckAndFoundOpponents());         
        }
        else
        {
            if (lockedTargets.Count > 0)
            {
                if (IsLockeDOpponentInTheArea(lockedTargets[0]))
                {
                    StartCoroutine(LaunchMissile());
                }
                else
                {
                    StartCoroutine(CheckAndFoundOpponents());
                }
            }
            else
            {
                StartCoroutine(CheckAndFoundOpponents());
            }
            
        }       

    }

    IEnumerator CheckAndFoundOpponents()
    {
        // Clearing first is needed by the single-target selection, which compares against the
        // entry at index 0.
        lockedTargets.Clear();
        if (CheckOpponentToAttack())
        {         
            StartCoroutine(LaunchMissile());
        }
        else
        {
            // Checks again at once, then every areaSearchingFreq seconds, until an opponent is
            // found.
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
