/*
 * Slows enemies inside a circular range on a repeating cycle that starts once the tower manager
 * reports the tower built. LaunchMissile slows every object in lockedTargets, waits towerFreq and
 * hands off to CheckAndFoundOpponents. That method clears the list and refills it through
 * CheckOpponentToAttack, polling every half second until an enemy qualifies, then starts
 * LaunchMissile again. An enemy qualifies only if it has no slow coroutine running and is not
 * immune to slow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceTower : MonoBehaviour {

	public float iceDuration = 2.73f;
	public GameObject areaEffect;
	public TowerManager currentManager;

	private List<GameObject> lockedTargets;
	private float currentMaxRangeDist;
	private int opponentInRange;
	private float areaSearchingFreq = .5f;
	public bool isSlowExplodingCorpse;

	private int foundOpponentsToShoot;
	private Collider2D[] colsInArea;
	private bool isTowerAttackingBegin;

	private void Start ()
	{
		lockedTargets = new List<GameObject> ();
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
		// World radius of the range is the collider radius times the tower's and its parent's x
		// scale, e.g. 1.2 × 1.5 × 2 = 3.6 units. The y scale is not used.
		currentMaxRangeDist = GetComponent<CircleCollider2D> ().radius * transform.localScale.x * transform.parent.localScale.x;
	}

	private bool CheckOpponentToAttack ()
	{
		colsInArea = Physics2D.OverlapCircleAll (transform.position, currentMaxRangeDist, currentManager.layerMask);
		opponentInRange = colsInArea.Length;
		foundOpponentsToShoot = 0;

		if (opponentInRange > 0) {

			if (currentManager.isAreaDamage) {  // ins slows all enemies at the same time
				foreach (Collider2D target in colsInArea) {
					// In area mode every qualifying enemy in range is locked, with no cap.
					if (target.GetComponent<OpponentManager> ().slowCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToSlow) {
						foundOpponentsToShoot++;
						lockedTargets.Add (target.gameObject);
					}
				}
			} else {    // ins slows only selected number of enemies. If there is no enemy for slow then check others. 
						// Checking first one comes with the array so it is just chooses the first one

				if (currentManager.opponentToShoot > 1) {
					foreach (Collider2D target in colsInArea) {
						if (target.GetComponent<OpponentManager> ().slowCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToSlow) {
							lockedTargets.Add (target.gameObject);
							foundOpponentsToShoot++;
						}
						// This runs after every collider, eligible or not, so the scan stops once
						// opponentToShoot targets are locked. With opponentToShoot 3 and five
						// eligible enemies, only the first three in array order are slowed.
						if (foundOpponentsToShoot >= currentManager.opponentToShoot)
							return true;
					}

					if (foundOpponentsToShoot > 0)
						return true;
					else
						return false;

				} else {

					foreach (Collider2D target in colsInArea) {
						if (target.GetComponent<OpponentManager> ().slowCoroutine == null && !target.GetComponent<OpponentManager> ().isImmuneToSlow) {
							lockedTargets.Add (target.gameObject);
							foundOpponentsToShoot++;
						}
						if (foundOpponentsToShoot > 0)
							return true;
					}
				}
			}

			if (foundOpponentsToShoot > 0)
				return true;
			else
				return false;
		} else {
			lockedTargets.Clear ();
			return false;
		}
	}

	// -------------------------------- IE N U M E R A T R O---------------------------------

	private IEnumerator LaunchMissile ()
	{
		// The first call finds the list empty, so it skips the sound and the wait and goes
		// straight to searching.
		if (lockedTargets.Count > 0) {
			SoundManager.Instance.PlaySound (TOWERSOUNDTYPES.ICESHOOT);
			for (int i = 0; i < lockedTargets.Count; i++) {
				lockedTargets [i].GetComponent<OpponentManager> ().OpponentSlowed (iceDuration, isSlowExplodingCorpse);
			}

			yield return new WaitForSeconds (currentManager.towerFreq);

		}
		StartCoroutine (CheckAndFoundOpponents ());
	}

	private IEnumerator CheckAndFoundOpponents ()
	{
		lockedTargets.Clear ();

		if (CheckOpponentToAttack ()) {
			StartCoroutine (LaunchMissile ());
		} else {
			while (!CheckOpponentToAttack ()) {
				yield return new WaitForSeconds (areaSearchingFreq);
			}
			StartCoroutine (LaunchMissile ());
		}
	}

	public void IncreaseRange (float increaseAmount)
	{
		transform.localScale *= increaseAmount;
		CalculateCurrentMaxRangeDist ();
	}
}
