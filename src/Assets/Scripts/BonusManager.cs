/*
 * Turns the player's chosen bonuses into flags, an extra-life amount and a starting wave on
 * GameManager. A single instance is kept: a later copy destroys itself. ExecuteBonuses always
 * resets everything first, so calling it again recomputes from the current list instead of piling
 * values up. Both methods write GameManager.Instance, so that instance must exist before they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusManager : MonoBehaviour
{
    public static BonusManager Instance;

    public List<Bonus> selectedBonuses;

    public bool isArcherBonusUsed;

    public bool isCannonBonusUsed;

    public bool isBoomerangBonusUsed;

    public bool isLightningBonusUsed;

    public bool isZeusBonusUsed;

    public bool isZeppelinBonusUsed;

    public bool isTrapBonusUsed;

    public bool isWhirlwindBonusUsed;

    public int bonusExtraLife;

    private void Awake()
    {
        // Only the first instance creates the list, so selections made on it are not wiped when a
        // duplicate is destroyed.
        if (Instance == null)
        {
            Instance = this;
            selectedBonuses = new List<Bonus>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        ResetAllBonuses();
    }

    public void ExecuteBonuses()
    {
        ResetAllBonuses();
        if (selectedBonuses.Contains(Bonus.Archer))
        {
            isArcherBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Boomerang))
        {
            isBoomerangBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Cannon))
        {
            isCannonBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Trap))
        {
            isTrapBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Zeppelin))
        {
            isZeppelinBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Zeus))
        {
            isZeusBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Lightning))
        {
            isLightningBonusUsed = true;
        }
        if (selectedBonuses.Contains(Bonus.Whirlwind))
        {
            isWhirlwindBonusUsed = true;
        }
        // Life and MegaLife stack: with both selected the total is 200 + 400 = 600. Contains
        // counts duplicates once.
        if (selectedBonuses.Contains(Bonus.Life))
        {
            bonusExtraLife += 200;
        }
        if (selectedBonuses.Contains(Bonus.MegaLife))
        {
            bonusExtraLife += 400;
        }
        if (selectedBonuses.Contains(Bonus.MegaQuickStart))
        {
            GameManager.Instance.startingWave = 50;
        }
        // QuickStart is checked last, so with both quick starts selected the wave ends at 25, not
        // 50.
        if (selectedBonuses.Contains(Bonus.QuickStart))
        {
            GameManager.Instance.startingWave = 25;
        }
    }

    public void ResetAllBonuses()
    {
        isArcherBonusUsed = false;
        isCannonBonusUsed = false;
        isBoomerangBonusUsed = false;
        isLightningBonusUsed = false;
        isZeusBonusUsed = false;
        isZeppelinBonusUsed = false;
        isTrapBonusUsed = false;
        isWhirlwindBonusUsed = false;
        bonusExtraLife = 0;
        GameManager.Instance.startingWave = 0;
    }
}
