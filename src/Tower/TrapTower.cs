/*
 * Lays traps at random points inside the tower's range, one every towerFreq while a wave is
 * running. Each candidate point is tested against a fixed layer mask, with one attempt every
 * quarter second until a hit is found. Traps are parented under trapsParent, whose child count
 * caps them at 30. All traps are destroyed when a wave ends or when ChangeTrapType swaps the
 * prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrapTower : MonoBehaviour
{


	public Transform trapsParent;
	public TowerManager currentManager;

	private GameObject createdMissle;
	private float currentMaxRangeDist;
	private float areaSearchingFreq = .25f;
	private int maxTrapCount = 30;
	private Collider2D colInArea;
	private bool isTowerAttackingBegin;

	private Vector2 randomPos;
	private Vector3 randomAngleVector;
	private Vector3 foundAreaForTrap;
	private bool areaFound;

	private void Start ()
	{
		CalculateCurrentMaxRangeDist ();
	}

	private void Update ()
	{

		if (currentManager.isTowerBuilt) {
			if (!isTowerAttackingBegin) {
				isTowerAttackingBegin = true;
				StartCoroutine (CheckAndFoundProperPlace ());
			}
		} if (GameManager.Instance.isCurrentWaveEnd) {  // We destroy since missle does not go in coroutine
			DestroyAllTraps ();
		}
	}

	public void CalculateCurrentMaxRangeDist ()
	{
		currentMaxRangeDist = GetComponent<CircleCollider2D> ().radius * transform.localScale.x * transform.parent.localScale.x;
	}

	void LaunchMissile (Vector3 missilePos)
	{
		// The cap counts children of trapsParent, so traps that leave that parent or are destroyed
		// no longer count toward the 30.
		if (GetChildCount () < maxTrapCount) {
			createdMissle = Instantiate (currentManager.towerMissle, missilePos, Quaternion.identity);
			if (createdMissle.GetComponent<TrapBomb> () != null) {
				createdMissle.GetComponent<TrapBomb> ().relatedTower = currentManager;
				// The trap's effect area is the diameter of the tower range, e.g. range 3 gives 6.
				createdMissle.GetComponent<TrapBomb> ().trapEffectArea = currentMaxRangeDist * 2;
			}
			createdMissle.transform.parent = trapsParent;
		}
	}

	// -------------------------------- IE N U M E R A T R O---------------------------------

	IEnumerator CheckAndFoundProperPlace ()
	{
		while (true) {		// nice infinite loop
			if (!GameManager.Instance.isCurrentWaveEnd) {
				areaFound = false;
				while (!areaFound) {		// One check just one position
					randomAngleVector = (Quaternion.Euler (0, 0, Random.Range (0, 360)) * transform.up).normalized;
					// The direction is transform.up rotated by a whole-degree angle from 0 to 359.
					// The distance is uniform from 0 to the range, e.g. 90° and distance 2 gives
					// position + (-2, 0).
					randomPos = transform.position + randomAngleVector * Random.Range (0f, currentMaxRangeDist);
					colInArea = Physics2D.OverlapPoint (randomPos, 2048);

					if (colInArea) {        // if found
						areaFound = true;
						foundAreaForTrap = randomPos;
					}


					// Every attempt waits a quarter second, the successful one included, so
					// placing a trap always takes at least that long.
					yield return new WaitForSeconds (areaSearchingFreq);
				}

				LaunchMissile (foundAreaForTrap);   // Since Unity check the frames not the seconds, should call this function out of the loop way. Otherwise creates one trap in each

			}
			yield return new WaitForSeconds (currentManager.towerFreq);

		}
	}

	public void IncreaseRange (float increaseAmount)
	{
		transform.localScale *= increaseAmount;
		CalculateCurrentMaxRangeDist ();
	}

	private int GetChildCount ()
	{
		return trapsParent.childCount;
	}

	public void ChangeTrapType (GameObject trap)
	{
		foreach (Transform child in trapsParent)
			Destroy (child.gameObject);
		currentManager.towerMissle = trap;
	}

	private void DestroyAllTraps ()
	{
		if (trapsParent.childCount > 0) {
			foreach (Transform child in trapsParent)
				Destroy (child.gameObject);
		}
	}

}
