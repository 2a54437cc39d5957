/*
 * Runs a tower that throws pooled boomerangs. After TowerManager reports the tower built, Update
 * starts the scan-and-fire coroutine chain, in which CheckOpponentToAttack fills lockedTargets and
 * LaunchMissile fires and then hands control back to CheckAndFoundOpponents. For each locked
 * target it takes a "Boomerang" object from ObjectPooler, sets up its MissleManager and starts
 * BeginBoomerang. BeginBoomerang builds a four-point loop out to the target and back with
 * SetBoomerangPoints, then tweens the object along it with DOTween. The waypoints array, duration
 * and startingRotation are fields shared by every throw and are rewritten at the start of each
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class BoomerangTower : MonoBehaviour {

    public TowerManager currentManager;
    /// <summary>
    /// Start spins this object about z without end.
    /// </summary>
    public GameObject rotatingBoomerang;

    /// <summary>
    /// Reused path buffer of four points, allocated once in Start and overwritten by
    /// SetBoomerangPoints before each DOPath call.
    /// </summary>
    Vector3[] waypoints;
    Vector3 startingRotation;

    float maxBoomerangDistance;

    GameObject createdMissle;
    List<GameObject> lockedTargets;

    float currentMaxRangeDist;

    Collider2D[] colsInArea;
    int opponentInRange;

    /// <summary>
    /// Public, but each throw overwrites it with distance / 3.5, so a value set in the inspector
    /// only matters until the first throw.
    /// </summary>
    public float duration = 5f;
    float areaSearchingFreq = 0.5f;

    bool isTowerAttackingBegin = false;


    int foundOpponentsToShoot;

    Tween boomerangTween;

    // Use this for initialization
    void Start () {
        waypoints = new Vector3[4];
        lockedTargets = new List<GameObject>();
        CalculateCurrentMaxRangeDist();

        // Adds 359 degrees every 5 seconds with linear easing; -1 loops means it repeats forever.
        rotatingBoomerang.transform.DORotate(new Vector3(0, 0, 359), 5f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }
	
	// Update is called once per frame
	void Update () {
        // Starts the attack chain only once, on the first frame after the tower is built.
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

    bool IsLockeDOpponentInTheArea(GameObject lockedTarget)
    {
        // Unity's bool conversion is false for null and for a destroyed target, so either case
        // counts as out of range.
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
                // Caps the count at opponentToShoot. With 3 allowed and 5 in range, the first 3
                // colliders in array order are taken.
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
                // Single-target mode keeps only the opponent furthest along its waypoints at index
                // 0. The list must be empty on entry, which CheckAndFoundOpponents ensures.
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
        // An empty list, as on the first call, skips both the throw and the wait.
        if(lockedTargets.Count > 0) {
            SoundManager.Instance.PlaySound(TOWERSOUNDTYPES.BOOMERANGSHOOT);
            for (int i = 0; i < lockedTargets.Count; i++)
            {
                // Spawned 0.1 lower on z than the parent tower. A zero velocity is passed because
                // the DOPath tween started below does the moving.
                createdMissle = ObjectPooler.Instance.GetPooledObject("Boomerang", this.transform.parent.position - new Vector3(0, 0, 0.1f));
                createdMissle.GetComponent<MissleManager>().SetMissileVars(currentManager, currentManager.towerDamage, currentManager.piercingEffect, Vector2.zero);

                // Starts one BeginBoomerang per target. These coroutines are not waited on, so the
                // towerFreq wait below begins at once.
                StartCoroutine(BeginBoomerang(createdMissle, lockedTargets[i].transform));
            }

            yield return new WaitForSeconds(currentManager.towerFreq);
        }

        // Multi-target and area modes rescan after every throw; single-target mode keeps throwing
        // while its target exists and stays in range.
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

    IEnumerator BeginBoomerang(GameObject boomerang, Transform boomerangPoint)
    {
        SetBoomerangPoints(boomerang, boomerangPoint);

        boomerangTween = boomerang.transform.DOPath(waypoints, duration, PathType.Linear, PathMode.TopDown2D).SetEase(Ease.Linear);

        // Suspends until the path tween completes, then resets the object's rotation and
        // deactivates it.
        yield return boomerangTween.WaitForCompletion();

        // Unity's null check also covers a boomerang that was destroyed during the flight.
        if (boomerang != null)
        {
            boomerang.transform.eulerAngles = startingRotation;
            boomerang.SetActive(false);
        }
    }

    void SetBoomerangPoints(GameObject boomerang, Transform boomerangPoint)
    {
        LookAt(boomerang, boomerangPoint);
        // Taken from the tower, not from the boomerang, and put back on the boomerang after its
        // flight.
        startingRotation = this.transform.eulerAngles;

        maxBoomerangDistance = Vector2.Distance(boomerangPoint.position, this.transform.position);
        // Flight time grows with distance: 7 units gives 2 seconds.
        duration = maxBoomerangDistance / 3.5f;

        // Example with the tower and boomerang at the origin and the target at (5,0). The distance
        // is 5 and up is (0,1) after LookAt, so the path runs (2.5,1), (5,0), (2.5,-1), (0,0): out
        // on one side and back on the other. The target's position is read once here, so the path
        // does not follow a moving target.
        waypoints[0] = boomerang.transform.position + ((boomerangPoint.position - boomerang.transform.position) / 2) + (boomerang.transform.up * (maxBoomerangDistance / 5));
        waypoints[1] = boomerangPoint.position;
        // The return bulge starts from the tower position, adds the same half-vector, and is
        // offset along -up.
        waypoints[2] = this.transform.position + ((boomerangPoint.position - boomerang.transform.position) / 2) + (boomerang.transform.up * (-maxBoomerangDistance / 5));
        waypoints[3] = this.transform.position;
    }

    void LookAt(GameObject boomerang, Transform boomerangPoint)
    {
        // Turns the boomerang so its local x axis points at the target, which fixes the up vector
        // used for the waypoint offsets. For example, a diff of (0,1) gives 90 degrees.
        Vector3 diff = boomerangPoint.position - boomerang.transform.position;
        diff.Normalize();

        float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        boomerang.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
    }

    IEnumerator CheckAndFoundOpponents()
    {
        // Clearing first matters for single-target mode, which compares against any entry already
        // at index 0.
        lockedTargets.Clear();
        if (CheckOpponentToAttack())
        {          
            StartCoroutine(LaunchMissile());
        }
        else
        {
            // Checks again at once, then every areaSearchingFreq seconds, until a scan finds an
            // opponent.
            while (!CheckOpponentToAttack())
            {
                yield return new WaitForSeconds(areaSearchingFreq);
            }
            StartCoroutine(LaunchMissile());
        }


    }

    public void IncreaseRange(float increaseAmount)
    {
        // Scaling the transform also grows the collider, and the range is then recomputed from it.
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();
    }
}
