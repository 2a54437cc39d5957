/*
 * Six helper tower steps that each pass a fixed pair of factors to
 * HelperTower.CheckTowersInRangeAndApplyBoost; the first rises by 0.1 per step from 1.2 to 1.7 and
 * the second by 0.05 from 1.1 to 1.35.
 */
using UnityEngine;

public class HelperTowerUpgrades : MonoBehaviour {

    public TowerManager towerManager;
    public HelperTower helperTower;
    // Use this for initialization
    void Start () {
        towerManager = GetComponent<TowerManager>();
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        // Each step passes its own full pair rather than a change from the previous one.
        helperTower.CheckTowersInRangeAndApplyBoost(1.2f, 1.1f);
    }
    public void Upgrade2()
    {
        helperTower.CheckTowersInRangeAndApplyBoost(1.3f, 1.15f);
    }
    public void Upgrade3()
    {
        helperTower.CheckTowersInRangeAndApplyBoost(1.4f, 1.2f);
    }
    public void Upgrade4()
    {
        helperTower.CheckTowersInRangeAndApplyBoost(1.5f, 1.25f);
    }
    public void Upgrade5()
    {
        helperTower.CheckTowersInRangeAndApplyBoost(1.6f, 1.3f);
    }
    public void Upgrade6()
    {
        helperTower.CheckTowersInRangeAndApplyBoost(1.7f, 1.35f);
    }
    #endregion


}
