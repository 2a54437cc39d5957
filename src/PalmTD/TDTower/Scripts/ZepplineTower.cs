/*
 * Drives a zeppelin tower that starts firing and patrolling once its TowerManager reports it
 * built. It fires a ring of pooled missiles, or guided missiles, every towerFreq seconds, and
 * patrols to random screen points with DOTween. Each firing coroutine ends by starting a fresh
 * copy of itself, so one chain runs for the tower's life. Target selection, bombs dropped on
 * random path waypoints and range scaling live here too, and bombs are parented under bombsParent
 * so they can all be destroyed when a wave ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ZepplineTower : MonoBehaviour {

	public TowerManager currentManager;
	public int bombDamage = 10;
	public int missileCount = 6;
	public Transform bombsParent;
	public GameObject zepplineParent;
	GameObject createdMissle;
	GameObject createdBomb;
	List<GameObject> lockedTargets;
	/// <summary>
	/// World-space range radius, recomputed whenever the scale changes.
	/// </summary>
	float currentMaxRangeDist;
	Collider2D[] colsInArea;
	int opponentInRange;
	/// <summary>
	/// Seconds between target searches while nothing is in range.
	/// </summary>
	float areaSearchingFreq = 0.5f;
	bool isTowerAttackingBegin;
	int foundOpponentsToShoot;
	public bool isGuidedMissile;
	float vectorRotationFactor;
	Vector3 throwVector;
	public GameObject bomb;
	int selectedPathIndexForBomb;
	int selectedPathWpCountForPlacingBomb;
	float randomX;
	float randomY;
	Vector3 randomPatrolPos;
	/// <summary>
	/// Latest rotation or movement tween; BeginPatrol waits on whichever it holds.
	/// </summary>
	Tween patrolTween;
	Vector3 diff;
	float rot_z;

    // Use this for initialization
    void Start () {
        lockedTargets= new List<GameObject>();


		CalculateCurrentMaxRangeDist();
    }
	
	// Update is called once per frame
	void Update()
	{
        // isTowerAttackingBegin makes the firing and patrol coroutines start once, on the first
        // frame after the build.
        if (currentManager.isTowerBuilt && !isTowerAttackingBegin)
        {
            isTowerAttackingBegin = true;
            StartCoroutine(LaunchMissile());
            StartCoroutine(BeginPatrol());
        }

        // This is checked every frame, so bombs are cleared for as long as the wave-end flag stays
        // set.
        if (GameManager.Instance.isCurrentWaveEnd)
        {
            DestroyAllBombs();
        }
    } 

	/// <summary>
	/// Range in world units is the collider radius times its own and its parent's x scale, assuming
	/// uniform scale: radius 2, scale 1.1 and parent scale 1 give 2.2. Needs a parent transform.
	/// </summary>
	public void CalculateCurrentMaxRangeDist()
	{
        currentMaxRangeDist = GetComponent<CircleCollider2D>().radius * transform.localScale.x * transform.parent.localScale.x;
    }

    /// <summary>
    /// True only when the target still exists and lies within currentMaxRangeDist of the tower.
    /// </summary>
    private bool IsLockeDOpponentInTheArea(GameObject lockedTarget)
    {
        if (lockedTarget)
        {
            if (Vector2.Distance(lockedTarget.transform.position, transform.position) <= currentMaxRangeDist)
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

    /// <summary>
    /// Finds colliders on layer mask 512 inside the range circle. Area damage locks all of them.
    /// Multi-target locks the first min(opponentToShoot, found) in overlap order, so 5 found with
    /// opponentToShoot 3 locks 3. Single-target keeps the opponent furthest along its path in
    /// lockedTargets[0]. Returns false and clears the locks when nothing is in range.
    /// </summary>
    private bool CheckOpponentToAttack()
    {
        colsInArea = Physics2D.OverlapCircleAll(transform.position, GetComponent<CircleCollider2D>().radius * transform.localScale.x * transform.parent.localScale.x, 512);

        opponentInRange = colsInArea.Length;
        if (opponentInRange > 0)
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
                if (currentManager.opponentToShoot > 1)
                {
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
                    // lockedTargets is not cleared in this branch, so the previous target, if any,
                    // is the starting candidate and each collider challenges it.
                    foreach (Collider2D controlCol in colsInArea)
                    {
                        if (lockedTargets.Count > 0)
                        {
                            CompareOpponentsPositions(lockedTargets[0].GetComponent<OpponentManager>(), controlCol.GetComponent<OpponentManager>());
                        }
                        else
                        {
                            lockedTargets.Add(controlCol.gameObject);
                        }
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

    /// <summary>
    /// A higher waypoint index wins; on a tie, a larger wpPasstime wins, so the opponent further
    /// along the path stays locked.
    /// </summary>
    private void CompareOpponentsPositions(OpponentManager selectedOpponent, OpponentManager newOpponent)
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

    /// <summary>
    /// Replaces the locked target only when the new one has strictly more life.
    /// </summary>
    private void CompareOpponentsLife(OpponentManager selectedOpponent, OpponentManager newOpponent)
    {
        if (newOpponent.life > selectedOpponent.life)
        {
            lockedTargets[0] = newOpponent.gameObject;
        }
    }

    /// <summary>
    /// Each run fires one volley, waits towerFreq seconds and then starts a new LaunchMissile, so
    /// volleys repeat without a loop.
    /// </summary>
    IEnumerator LaunchMissile()
    {
        if (isGuidedMissile)
        {
            for(int i = 0; i < missileCount; i++)
            {
                // Guided missiles are handed the tower and its damage through SetMissileVars; only
                // the unguided branch checks isCurrentWaveEnd.
                createdMissle = ObjectPooler.Instance.GetPooledObject("GuidedMissile");
                // Missiles spawn at the zeppelin's position with z reduced by 0.1.
                createdMissle.transform.position = zepplineParent.transform.position - new Vector3(0, 0, 0.1f);
                createdMissle.SetActive(true);
                createdMissle.GetComponent<GuidedMissle>().SetMissileVars(currentManager, currentManager.towerDamage);
            }
           

            yield return new WaitForSeconds(currentManager.towerFreq);
        }
        else
        {
            if (!GameManager.Instance.isCurrentWaveEnd)
            {
                // Missiles are spread evenly from the tower's up direction: 6 missiles sit 60°
                // apart at 0°, 60° and so on up to 300°. Each gets a velocity of length 10 along
                // its direction.
                vectorRotationFactor = 360f / missileCount;
                for (int i = 0; i < missileCount; i++)
                {
                    throwVector = Quaternion.Euler(0, 0, vectorRotationFactor * i) * transform.up;
                    createdMissle = ObjectPooler.Instance.GetPooledObject("NormalMissile");
                    createdMissle.transform.position = zepplineParent.transform.position - new Vector3(0, 0, 0.1f);
                    createdMissle.SetActive(true);
                    createdMissle.GetComponent<MissleManager>().SetMissileVars(currentManager, currentManager.towerDamage, currentManager.piercingEffect, throwVector.normalized * 10);
                    MissileLookatTarget(createdMissle, throwVector);

                }

            }
            yield return new WaitForSeconds(currentManager.towerFreq);
        }
        

        StartCoroutine(LaunchMissile());
    }

    /// <summary>
    /// Clears the locks, then either launches at once or polls every areaSearchingFreq seconds
    /// until CheckOpponentToAttack succeeds.
    /// </summary>
    IEnumerator CheckAndFoundOpponents()
    {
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

    /// <summary>
    /// Every second while the wave is running, instantiates a bomb at the tower sprite aimed at a
    /// random waypoint; the loop runs until the coroutine is stopped.
    /// </summary>
    public IEnumerator BeginThrowingBombs()
    {

        while (true)
        {
            if (!GameManager.Instance.isCurrentWaveEnd)
            {
                createdBomb = Instantiate(bomb, currentManager.towerRenderer.transform.position, Quaternion.identity);
                createdBomb.transform.SetParent(bombsParent);
                createdBomb.GetComponent<ZeppelinBomb>().target = ChooseWpForBomb();
                createdBomb.GetComponent<ZeppelinBomb>().relatedTower = currentManager;
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Each cycle picks a random point and waits for the turn tween to finish. It then moves there
    /// at 1 unit per second, because SetSpeedBased makes the duration a speed, and waits for
    /// arrival.
    /// </summary>
    IEnumerator BeginPatrol()
    {
        while (true)
        {
            DeclareRandomPos();
            LookatTarget();

            yield return patrolTween.WaitForCompletion();
            patrolTween = zepplineParent.transform.DOMove(randomPatrolPos, 1).SetEase(Ease.Linear).SetSpeedBased();

            yield return patrolTween.WaitForCompletion();


        }
    }

    /// <summary>
    /// x and y are drawn inside the screen bounds with a 1-unit margin (2 on the right); z is kept
    /// unchanged.
    /// </summary>
    void DeclareRandomPos()
    {
        randomY = Random.Range(-GameManager.Instance.screenTopPoint + 1, GameManager.Instance.screenTopPoint - 1);
        randomX = Random.Range(-GameManager.Instance.screenRightPoint + 1, GameManager.Instance.screenRightPoint - 2);
        randomPatrolPos = new Vector3(randomX,randomY,zepplineParent.transform.position.z);
        LookatTarget();
    }

    /// <summary>
    /// Turns over 1 second to an angle 180° from the direction of the point: a point straight to
    /// the right (atan2 = 0°) gives a z rotation of -180°.
    /// </summary>
    void LookatTarget()
    {
        diff = randomPatrolPos - zepplineParent.transform.position;
        diff.Normalize();

         rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        patrolTween = zepplineParent.transform.DORotate(new Vector3(0f, 0f, rot_z - 180), 1).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Sets the missile's z rotation to the angle of its direction: direction (0, 1) gives 90°.
    /// </summary>
    void MissileLookatTarget(GameObject missile,Vector3 target)
    {
        diff = target ;
        diff.Normalize();

        rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        missile.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);


    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so both picks are valid indices; at least one
    /// path with at least one waypoint is needed.
    /// </summary>
    Vector3 ChooseWpForBomb()
    {
        selectedPathIndexForBomb = Random.Range(0, GameManager.Instance.opponentGenerator.totalPathCount);
        selectedPathWpCountForPlacingBomb = GameManager.Instance.opponentGenerator.pathVariables[selectedPathIndexForBomb].Wps.Count;
        return GameManager.Instance.opponentGenerator.pathVariables[selectedPathIndexForBomb].Wps[Random.Range(0, selectedPathWpCountForPlacingBomb)];
    }

    /// <summary>
    /// Scaling the transform also enlarges the collider radius; raises of 1.1 and then 1.2 give
    /// 1.32 times the original range.
    /// </summary>
    public void IncreaseRange(float increaseAmount)
    {
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();

    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the removals do not disturb the loop over
    /// the children.
    /// </summary>
    void DestroyAllBombs()
    {
        if (bombsParent.childCount>0)
        {
            foreach (Transform child in bombsParent)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
