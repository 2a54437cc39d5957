using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Fires chain lightning that hops between opponents. In single-target mode it keeps firing at the
/// same opponent while that opponent stays in range.
/// </summary>
public class LightningTower : MonoBehaviour
{

	public GameObject chaingLighning;
	public TowerManager currentManager;

	private GameObject createdMissle, createdChainLighning;
	private List<GameObject> lockedTargets;
	private float currentMaxRangeDist;
	private float areaSearchingFreq = .5f;
	private Collider2D[] colsInArea, chainColliders;
	private int opponentInRange;
	private bool isTowerAttackingBegin;
	private int foundOpponentsToShoot;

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
		currentMaxRangeDist = GetComponent<CircleCollider2D> ().radius * transform.localScale.x * transform.parent.localScale.x;
	}

	bool IsLockeDOpponentInTheArea (GameObject lockedTarget)
	{
		if (lockedTarget) {
			// Compares centre distance with range. The overlap search uses collider shapes, so an
			// opponent found there can still fail this test.
			if (Vector2.Distance (lockedTarget.transform.position, transform.position) <= currentMaxRangeDist) {
				return true;
			} else {
				lockedTarget = null;
				return false;
			}


		} else {
			lockedTarget = null;
			return false;
		}

	}

	private bool CheckOpponentToAttack ()
	{
		colsInArea = Physics2D.OverlapCircleAll (transform.position, currentMaxRangeDist, currentManager.layerMask);
		opponentInRange = colsInArea.Length;

		if (opponentInRange > 0) {

			// Keeps exactly one target. The first collider is locked, then replaced by any
			// opponent further along the path. It returns true whenever anything is in range.
			foreach (Collider2D target in colsInArea) {
				
				if (lockedTargets.Count > 0) {
					CompareOpponentsPositions (lockedTargets [0].GetComponent<OpponentManager> (), target.GetComponent<OpponentManager> ());
				} else {
					lockedTargets.Add (target.gameObject);
				}

			}
			return true;
		} else {
			
			lockedTargets.Clear ();
			return false;
		}

	}

	void CompareOpponentsPositions (OpponentManager selectedOpponent, OpponentManager newOpponent)
	{  // Lock the first opponent that reaches the end 
		// A higher waypoint index means further along. On a tie, the larger wpPasstime wins.
		if (newOpponent.currentWpIndex > selectedOpponent.currentWpIndex) {
			lockedTargets [0] = newOpponent.gameObject;         // lock onto new opp if new opp live in and its currentWpIndex is higher
		} else if (newOpponent.currentWpIndex == selectedOpponent.currentWpIndex) {
			if (newOpponent.wpPasstime > selectedOpponent.wpPasstime) {  // lock the one which has passed
				lockedTargets [0] = newOpponent.gameObject;
			}
		}
	}

	void CompareOpponentsLife (OpponentManager selectedOpponent, OpponentManager newOpponent)
	{
		if (newOpponent.life > selectedOpponent.life) {				// lock the one which has more life
			lockedTargets [0] = newOpponent.gameObject;
		}
	}

	// -------------------------------- IE N U M E R A T R O---------------------------------

	private IEnumerator LaunchMissile ()
	{
		if (lockedTargets.Count > 0) {
			SoundManager.Instance.PlaySound (TOWERSOUNDTYPES.LIGHTNINGSHOOT);
			for (int i = 0; i < lockedTargets.Count; i++) {
				// Each target gets its own pooled lightning, spawned at the parent's position.
				createdMissle = ObjectPooler.Instance.GetPooledObject ("ChainLightning", transform.parent.position);
				StartCoroutine (StartChainLightning (lockedTargets [i], createdMissle, currentManager.towerDamage, currentManager.piercingEffect));        // if there is piercing number >0 go recursively function piercing times
			}

			yield return new WaitForSeconds (currentManager.towerFreq);

		}

		// Multi-target and area modes search again after every shot. Single-target mode re-fires
		// while the locked opponent is still in range.
		if (currentManager.opponentToShoot > 1 || currentManager.isAreaDamage) {
			StartCoroutine (CheckAndFoundOpponents ());
		} else {
			if (lockedTargets.Count > 0) {
				if (IsLockeDOpponentInTheArea (lockedTargets [0])) {     // after the effect, if current opp is still in the area then stay shoot at him. If she exit then check
															// If locked opponent wasdone with this lightning and it still in the area then keep shootung at her									
					StartCoroutine (LaunchMissile ());
				} else {
					
					StartCoroutine (CheckAndFoundOpponents ());     // If locked opponent exit after lightning then check opponents
				}

			} else {
				
				StartCoroutine (CheckAndFoundOpponents ());     // If there is no lockedopponent lightning to shoot, then check opponents
			}

		}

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

	// -------------------------------- IE N U M E R A T R O---------------------------------

	IEnumerator StartChainLightning (GameObject opp, GameObject cLightning, int damage, int piercing)
	{

		// piercing is the number of hops. Each hop tweens to the opponent for 0.05 s, then
		// searches around it with a fixed layer mask.
		Vector3 originPoint = opp.transform.position;

		if (piercing > 0) {
			while (piercing > 0) {
				piercing--;
				cLightning.transform.DOMove (opp.transform.position, .05f);
				yield return new WaitForSeconds (.05f);

				// A destroyed opponent compares equal to null, which ends the chain.
				if (opp != null) {

					originPoint = opp.transform.position;
					chainColliders = Physics2D.OverlapCircleAll (originPoint, currentMaxRangeDist, 12288);

					// With several colliders nearby, the current opponent is hit and the chain
					// jumps to a random one, which may be the same opponent.
					if (chainColliders.Length > 1) {
						opp.GetComponent<OpponentManager> ().OpponentGetHit (damage, currentManager);
						opp = chainColliders [Random.Range (0, chainColliders.Length)].gameObject;    // stay damaging and chain staing to opponents

					} else if (chainColliders.Length == 1) {
						// Only one collider is nearby, so every remaining hop lands at once. With
						// damage 10 and piercing 3, after the decrement this deals 10*(2+1)=30.
						opp.GetComponent<OpponentManager> ().OpponentGetHit (damage * (piercing + 1), currentManager); // in this mode, You hit the opp with all piercings and defeat or not then stop lightning
						piercing = 0;
						cLightning.SetActive (false);

					} else {
						piercing = 0;
						cLightning.SetActive (false);
					}

				} else {   // if  there is no one in the lighting radius, end loop.
					piercing = 0;

				}

			}

		} else {
			cLightning.SetActive (false);   // essential. Since transform move every 0.05 seconds, if opp.transform.position not called in next 0.05 seconds, chain lightning does not turn  of
			// With piercing 0 this is plain damage, 10*(0+1)=10.
			opp.GetComponent<OpponentManager> ().OpponentGetHit (damage * (piercing + 1), currentManager);
		}
		// Covers the exits where the loop never deactivated the lightning, such as a null opponent
		// or hops running out.
		cLightning.SetActive (false);
	}

}
