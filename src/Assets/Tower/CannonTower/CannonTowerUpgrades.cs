/*
 * Cannon tower upgrade steps, each adding damage on the TowerManager fetched in Start with amounts
 * doubling from 4 to 128. Steps 2 to 6 each call IncreaseRange(1.1f) on the CannonTower, and steps
 * 1, 4, 5 and 6 swap the prefab in towerMissle.
 */
using UnityEngine;

public class CannonTowerUpgrades : MonoBehaviour 
{
    public TowerManager towerManager;
    public CannonTower cannonTower;

    public GameObject upgrade1Missile;
    public GameObject upgrade4Missile;
    public GameObject upgrade5Missile;
    public GameObject upgrade6Missile;
    // Use this for initialization
    void Start () {

        towerManager = GetComponent<TowerManager>();
	}

   
    #region TowerUpgradeMethods
    public void Upgrade1()
    {
        towerManager.IncreaseDamage(4);
        // Replaces the projectile prefab reference; steps 2 and 3 keep upgrade1Missile until step
        // 4 swaps it again.
        towerManager.towerMissle = upgrade1Missile;
    }

    public void Upgrade2()
    {
        // Only step 2 sets the frequency, so .75 holds for all later cannon steps.
        towerManager.towerFreq = .75f;
        towerManager.IncreaseDamage(8);
        cannonTower.IncreaseRange(1.1f);
    }

    public void Upgrade3()
    {
        cannonTower.IncreaseRange(1.1f);
        towerManager.IncreaseDamage(16);
    }
    public void Upgrade4()
    {
        towerManager.IncreaseDamage(32);
        cannonTower.IncreaseRange(1.1f);
        towerManager.towerMissle = upgrade4Missile;
    }
    public void Upgrade5()
    {
        towerManager.towerMissle = upgrade5Missile;
        cannonTower.IncreaseRange(1.1f);
        towerManager.IncreaseDamage(64);
    }
    public void Upgrade6()
    {
        cannonTower.IncreaseRange(1.1f);
        towerManager.towerMissle = upgrade6Missile;
        towerManager.IncreaseDamage(128);

    }
    #endregion

}
