/*
 * Drains life from enemies in range and sometimes confuses them, on the same launch, clear, rescan
 * and relaunch cycle as the other towers, polling every half second while nothing is found.
 * CheckOpponentToAttack fills two lists: lockedTargets takes any enemy in range for draining, and
 * lockedTargetsToConfuse takes only enemies with no confuse coroutine running that are not immune
 * to magic. LaunchMissile consumes both lists, then waits towerFreq. Ghost spawning is a separate
 * endless coroutine that runs only after StartSpawningGhost is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MagicTower : MonoBehaviour {

	public float ghostSpawnFreq = 5f;
	public int ghostDamage;
	public GameObject towerGhost;
	public int drainLifePerSecond = 1;
	public int confuseRate = 5;
	public TowerManager currentManager;

	private GameObject createdGhost, createdMissle;
	private List<GameObject> lockedTargets, lockedTargetsToConfuse;
	private float currentMaxRangeDist;
	private float areaSearchingFreq = .5f;
	private Collider2D[] colsInArea;
	private int opponentInRange;
	private bool isTowerAttackingBegin;
	private int foundOpponentsToLifeDrain, foundOpponentsToConfuse;

	private void Start ()
	{
		lockedTargets = new List<GameObject> ();
		lockedTargetsToConfuse = new List<GameObject> ();
		CalculateCurrentMaxRangeDist ();
	}

	private void Update ()
	{
		if (currentManager.isTowerBuilt) {
			if (!isTowerAttackingBegin) {
				isTowerAttackingBegin = true;
				StartCoroutine (LaunchMissile ());
			}
		}
	}

	public void CalculateCurrentMaxRangeDist ()
	{
		currentMaxRangeDist = GetComponent<CircleCollider2D> ().radius * transform.localScale.x * transform.parent.localScale.x;
	}

	private bool CheckOpponentToAttack ()
	{
		colsInArea = Physics2D.OverlapCircleAll (transform.position, currentMaxRangeDist, currentManager.layerMask);
		opponentInRange = colsInArea.Length;
		foundOpponentsToLifeDrain = 0;
		foundOpponentsToConfuse = 0;

		if (opponentInRange > 0) {

			if (currentManager.isAreaDamage) {
				foreach (Collider2D target in colsInArea) {
					foundOpponentsToLifeDrain++;
					lockedTargets.Add (target.gameObject);
					// Draining has no eligibility check, while confusion skips enemies that are
					// already confused or immune.
					if (target.GetComponent<OpponentManager> ().confuseCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToMagic) {
						foundOpponentsToConfuse++;
						lockedTargetsToConfuse.Add (target.gameObject);
					}

				}

			} else {

				if (currentManager.opponentToShoot > 1) {
					
					foreach (Collider2D target in colsInArea) {
						// Each list is capped at opponentToShoot on its own. Worked case with
						// opponentToShoot 2 and colliders A (immune), B, C: A is drained; B is
						// drained and confused; C is only confused. The method returns at C with
						// drain [A,B] and confuse [B,C].
						if (foundOpponentsToLifeDrain < currentManager.opponentToShoot) {
							lockedTargets.Add (target.gameObject);
							foundOpponentsToLifeDrain++;
						}
						if (foundOpponentsToConfuse < currentManager.opponentToShoot) {
							if (target.GetComponent<OpponentManager> ().confuseCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToMagic) {
								foundOpponentsToConfuse++;
								lockedTargetsToConfuse.Add (target.gameObject);
							}
						}
						if (foundOpponentsToLifeDrain >= currentManager.opponentToShoot && foundOpponentsToConfuse >= currentManager.opponentToShoot)
							return true;
					}

				} else {

					foreach (Collider2D target in colsInArea) {
						if (foundOpponentsToLifeDrain == 0) {
							lockedTargets.Add (target.gameObject);
							foundOpponentsToLifeDrain++;
						}
						if (foundOpponentsToConfuse == 0) {
							if (target.GetComponent<OpponentManager> ().confuseCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToMagic) {
								foundOpponentsToConfuse++;
								lockedTargetsToConfuse.Add (target.gameObject);
							}
						}
						if (foundOpponentsToLifeDrain > 0 && foundOpponentsToConfuse > 0)
							return true;
					}
				}
			}

			// Every branch adds at least the first collider to lockedTargets, so this returns true
			// whenever anything is in range, even if no one can be confused.
			if (foundOpponentsToLifeDrain > 0 || foundOpponentsToConfuse > 0)
				return true;
			else
				return false;
		} else {
			lockedTargets.Clear ();
			lockedTargetsToConfuse.Clear ();
			return false;
		}
	}

	// -------------------------------- IE N U M E R A T R O---------------------------------

	private IEnumerator LaunchMissile ()
	{
		if (lockedTargets.Count > 0 || lockedTargetsToConfuse.Count > 0) {
			for (int i = 0; i < lockedTargets.Count; i++) {
				lockedTargets [i].transform.GetComponent<OpponentManager> ().OpponentLifeDrainingWithMagic (drainLifePerSecond, currentManager);
			}
			for (int j = 0; j < lockedTargetsToConfuse.Count; j++) {
				// The integer Random.Range gives 0 to 99, so confuseRate 5 matches five values: a
				// 5% chance per target per shot.
				if (Random.Range (0, 100) < confuseRate) {
					lockedTargetsToConfuse [j].transform.GetComponent<OpponentManager> ().OpponentConfused ();
				}
				// The hit effect spawns for every confuse candidate, whether or not the roll
				// succeeded.
				Instantiate (currentManager.towerFireGroundHitEffect, lockedTargetsToConfuse [j].transform.position, Quaternion.identity);
			}

			yield return new WaitForSeconds (currentManager.towerFreq);
		}
		StartCoroutine (CheckAndFoundOpponents ());
	}

	private IEnumerator CheckAndFoundOpponents ()
	{
		lockedTargets.Clear ();
		lockedTargetsToConfuse.Clear ();

		if (CheckOpponentToAttack ()) {
			StartCoroutine (LaunchMissile ());
		} else {
			while (!CheckOpponentToAttack ()) {
				yield return new WaitForSeconds (areaSearchingFreq);
			}
			StartCoroutine (LaunchMissile ());
		}
	}

	// -------------------------------- IE N U M E R A T R O---------------------------------

	public void StartSpawningGhost ()
	{
		StartCoroutine (BeginGhosts ());
	}

	/// <summary>
	/// The loop never ends on its own. Each call to StartSpawningGhost starts another loop, so two
	/// calls spawn ghosts twice as often. Each ghost is scaled by the background factor and given
	/// this tower's damage and manager.
	/// </summary>
	IEnumerator BeginGhosts ()
	{
		while (true) {
			createdGhost = Instantiate (towerGhost, transform.position, Quaternion.identity) as GameObject;
			createdGhost.transform.localScale *= GameManager.Instance.bgScaleFactor;
			createdGhost.GetComponent<GhostOfMagicTower> ().ghostDamage = ghostDamage;
			createdGhost.GetComponent<GhostOfMagicTower> ().relatedTower = currentManager;

			yield return new WaitForSeconds (ghostSpawnFreq);
		}
	}

	public void IncreaseRange (float increaseAmount)
	{
		transform.localScale *= increaseAmount;
		CalculateCurrentMaxRangeDist ();
	}
}
