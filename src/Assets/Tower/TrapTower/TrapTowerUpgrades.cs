/*
 * Six trap tower steps; each passes the matching levelN prefab to TrapTower.ChangeTrapType and
 * adds damage through the TowerManager fetched in Start, with amounts doubling from 6 to 192. Step
 * 2 also widens range by 1.25 and sets towerFreq to .75, and step 5 sets it to .5.
 */
using UnityEngine;

public class TrapTowerUpgrades : MonoBehaviour 
{
    public TowerManager towerManager;
    public TrapTower trapTower;
    public GameObject level1Trap;
    public GameObject level2Trap;
    public GameObject level3Trap;
    public GameObject level4Trap;
    public GameObject level5Trap;
    public GameObject level6Trap;
    public GameObject bombTrap;
    public GameObject megaBombTrap;

    // Use this for initialization
    void Start () {
        towerManager = GetComponent<TowerManager>();
    }
	
    #region TowerUpgradeMethods
    public void Upgrade1()
    {
        towerManager.IncreaseDamage(6);
        // Step n uses levelNTrap, so each prefab field must be assigned before its step runs.
        trapTower.ChangeTrapType(level1Trap);
    }
    public void Upgrade2()
    {
        trapTower.IncreaseRange(1.25f);
        trapTower.ChangeTrapType(level2Trap);
        towerManager.IncreaseDamage(12);
        towerManager.towerFreq = .75f;

    }
    public void Upgrade3()
    {
        trapTower.ChangeTrapType(level3Trap);
        towerManager.IncreaseDamage(24);

    }
    public void Upgrade4()
    {
        towerManager.IncreaseDamage(48);
        trapTower.ChangeTrapType(level4Trap);

    }
    public void Upgrade5()
    {
        towerManager.IncreaseDamage(96);
        trapTower.ChangeTrapType(level5Trap);
        towerManager.towerFreq = .5f;

    }
    public void Upgrade6()
    {
        towerManager.IncreaseDamage(192);
        trapTower.ChangeTrapType(level6Trap);

    }

    #endregion

}
