/*
 * Seven Zeus tower steps on the TowerManager fetched in Start. The target count goes 2 through 7,
 * then 10, and damage amounts are each twice the last minus one, from 7 to 193. towerFreq is .75,
 * then .5 at step 3 and .25 at step 7.
 */
using UnityEngine;

public class ZeusTowerUpgrades : MonoBehaviour
{
    public TowerManager towerManager;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
    }

    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        towerManager.towerFreq = .75f;
        towerManager.IncreaseDamage(7);
        towerManager.opponentToShoot = 2;
    }
    public void Upgrade2()
    {
        towerManager.opponentToShoot = 3;
        towerManager.IncreaseDamage(13);

    }
    public void Upgrade3()
    {
        towerManager.opponentToShoot = 4;
        towerManager.towerFreq = .5f;
        towerManager.IncreaseDamage(25);

    }
    public void Upgrade4()
    {
        towerManager.opponentToShoot = 5;
        towerManager.IncreaseDamage(49);

    }
    public void Upgrade5()
    {
        towerManager.opponentToShoot = 6;
        towerManager.IncreaseDamage(97);

    }
    public void Upgrade6()
    {
        towerManager.IncreaseDamage(193);
        towerManager.opponentToShoot = 7;

    }
    /// <summary>
    /// The last step adds no damage.
    /// </summary>
    public void Upgrade7()
    {
        towerManager.towerFreq = .25f;
        towerManager.opponentToShoot = 10;

    }
    #endregion
}
