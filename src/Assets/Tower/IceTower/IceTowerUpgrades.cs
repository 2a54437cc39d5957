/*
 * Six ice tower steps, every one calling IncreaseRange(1.1f) on the IceTower. On top of that they
 * change towerFreq, target count and ice duration, turn on area damage at step 5 and set the
 * exploding-corpse flag at step 6.
 */
using UnityEngine;

public class IceTowerUpgrades : MonoBehaviour 
{
    public TowerManager towerManager;
    public IceTower icetower;
    public GameObject iceAnim;
    public Transform upgradedAnimPlace;

    // Use this for initialization
    void Start () {
        towerManager = GetComponent<TowerManager>();

    }

    #region TowerUpgradeMethods
    public void Upgrade1()
    {
        icetower.IncreaseRange(1.1f);

    }
    public void Upgrade2()
    {
        icetower.IncreaseRange(1.1f);
        towerManager.towerFreq = 0.75f;
        
    }
    public void Upgrade3()
    {
        icetower.IncreaseRange(1.1f);
        // Multiplied, so after steps 3, 5 and 6 the duration is 1.5³ = 3.375 times the start, e.g.
        // 2 s becomes 6.75 s.
        icetower.iceDuration *= 1.5f;

    }
    public void Upgrade4()
    {
        icetower.IncreaseRange(1.1f);
        towerManager.opponentToShoot = 3;

    }
    public void Upgrade5()
    {
        icetower.IncreaseRange(1.1f);
        icetower.iceDuration *= 1.5f;
        // The area damage flag and its effect object are switched on together.
        towerManager.isAreaDamage = true;
        icetower.areaEffect.SetActive(true);

    }
    public void Upgrade6()
    {
        iceAnim.transform.position = upgradedAnimPlace.position;
        icetower.IncreaseRange(1.1f);
        icetower.isSlowExplodingCorpse = true;
        icetower.iceDuration *= 1.5f;
    }
    #endregion
}
