/*
 * Seven whirlwind tower steps on the WhirlwindTower and on the TowerManager fetched in Start. Step
 * 1 turns stunning on with rate 10 and duration .1, and later steps assign higher rates up to 40
 * and durations up to .5. Damage amounts double from 6 to 384, and step 4 also widens range and
 * shows the second hammer sprite.
 */
using UnityEngine;

public class WhirlwindTowerUpgrades : MonoBehaviour
{
    public TowerManager towerManager;
    public WhirlwindTower whirlWindTower;
    public SpriteRenderer hammerRenderer;

    public Sprite[] hammers;

    void Start()
    {
        towerManager = GetComponent<TowerManager>();
    }

    #region TowerUpgradeFunctions
    public void Upgrade1()
    {
        towerManager.IncreaseDamage(6);
        whirlWindTower.isStunning = true;
        whirlWindTower.stunRate = 10;
        whirlWindTower.stunDuration = .1f;
    }
    public void Upgrade2()
    {
        towerManager.towerFreq = .75f;

        towerManager.IncreaseDamage(12);
        whirlWindTower.stunDuration = .2f;
    }

    public void Upgrade3()
    {
        towerManager.IncreaseDamage(24);
        whirlWindTower.stunDuration = .25f;
    }
    public void Upgrade4()
    {
        whirlWindTower.IncreaseRange(1.1f);
        // hammers needs at least two entries for this index.
        hammerRenderer.sprite = hammers[1];
        whirlWindTower.stunRate = 20;
        whirlWindTower.stunDuration = .3f;
        towerManager.IncreaseDamage(48);

    }
    public void Upgrade5()
    {
        towerManager.IncreaseDamage(96);
        whirlWindTower.stunRate = 25;
        whirlWindTower.stunDuration = .4f;
    }
    public void Upgrade6()
    {
        towerManager.towerFreq = .5f;

        towerManager.IncreaseDamage(192);
        whirlWindTower.stunRate = 30;

        whirlWindTower.stunDuration = .5f;

    }
    /// <summary>
    /// Duration stays at .5 from step 6; only damage and rate change.
    /// </summary>
    public void Upgrade7()
    {
        towerManager.IncreaseDamage(384);
        whirlWindTower.stunRate = 40;

    }


    #endregion

}
