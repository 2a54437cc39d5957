/*
 * Six zeppelin tower steps. Each sets the road sprite from zepplineTowerRoads at the
 * TowerManager's currentUpgrade, adds damage with amounts doubling from 4 to 128, and assigns
 * missileCount. Step 3 switches towerMissle to the guided missile and turns on guided mode, and
 * step 5 starts the ZepplineTower's bomb coroutine.
 */
using UnityEngine;

public class ZeppelineTowerUpgrades : MonoBehaviour 
{
    public TowerManager towerManager;
    public GameObject guidedMissile;
    public ZepplineTower zepplineTower;

    public Sprite[] zepplineTowerRoads;

    public SpriteRenderer roadImage;

	void Start () {
        towerManager = GetComponent<TowerManager>();
	}

    #region TowerUpgradeMethods
    public void Upgrade1()
    {
        // The index is read when the step runs, so the array needs an entry for every
        // currentUpgrade value seen then.
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        towerManager.towerFreq = .75f;
        towerManager.IncreaseDamage(4);
        zepplineTower.missileCount = 6;

    }
    public void Upgrade2()
    {
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        towerManager.IncreaseDamage(8);
        zepplineTower.missileCount = 8;


    }
    public void Upgrade3()
    {
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        towerManager.IncreaseDamage(16);
        towerManager.towerMissle = guidedMissile;
        zepplineTower.isGuidedMissile = true;
        // The count drops to 4 with guided missiles, then rises to 6, 8 and 10.
        zepplineTower.missileCount = 4;

    }
    public void Upgrade4()
    {
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        towerManager.IncreaseDamage(32);
        zepplineTower.missileCount = 6;

    }
    public void Upgrade5()
    {
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        // Started on this component, so the coroutine stops if this object is deactivated or this
        // component is destroyed.
        StartCoroutine(zepplineTower.BeginThrowingBombs());
        towerManager.IncreaseDamage(64);
        zepplineTower.missileCount = 8;

    }
    public void Upgrade6()
    {
        roadImage.sprite = zepplineTowerRoads[towerManager.currentUpgrade];
        towerManager.IncreaseDamage(128);
        towerManager.towerFreq = .5f;
        zepplineTower.missileCount = 10;

    }
    #endregion

}
