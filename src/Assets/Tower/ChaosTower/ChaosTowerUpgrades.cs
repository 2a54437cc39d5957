/*
 * Holds the chaos tower's single upgrade, which moves its effect object onto a marker and changes
 * range, towerFreq and damage through the ChaosTower and the TowerManager fetched in Start.
 */
using UnityEngine;

public class ChaosTowerUpgrades : MonoBehaviour 
{
    public TowerManager towerManager;
    public ChaosTower chaosTower;
    public GameObject towerEffect;
    public Transform upgradedEffectPlace;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
        
    }
    
    // Update is called once per frame
    void Update ()
    {
		
	}
    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        towerEffect.transform.position = upgradedEffectPlace.position;
        chaosTower.IncreaseRange(1.2f);
        towerManager.towerFreq = .25f;
        towerManager.IncreaseDamage(1000);
    }
    #endregion
}
