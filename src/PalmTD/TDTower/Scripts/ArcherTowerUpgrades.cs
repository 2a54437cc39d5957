/*
 * Holds the archer tower's per-level upgrade effects, and TowerManager.UpgradeTower sends UpgradeN
 * by name after advancing its level. Each upgrade passes a new base damage to IncreaseDamage,
 * which replaces the damage rather than adding to it. Some upgrades also change the target count,
 * the fire interval or the range.
 */
using UnityEngine;

public class ArcherTowerUpgrades : MonoBehaviour {

    public TowerManager towerManager;
    public ArcherTower archerTower;

    // Use this for initialization
    void Start () {
        towerManager = GetComponent<TowerManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Upgrade1()
    {
       towerManager.opponentToShoot = 3;
       towerManager.IncreaseDamage(2);
    }

    public void Upgrade2()
    {
       towerManager.IncreaseDamage(4);
       archerTower.IncreaseRange(1.1f);
    }

    public void Upgrade3()
	{
        towerManager.towerFreq = 0.5f;
        towerManager.IncreaseDamage(8);
    }

    public void Upgrade4()
    {
        towerManager.IncreaseDamage(16);
    }

    public void Upgrade5()
    {
        towerManager.opponentToShoot = 5;
        towerManager.IncreaseDamage(32);

        archerTower.IncreaseRange(1.2f);
    }

    public void Upgrade6()
    {
        towerManager.IncreaseDamage(64);

    }
}
