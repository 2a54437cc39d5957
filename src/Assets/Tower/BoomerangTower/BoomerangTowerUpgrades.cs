/*
 * Six upgrade steps for the boomerang tower, each adding damage through the TowerManager taken
 * from this object in Start, with amounts doubling from 6 to 192. Steps 2, 4 and 6 set the target
 * count, and step 3 widens range on the BoomerangTower.
 */
using UnityEngine;

public class BoomerangTowerUpgrades : MonoBehaviour 
{

    public TowerManager towerManager;
    public BoomerangTower boomerangTower;
    public GameObject Level1Boomerang;
    public GameObject Level4Boomerang;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
    }


    #region TowerUpgrades
    public void Upgrade1()
    {
        towerManager.IncreaseDamage(6);
    }
    public void Upgrade2()
    {
        towerManager.towerFreq = .75f;
        towerManager.IncreaseDamage(12);
        // Assigned, not added: the count goes 2 here, then 3 at step 4, then 5 at step 6.
        towerManager.opponentToShoot = 2;
    }
    public void Upgrade3()
    {
        boomerangTower.IncreaseRange(1.2f);
        towerManager.IncreaseDamage(24);

    }
    public void Upgrade4()
    {
        towerManager.opponentToShoot = 3;

        towerManager.IncreaseDamage(48);


    }
    public void Upgrade5()
    {
        towerManager.towerFreq = .5f;

        towerManager.IncreaseDamage(96);
    }
    public void Upgrade6()
    {
        towerManager.IncreaseDamage(192);
        towerManager.opponentToShoot = 5;

    }
    #endregion
}
