/*
 * Six magic tower steps that assign absolute values on the MagicTower and on the TowerManager
 * fetched in Start. Drain per second goes 2, 3, 5, 9, 17, 33, each twice the last minus one, and
 * confuse rate is 5, then 10. Step 3 starts ghost spawning, and later steps change the ghost
 * damage and spawn values.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class MagicTowerUpgrades : MonoBehaviour
{
    public TowerManager towerManager;
    public MagicTower magicTower;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
    }

    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        towerManager.towerFreq = 0.75f;
        magicTower.drainLifePerSecond = 2;
        magicTower.confuseRate = 5;
    }
    public void Upgrade2()
    {
        magicTower.IncreaseRange(1.1f);
        magicTower.drainLifePerSecond = 3;
    }
    public void Upgrade3()
    {
        magicTower.drainLifePerSecond = 5;
        magicTower.ghostDamage = 4;
        magicTower.ghostSpawnFreq = 5f;
        // Only this step calls StartSpawningGhost; steps 5 and 6 change the ghost values without
        // calling it again.
        magicTower.StartSpawningGhost();

    }
    public void Upgrade4()
    {
        magicTower.IncreaseRange(1.2f);
        magicTower.drainLifePerSecond = 9;
        magicTower.confuseRate = 10;
    }
    public void Upgrade5()
    {
        magicTower.drainLifePerSecond = 17;
        magicTower.ghostSpawnFreq = 4f;
        magicTower.ghostDamage = 20;
        towerManager.towerFreq = 0.5f;

    }
    public void Upgrade6()
    {
        magicTower.drainLifePerSecond = 33;
        magicTower.ghostSpawnFreq = 3f;
        magicTower.ghostDamage = 50;

    }
    #endregion
}
