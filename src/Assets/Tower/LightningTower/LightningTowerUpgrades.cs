/*
 * Six lightning tower steps on the TowerManager fetched in Start: each sets piercingEffect and
 * adds damage with amounts doubling from 4 to 128. Step 3 also widens range on the LightningTower,
 * and steps 3 and 5 set towerFreq to .75 then .5.
 */
using UnityEngine;

public class LightningTowerUpgrades : MonoBehaviour
{
    public TowerManager towerManager;
    public LightningTower lightningTower;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
    }

    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        // Assigned, not added: step n sets 3n + 3, giving 6 up to 21.
        towerManager.piercingEffect = 6;
        towerManager.IncreaseDamage(4);

    }
    public void Upgrade2()
    {
        towerManager.piercingEffect = 9;
        towerManager.IncreaseDamage(8);

    }
    public void Upgrade3()
    {
        towerManager.piercingEffect = 12;
        lightningTower.IncreaseRange(1.1f);
        towerManager.towerFreq = 0.75f;
        towerManager.IncreaseDamage(16);

    }
    public void Upgrade4()
    {
        towerManager.piercingEffect = 15;
        towerManager.IncreaseDamage(32);

    }
    public void Upgrade5()
    {
        towerManager.piercingEffect = 18;
        towerManager.towerFreq = 0.5f;
        towerManager.IncreaseDamage(64);

    }
    public void Upgrade6()
    {
        towerManager.piercingEffect = 21;
        towerManager.IncreaseDamage(128);

    }
    #endregion
}
