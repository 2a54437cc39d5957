/*
 * Strikes every enemy in range at once each towerFreq and, when stunning is on, may also stun each
 * one. The hammer bobs up and down during the strike. LaunchMissile loops on itself: it hits the
 * list, waits, then rescans through CheckOpponentToAttack, polling every 0.2 seconds while the
 * range is empty. CheckOpponentToAttack clears and rebuilds lockedTargets on every call.
 * hammerCoroutine holds the running animation so only one runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WhirlwindTower : MonoBehaviour
{

	public GameObject hammer;
	public bool isStunning;
	public TowerManager currentManager;
	public float stunDuration;
	public int stunRate;

	private GameObject createdMissle;
	private List<GameObject> lockedTargets;
	private float currentMaxRangeDist;
	private float areaSearchingFreq = .2f;
	private Collider2D[] colsInArea;
	private int opponentInRange;
	private bool isTowerAttackingBegin;
	private int foundOpponentsToShoot;

	private Coroutine hammerCoroutine;
	private Tween hammerTween;
	private float hammerInitialY;

	private void Start ()
	{
		lockedTargets = new List<GameObject> ();
		CalculateCurrentMaxRangeDist ();
		hammerInitialY = hammer.transform.localPosition.y;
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
		foundOpponentsToShoot = 0;
		lockedTargets.Clear ();

		if (opponentInRange > 0) {
			lockedTargets.Clear ();
			foreach (Collider2D target in colsInArea) {
				foundOpponentsToShoot++;
				lockedTargets.Add (target.gameObject);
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
		if (lockedTargets.Count > 0) {
			// A new hammer animation starts only when the previous one has finished and reset the
			// handle to null.
			if (hammerCoroutine == null)
				hammerCoroutine = StartCoroutine (AnimateHammer ());
			SoundManager.Instance.PlaySound (TOWERSOUNDTYPES.HAMMERSHOOT);
			for (int i = 0; i < lockedTargets.Count; i++) {
				if (isStunning) {
					// The integer roll 0 to 99 against stunRate gives a stunRate percent chance,
					// e.g. 20 gives 20%. The stun is applied before the damage.
					if (Random.Range (0, 100) < stunRate) {
						lockedTargets [i].transform.GetComponent<OpponentManager> ().OpponentStunned (stunDuration);
					}
				}
				lockedTargets [i].transform.GetComponent<OpponentManager> ().OpponentGetHit (currentManager.towerDamage, currentManager);
			}

			yield return new WaitForSeconds (currentManager.towerFreq);
				
		}
		// Unlike the other towers, the rescan happens here directly instead of in a separate
		// search coroutine.
		if(CheckOpponentToAttack ()) {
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

	private IEnumerator AnimateHammer ()
	{
		// The hammer rises 0.25 local units over two thirds of towerFreq and falls over the last
		// third, so the bob lasts one firing period. For example, towerFreq 1.5 gives 1.0 s up and
		// 0.5 s down.
		hammerTween = hammer.transform.DOLocalMoveY (hammerInitialY + .25f, currentManager.towerFreq * 2 / 3).SetEase (Ease.InOutQuad);
		yield return hammerTween.WaitForCompletion ();
		hammerTween = hammer.transform.DOLocalMoveY (hammerInitialY, currentManager.towerFreq / 3).SetEase (Ease.InOutQuad);
		yield return hammerTween.WaitForCompletion ();
		hammerCoroutine = null;
	}




}
