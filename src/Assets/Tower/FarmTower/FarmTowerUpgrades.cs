/*
 * Six farm tower steps that only call IncreaseDamage on the TowerManager fetched in Start, the
 * amount tripling each step: 3, 9, 27, 81, 243, 729, so step n passes 3 to the power n.
 */
using UnityEngine;

public class FarmTowerUpgrades : MonoBehaviour {

    public TowerManager towerManager;
    
    // Use this for initialization
    void Start () {
        // Replaces any Inspector value with the TowerManager on this object.
        towerManager = GetComponent<TowerManager>();
      
    }
    
	
	// Update is called once per frame
	void Update () {
		
	}

    #region TowerUpgrade Methods
    public void Upgrade1()
    {
        towerManager.IncreaseDamage(3);
    }

    public void Upgrade2()
    {
        towerManager.IncreaseDamage(9);
    }
    public void Upgrade3()
    {
        towerManager.IncreaseDamage(27);

    }
    public void Upgrade4()
    {
        towerManager.IncreaseDamage(81);


    }
    public void Upgrade5()
    {
        towerManager.IncreaseDamage(243);
    }
    public void Upgrade6()
    {
        towerManager.IncreaseDamage(729);
    }
    #endregion
}
