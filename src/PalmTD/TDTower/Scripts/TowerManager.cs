/*
 * Controls one tower from placement to full upgrade. While unbuilt it follows the pointer;
 * TowerBuilt then charges the difficulty-scaled price, registers the tower with the constructor,
 * plays the construction frames and replays any saved upgrades. Each upgrade is read from an array
 * filled from the tdTowerUpgrades list, charged, and forwarded by message name to
 * relatedTowerUpgrades, whose handlers (as in ArcherTowerUpgrades) call back into IncreaseDamage.
 * Damage is kept as base × damageMultiplier × strongest helper boost, so AddHelperTower divides
 * the current boost out before applying a new one. The attack scripts read towerDamage, towerFreq,
 * opponentToShoot and isTowerBuilt from here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class TowerManager : MonoBehaviour 
{

    public TowerTypes towerType;
    public SpriteRenderer towerRenderer;
    public int piercingEffect;
    public bool isAreaDamage;
    public int kills;
    [HideInInspector]
    public bool isTowerBuilt;
    [HideInInspector]
    public SpriteRenderer towerAreaImage;
    public GameObject towerMissle;
    public ParticleSystem towerFireEffect;
    public GameObject towerFireGroundHitEffect;
    public GameObject relatedTowerUpgrades;
    public GameObject relatedCustomTowerManager;
    [HideInInspector]
    public Vector2 touchPos;
    float newZOffset;
    public bool isBonusUsed;
    /// <summary>
    /// Set by CheckIsBonusUsed to 2 when this tower type's bonus is used, else 1; damage is
    /// multiplied by it in IncreaseDamage and divided by it in AddHelperTower.
    /// </summary>
    public int damageMultiplier;
    [HideInInspector]
    public int currentUpgrade;
    /// <summary>
    /// Number of upgrades to replay without charging gold after the tower is built.
    /// </summary>
    public int upgradeFromLoadData;
	public int currentUpgradeRequiredRank;
    [HideInInspector]
    public int totalUpgradeCount;

	/// <summary>
	/// Seconds between attacks, used by the attack scripts' WaitForSeconds.
	/// </summary>
	public float towerFreq = 2;
	/// <summary>
	/// Base build price; it is scaled by difficulty at build time and each upgrade price is added
	/// to it, so it tracks the total spent on this tower.
	/// </summary>
	public int towerPrice=10;
	public int towerDamage =1;
	public bool isLandUnit = true;
	public int opponentToShoot =1;
    [TextArea(3,10)]
    public string towerInfo;

	public bool canAttackLandEnemy = true;
	public bool canAttackFlyingEnemy = true;

    /// <summary>
    /// Layer mask passed to OverlapBoxAll when searching for helper tower areas.
    /// </summary>
    int towerAreaLayer = 256;
    public List<HelperTower> helperTowers;
    public float helperTowerRangeIncrease;
    public float helperTowerDmgIncrease;
    Collider2D[] cols;
    [HideInInspector]
    public int flyingEnemyLayerMask = 8192;
    [HideInInspector]
    public int landEnemyLayerMask = 4096;
    /// <summary>
    /// Equals the land mask plus the flying mask (4096 + 8192), so both kinds of enemy match.
    /// </summary>
    [HideInInspector]
    public int mixedEnemyLayerMask = 12288;
    [HideInInspector]
    public int layerMask;

    public TDTowerUpgrades tdTowerUpgrades;
    /// <summary>
    /// Filled in Start with the same elements as tdTowerUpgrades.towerUpgrades, in list order.
    /// </summary>
    TowerUpgrades[] towerUpgrades;

    public Sprite[] constructionSprites;
    public SpriteRenderer consturctionSprite;
    GameObject createdConstructionArea;

    // Use this for initialization
    void Start () {
        // Helper boosts start at 1, so multiplying or dividing by them leaves damage and range
        // unchanged until a helper is found.
        helperTowers = new List<HelperTower>();
        helperTowerDmgIncrease = 1;
        helperTowerRangeIncrease = 1;



        // CheckIsBonusUsed must run first because it sets damageMultiplier; with the bonus used, a
        // base damage of 5 becomes 10.
        CheckIsBonusUsed();
        towerDamage = towerDamage * damageMultiplier;

        towerUpgrades = new TowerUpgrades[tdTowerUpgrades.towerUpgrades.Count];
        foreach(TowerUpgrades tUpgrade in tdTowerUpgrades.towerUpgrades)
        {
            towerUpgrades[tdTowerUpgrades.towerUpgrades.IndexOf(tUpgrade)] = tUpgrade;
        }

        // Chooses which enemy layer mask this tower targets from its land and flying flags.
        SetLayerMask();
        totalUpgradeCount = towerUpgrades.Length;
        // Upgrade prices are scaled once here; SetManagersRequiredRankField reads
        // towerUpgrades[0], so the list needs at least one entry.
        SetTowerUpgradePricesAccordingToDifficulty();
        SetManagersRequiredRankField();
    }
	
	// Update is called once per frame
	void Update () {
		// Until the tower is built, a selected tower follows the mouse at z = -5 while the player
		// places it.
		if (!isTowerBuilt)
		{
            if ( GameManager.Instance.playerController.isTowerSelected)
            {
                touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.position = new Vector3(touchPos.x, touchPos.y,-5);
            }
		}
	}

    /// <summary>
    /// Waits half a second after the build starts, then replays the saved upgrade count through
    /// UpgradeTower(true). That call skips the gold charge but still adds each price to towerPrice
    /// and sends each UpgradeN message in order.
    /// </summary>
    public IEnumerator PerformUpgradesFromLoad()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < upgradeFromLoadData; i++)
        {
            UpgradeTower(true);
        }
    }

    /// <summary>
    /// Scales every upgrade price in place by the difficulty multiplier and truncates toward zero:
    /// 75 × 1.5 = 112.5 becomes 112. A difficulty outside the three cases leaves the prices as they
    /// are. Each call scales the already scaled values again.
    /// </summary>
    public void SetTowerUpgradePricesAccordingToDifficulty()
    {
        for(int i = 0; i < towerUpgrades.Length; i++)
        {
            switch (GameManager.Instance.gameDifficulty)
            {
                case GameDifficulty.EASY:
                towerUpgrades[i].upgradePrice = (int)(towerUpgrades[i].upgradePrice * GameConstants.Instance.easyModePriceMulttipler);
                    break;
                case GameDifficulty.MEDIUM:
                    towerUpgrades[i].upgradePrice = (int)(towerUpgrades[i].upgradePrice * GameConstants.Instance.mediumModePriceMulttipler);
                    break;
                case GameDifficulty.HARD:
                    towerUpgrades[i].upgradePrice = (int)(towerUpgrades[i].upgradePrice * GameConstants.Instance.hardModePriceMulttipler);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies towerUpgrades[currentUpgrade], so currentUpgrade must be below totalUpgradeCount. It
    /// charges the price unless replaying save data, adds the price to towerPrice and swaps the
    /// sprite. It then advances currentUpgrade and sends the message named after the new count, so
    /// applying index 0 sends Upgrade1.
    /// </summary>
    public void UpgradeTower(bool fromSaveData)
    {
        if (!fromSaveData)
        {
            GameManager.Instance.GoldChange(-towerUpgrades[currentUpgrade].upgradePrice);
        }
        
        towerPrice += towerUpgrades[currentUpgrade].upgradePrice;
        towerRenderer.sprite = towerUpgrades[currentUpgrade].upgradeSprite;
        currentUpgrade++;
        // The next required rank is read only while another upgrade remains, which keeps the index
        // inside the array.
        if (currentUpgrade<totalUpgradeCount)
        {
            SetManagersRequiredRankField();
        }
        SoundManager.Instance.PlaySound(InGameSounds.TOWERBUILD);
        // Counts above 7 match no case, so no message is sent for them.
        switch (currentUpgrade)
        {
            case 1:
                relatedTowerUpgrades.SendMessage("Upgrade1");
                break;
            case 2:
                relatedTowerUpgrades.SendMessage("Upgrade2");
                break;
            case 3:
                relatedTowerUpgrades.SendMessage("Upgrade3");
                break;
            case 4:
                relatedTowerUpgrades.SendMessage("Upgrade4");
                break;
            case 5:
                relatedTowerUpgrades.SendMessage("Upgrade5");
                break;
            case 6:
                relatedTowerUpgrades.SendMessage("Upgrade6");
                break;
            case 7:
                relatedTowerUpgrades.SendMessage("Upgrade7");
                break;
        }
        UpdateTowerAttributesPanelVariables();
    }

    /// <summary>
    /// With an upgrade remaining, the panel shows the next upgrade's sprite, info and price. When
    /// currentUpgrade equals totalUpgradeCount, it shows the last applied sprite with null info and
    /// a price of 0.
    /// </summary>
    public void UpdateTowerAttributesPanelVariables()
    {
        if (currentUpgrade < totalUpgradeCount)
        {
            GameManager.Instance.gameElementsCanvas.towerAttiributesPanel.GetComponent<TowerAttiributesPanelManager>().CheckCurrentTowerUpdateFeatures(towerUpgrades[currentUpgrade].upgradeSprite, towerUpgrades[currentUpgrade].upgradeInfo, towerUpgrades[currentUpgrade].upgradePrice, towerType);
        }
        else
        {
            GameManager.Instance.gameElementsCanvas.towerAttiributesPanel.GetComponent<TowerAttiributesPanelManager>().CheckCurrentTowerUpdateFeatures(towerUpgrades[currentUpgrade - 1].upgradeSprite, null, 0, towerType);
        }
    }

    void SetManagersRequiredRankField()
    {
        currentUpgradeRequiredRank = towerUpgrades[currentUpgrade].upgradeUnlockRank;     
    }

    /// <summary>
    /// Runs the build sequence as a coroutine. Everything before its first yield happens in this
    /// call, and the construction frames play over the following frames.
    /// </summary>
    public void TowerBuilt(bool fromSaveData)
    {
        StartCoroutine(TowerBuildMutualActions(fromSaveData));
    }

    public void TowerSelected()
    {
        if (towerAreaImage)
        {
            towerAreaImage.enabled = true;
        }
    } 

    /// <summary>
    /// Only built towers hide their range image, so it stays visible while a tower is being placed.
    /// </summary>
    public void TowerDeSelected()
    {
        if (isTowerBuilt)
        {
            if (towerAreaImage)
            {
                towerAreaImage.enabled = false;
            }
        }
    }

    /// <summary>
    /// Both branches compute -0.1 - 0.9 × (top − y) / top, because top + |y| equals top − y for
    /// negative y. With top 5: y 5 gives -0.1, y 0 gives -1.0 and y -5 gives -1.9, so lower towers
    /// get a more negative z.
    /// </summary>
    void LocateZPosAccordingToHeigt()
    {
        if (transform.position.y >= 0)
        {
            newZOffset = -0.1f + ((GameManager.Instance.screenTopPoint - transform.position.y) * -0.9f / GameManager.Instance.screenTopPoint);
        }
        else
        {
            newZOffset = -0.1f + ((GameManager.Instance.screenTopPoint + Mathf.Abs(transform.position.y)) * -0.9f / GameManager.Instance.screenTopPoint);
        }

        transform.position = new Vector3(transform.position.x, transform.position.y, newZOffset);
    }

    /// <summary>
    /// A tower with neither flag set falls through to the land mask.
    /// </summary>
    public void SetLayerMask()
    {
        if (canAttackFlyingEnemy && canAttackLandEnemy)
        {
            layerMask = mixedEnemyLayerMask;
        }
        else if (canAttackFlyingEnemy)
        {
            layerMask = flyingEnemyLayerMask;
        }
        else
        {
            layerMask = landEnemyLayerMask;
        }
    }

	/// <summary>
	/// Upgrading is allowed when this type's global rank meets the next upgrade's required rank, or
	/// when this type's upgrades are unlocked outright.
	/// </summary>
	public bool CheckIfTowerReachedRequiredRankForUpgrade()
	{
        if (currentUpgradeRequiredRank <= GameConstants.Instance.GetRank(towerType) || GameConstants.Instance.IsTowerUpgradesUnlocked(towerType))
        {
            return true;
        }   
        else
        {
            return false;
        }
	}

    /// <summary>
    /// The build price is scaled by difficulty once per build, matching the scaling of upgrade
    /// prices in Start.
    /// </summary>
    IEnumerator TowerBuildMutualActions(bool fromSaveData)
    {
        switch (GameManager.Instance.gameDifficulty)
        {
            case GameDifficulty.EASY:
                towerPrice = (int)(towerPrice * GameConstants.Instance.easyModePriceMulttipler);
                break;
            case GameDifficulty.MEDIUM:
                towerPrice = (int)(towerPrice * GameConstants.Instance.mediumModePriceMulttipler);
                break;
            case GameDifficulty.HARD:
                towerPrice = (int)(towerPrice * GameConstants.Instance.hardModePriceMulttipler);
                break;
        }

        // Setting isTowerBuilt is what lets the attack scripts' Update start firing.
        GameManager.Instance.towerConstructer.createdTowers.Add(this.towerType);
        GameManager.Instance.towerConstructer.towers.Add(gameObject);
        this.isTowerBuilt = true;

        if (!fromSaveData)
        {
            GameManager.Instance.GoldChange(towerPrice * -1);
        }

        towerRenderer.sortingOrder = 0;

        LocateZPosAccordingToHeigt();

        // The colliders are switched on only once the tower is built.
        GetComponent<BoxCollider2D>().enabled = true;

        if (GetComponentInChildren<CircleCollider2D>())
        {
            GetComponentInChildren<CircleCollider2D>().enabled = true;
        }
        // Started before CheckHelperTowersInRange, but its 0.5-second wait means saved upgrades
        // are replayed after the helper boosts are in place.
        StartCoroutine(PerformUpgradesFromLoad());

        CheckHelperTowersInRange();
        if (towerAreaImage)
        {
            towerAreaImage.enabled = false;
        }
        // During construction the zeppelin hides its road image instead of the tower sprite; both
        // are shown again after the last frame.
        if (towerType == TowerTypes.ZEPPLIN)
        {
            GetComponent<ZeppelineTowerUpgrades>().roadImage.gameObject.SetActive(false);
        }
        else
        {
            towerRenderer.gameObject.SetActive(false);
        }

        

        // A child object at local (0, 0.5, 0.1) and 0.75 scale carries the construction animation.
        createdConstructionArea = new GameObject("ConstructionArea");
        createdConstructionArea.transform.parent = this.transform;
        createdConstructionArea.transform.localPosition = new Vector3(0, 0.5f,0.1f);
        createdConstructionArea.transform.localScale = new Vector3(0.75f, 0.75f, 1);

        consturctionSprite = createdConstructionArea.AddComponent<SpriteRenderer>();

        SoundManager.Instance.PlaySound(InGameSounds.TOWERBUILD);
        // Each construction frame shows for 0.2 s, so n frames take 0.2 × n seconds; with an empty
        // array the fade starts at once.
        for (int i = 0; i < constructionSprites.Length; i++)
        {
             consturctionSprite.sprite = constructionSprites[i];
             yield return new WaitForSeconds(0.2f);

        }
        // DOTween fades the construction sprite to half alpha over 0.1 s, and it stays on as a
        // child of the tower.
        consturctionSprite.DOFade(.5f, 0.1f);

        if (towerType == TowerTypes.ZEPPLIN)
        {
            GetComponent<ZeppelineTowerUpgrades>().roadImage.gameObject.SetActive(true);
        }
        else
        {
            towerRenderer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Helper towers are skipped. Both branches first strip the current boost: damage is divided by
    /// the helper boost, floored and divided by damageMultiplier to recover the base, and range is
    /// scaled by the inverse boost. After the list changes, the strongest boost is recomputed and
    /// reapplied. Example: damage 6, multiplier 2 and boost 1.5 give base 2; a new boost of 2 then
    /// gives ceil(2 × 2 × 2) = 8.
    /// </summary>
    public void AddHelperTower(bool isAdd,HelperTower helperTower)
    {
        if (towerType !=TowerTypes.HELPER)
        {
            if (isAdd)
            {
                towerDamage = Mathf.FloorToInt(towerDamage / helperTowerDmgIncrease) / damageMultiplier;
                relatedCustomTowerManager.SendMessage("IncreaseRange", 1 / helperTowerRangeIncrease);

                // Removing first keeps a single entry for a helper that is already listed, as when
                // CheckHelperTowersInRange adds it just before calling here.
                if (helperTowers.Contains(helperTower))
                {
                    helperTowers.Remove(helperTower);
                }
                helperTowers.Add(helperTower);
                CompareHelperTowerVars();
            }
            else
            {
                towerDamage = Mathf.FloorToInt(towerDamage / helperTowerDmgIncrease) / damageMultiplier;
                relatedCustomTowerManager.SendMessage("IncreaseRange", 1 / helperTowerRangeIncrease);
                helperTowers.Remove(helperTower);
                // With no helpers left both boosts return to 1, so the reapplied damage equals
                // base × damageMultiplier.
                if (helperTowers.Count > 0)
                {
                    CompareHelperTowerVars();
                }
                else
                {
                    helperTowerRangeIncrease = 1;
                    helperTowerDmgIncrease = 1;
                }
            }

            IncreaseDamage(towerDamage);
            relatedCustomTowerManager.SendMessage("IncreaseRange", helperTowerRangeIncrease);
        }
    }

    /// <summary>
    /// Takes the largest range boost and the largest damage boost among the listed helpers, not
    /// their sum, with 1 as the floor: boosts 1.2 and 1.5 give 1.5.
    /// </summary>
    void CompareHelperTowerVars()
    {
        helperTowerRangeIncrease = 1;
        helperTowerDmgIncrease = 1;

        foreach (HelperTower helperTower in helperTowers)
        {
            if (helperTower.rangeBoost > helperTowerRangeIncrease )
            {
                helperTowerRangeIncrease = helperTower.rangeBoost;
            }
            if (helperTower.dmgBoost > helperTowerDmgIncrease)
            {
                helperTowerDmgIncrease = helperTower.dmgBoost;
            }
        }
    }

    /// <summary>
    /// Searches a box the size of this tower's BoxCollider2D, scaled by its own and its parent's x
    /// scale, on towerAreaLayer. The tower's own colliders are skipped. Colliders whose parent is a
    /// helper tower have their HelperTower registered. This needs a parent transform, and every hit
    /// collider needs a parent carrying a TowerManager.
    /// </summary>
    public void CheckHelperTowersInRange()
    {
        if (towerType !=TowerTypes.HELPER)
        {
            cols = Physics2D.OverlapBoxAll(transform.position, GetComponent<BoxCollider2D>().size * transform.localScale.x * transform.parent.localScale.x, 0, towerAreaLayer);

            if (cols.Length > 0)
            {
                foreach (Collider2D controlCol in cols)
                {
                    if (controlCol.transform.parent.gameObject != this.gameObject)
                    {
                        if (controlCol.transform.parent.gameObject.GetComponent<TowerManager>().towerType == TowerTypes.HELPER)
                        {
                            helperTowers.Add(controlCol.gameObject.GetComponent<HelperTower>());
                            AddHelperTower(true, controlCol.gameObject.GetComponent<HelperTower>());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the damage rather than adding to it: base × damageMultiplier × strongest helper boost,
    /// rounded up. Base 16, multiplier 2 and boost 1.25 give 40.
    /// </summary>
    public void IncreaseDamage(int newBaseDamage)
    {
        towerDamage = Mathf.CeilToInt(newBaseDamage * damageMultiplier * (helperTowerDmgIncrease));
    }

    /// <summary>
    /// An unflagged tower takes the global used-bonus flag for its type, and a flagged tower writes
    /// its flag to that global. Types outside the listed cases read as unused. The result then sets
    /// damageMultiplier to 2 or 1.
    /// </summary>
    void CheckIsBonusUsed()
    {
        if (!isBonusUsed)
        {
            switch (towerType)
            {
                case TowerTypes.ARCHER:
                    isBonusUsed = BonusManager.Instance.isArcherBonusUsed;
                    break;
                case TowerTypes.CANNON:
                    isBonusUsed = BonusManager.Instance.isCannonBonusUsed;
                    break;
                case TowerTypes.BOOMERANG:
                    isBonusUsed = BonusManager.Instance.isBoomerangBonusUsed;
                    break;
                case TowerTypes.LIGHTNING:
                    isBonusUsed = BonusManager.Instance.isLightningBonusUsed;
                    break;
                case TowerTypes.ZEUS:
                    isBonusUsed = BonusManager.Instance.isZeusBonusUsed;
                    break;
                case TowerTypes.ZEPPLIN:
                    isBonusUsed = BonusManager.Instance.isZeppelinBonusUsed;
                    break;
                case TowerTypes.TRAP:
                    isBonusUsed = BonusManager.Instance.isTrapBonusUsed;
                    break;
                case TowerTypes.WHIRLWIND:
                    isBonusUsed = BonusManager.Instance.isWhirlwindBonusUsed;
                    break;
                default:
                    isBonusUsed = false;
                    break;
            }
        }
        else
        {
            switch (towerType)
            {
                case TowerTypes.ARCHER:
                    BonusManager.Instance.isArcherBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.CANNON:
                    BonusManager.Instance.isCannonBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.BOOMERANG:
                    BonusManager.Instance.isBoomerangBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.LIGHTNING:
                    BonusManager.Instance.isLightningBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.ZEUS:
                    BonusManager.Instance.isZeusBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.ZEPPLIN:
                    BonusManager.Instance.isZeppelinBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.TRAP:
                    BonusManager.Instance.isTrapBonusUsed = isBonusUsed;
                    break;
                case TowerTypes.WHIRLWIND:
                    BonusManager.Instance.isWhirlwindBonusUsed = isBonusUsed;
                    break;
                default:
                    break;
            }
        }

        if (isBonusUsed)
        {
            damageMultiplier = 2;
        }
        else
        {
            damageMultiplier = 1;
        }
        
    }

    /// <summary>
    /// Plays the same 0.2-second construction frames on a new child, without the offset, scale,
    /// sound or fade of the build sequence.
    /// </summary>
    public IEnumerator ConstructTower()
    {
        createdConstructionArea = new GameObject("ConstructionArea");
        createdConstructionArea.transform.parent = this.transform;

        consturctionSprite = createdConstructionArea.AddComponent<SpriteRenderer>();

        for (int i = 0; i < constructionSprites.Length; i++)
        {
            consturctionSprite.sprite = constructionSprites[i];
            yield return new WaitForSeconds(0.2f);

        }
    }
}
