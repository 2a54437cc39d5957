/*
 * Keeps the player's gem count, player rank and experience, and a rank and experience pair for
 * each tower type, mirroring each of these values between fields of tdRankSystem and PlayerPrefs
 * keys. Awake makes the first instance the shared Instance, writes zeros into the rank and
 * experience keys on a first launch, then loads gems and the saved ranks and experience from
 * PlayerPrefs; later instances destroy their own GameObject. Experience comes in through
 * SetPlayerExp and SetExp, which add, persist and then run a rank check; on reaching the
 * threshold, that check raises the rank and resets experience to zero through the same setter. The
 * percentage methods recompute the same thresholds for display, and the unlock methods compare the
 * player rank with per-tower unlock ranks or read per-tower flag keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Lives on a scene object, and other code reaches it through the static Instance, which stays null
/// until Awake has run on the first copy.
/// </summary>
public class GameConstants : MonoBehaviour
{
    Uri asd;
    /// <summary>
    /// Set only by the first instance to reach Awake and never cleared by the code here.
    /// </summary>
    public static GameConstants Instance;
    /// <summary>
    /// Holds the live rank, experience and unlock-rank values; every getter and setter here reads
    /// or writes its fields, and SetAllVariables fills it from PlayerPrefs.
    /// </summary>
    public TDRankSystem tdRankSystem;
    public TDOpponentElements tdOpponents;
    public TDBossElements tdBosses;
    public TDTowerElements tdTowers;
    public TdMapElements tdMapElements;
    public List<Tips> tips;

    /// <summary>
    /// In-memory copy of the GEM key; GemChange updates both together.
    /// </summary>
    public int playerGem;

    /// <summary>
    /// Snapshot of the player rank taken at the end of Awake; SetPlayerRank does not update it, so
    /// GetPlayerRank gives the current value.
    /// </summary>
    public int currentRank;

    /// <summary>
    /// Scratch threshold shared by both rank checks and both percentage methods; each one
    /// overwrites it before reading it, so its value between calls carries no meaning.
    /// </summary>
    float requiredExpToLevelUp;

    /// <summary>
    /// Price multipliers for three difficulty modes; HideInInspector only hides them from the
    /// editor, and Unity still serializes public fields, so saved scene data can replace these
    /// initial values.
    /// </summary>
    [HideInInspector]
    public float easyModePriceMulttipler = 1;
    [HideInInspector]
    public float mediumModePriceMulttipler = 1.25f;
    [HideInInspector]
    public float hardModePriceMulttipler = 1.5f;



    /// <summary>
    /// Tower step: a tower at rank r needs (r + 1) * 2 experience, so rank 0 needs 2 and rank 3
    /// needs 8.
    /// </summary>
    int initialRequiredSequentialRank = 2;
    /// <summary>
    /// Player base, multiplied by a power of two in the player threshold, which gives 20 experience
    /// for rank 0.
    /// </summary>
    int initialRequiredSequentialRankForPlayer = 10;

    /// <summary>
    /// The order matters: FirstTimeExecutions runs before SetAllVariables so a first launch reads
    /// back the zeros it wrote, and SetAllVariables runs before GetPlayerRank so currentRank holds
    /// the saved rank rather than whatever tdRankSystem held before loading.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            FirstTimeExecutions();
            // A missing GEM key reads as 0, so a player with no saved value starts with no gems.
            playerGem = PlayerPrefs.GetInt("GEM");
            SetAllVariables();
            currentRank = GetPlayerRank();

        }
        else if (Instance != this)
        {
            // Any later copy removes its whole GameObject, so only the first Instance and the
            // state it loaded remain.
            Destroy(gameObject);
        }
    }

    public int GetPlayerGem()
    {
        return playerGem;
    }

    /// <summary>
    /// A count of 0 resets the total to zero instead of doing nothing. Any other value is added, so
    /// spending passes a negative count; for example, 50 gems with count -20 leaves 30. The total
    /// is not clamped, and the result is written to GEM at once.
    /// </summary>
    public void GemChange(int count)
    {
        if (count == 0)
            playerGem = 0;
        else
            playerGem += count;

        PlayerPrefs.SetInt("GEM", playerGem);
    }
    /// <summary>
    /// Writes the field and the PLAYERRANK key together so the rank survives restarts; currentRank
    /// is left as it was.
    /// </summary>
    public void SetPlayerRank(int rank)
    {
        tdRankSystem.playerRank = rank;
        PlayerPrefs.SetInt("PLAYERRANK", rank);
    }
    /// <summary>
    /// Saves under the enum name plus RANK, such as ARCHERRANK, before updating the matching field.
    /// A value with no case still gets its key written but changes no field.
    /// </summary>
    public void SetRank(TowerTypes whichRank, int rank)
    {

        PlayerPrefs.SetInt(whichRank.ToString() + "RANK", rank);
        switch (whichRank)
        {
            case TowerTypes.ARCHER:
                tdRankSystem.archerTowerRank = rank; break;
            case TowerTypes.CANNON:
                tdRankSystem.cannonTowerRank = rank; break;
            case TowerTypes.ICE:
                tdRankSystem.iceTowerRank = rank; break;
            case TowerTypes.ZEUS:
                tdRankSystem.zeusTowerRank = rank; break;
            case TowerTypes.MAGIC:
                tdRankSystem.magicTowerRank = rank; break;
            case TowerTypes.BOOMERANG:
                tdRankSystem.boomerangTowerRank = rank; break;
            case TowerTypes.LIGHTNING:
                tdRankSystem.lightningTowerRank = rank;break;
            case TowerTypes.WHIRLWIND:
                tdRankSystem.whirlwindTowerRank = rank;break;
            case TowerTypes.ZEPPLIN:
                tdRankSystem.zepplinTowerRank = rank;break;
            case TowerTypes.TRAP:
                tdRankSystem.trapTowerRank = rank;break;
            case TowerTypes.CHAOS:
                tdRankSystem.chaosTowerRank = rank;break;
            case TowerTypes.FARM:
                tdRankSystem.farmTowerRank = rank; break;
            case TowerTypes.HELPER:
                tdRankSystem.helperTowerRank = rank; break;
        }
    }
    public int GetPlayerRank()
    {
        return tdRankSystem.playerRank;
    }
    /// <summary>
    /// Maps each tower type to its rank field; a type with no case returns 0, the same as an
    /// unranked tower.
    /// </summary>
    public int GetRank(TowerTypes whichRank)
    {
        switch (whichRank)
        {
            case TowerTypes.ARCHER:
                return tdRankSystem.archerTowerRank;
            case TowerTypes.CANNON:
                return tdRankSystem.cannonTowerRank;
            case TowerTypes.ICE:
                return tdRankSystem.iceTowerRank;
            case TowerTypes.ZEUS:
                return tdRankSystem.zeusTowerRank;
            case TowerTypes.MAGIC:
                return tdRankSystem.magicTowerRank;
            case TowerTypes.BOOMERANG:
                return tdRankSystem.boomerangTowerRank;
            case TowerTypes.LIGHTNING:
                return tdRankSystem.lightningTowerRank;
            case TowerTypes.WHIRLWIND:
                return tdRankSystem.whirlwindTowerRank;
            case TowerTypes.ZEPPLIN:
                return tdRankSystem.zepplinTowerRank;
            case TowerTypes.TRAP:
                return tdRankSystem.trapTowerRank;
            case TowerTypes.CHAOS:
                return tdRankSystem.chaosTowerRank;
            case TowerTypes.HELPER:
                return tdRankSystem.helperTowerRank;
            case TowerTypes.FARM:
                return tdRankSystem.farmTowerRank;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Every call, including a clear, first zeroes GameManager.Instance.experienceGained. An
    /// argument of 0 clears stored and saved experience. Any other value is added, saved as
    /// PLAYEREXP and followed by a rank check, which calls back here with 0 after a rank-up, so
    /// experience beyond the threshold is dropped and at most one rank is gained per call.
    /// </summary>
    public void SetPlayerExp(float exp)
    {
        GameManager.Instance.experienceGained = 0;
        if (exp == 0)//Clear Player Exp
        {
            PlayerPrefs.SetFloat("PLAYEREXP", 0);
            tdRankSystem.playerExp = 0;

        }
        else
        {
            // For example, 15 saved plus 10 gives 25, which passes the rank-0 threshold of 20, so
            // the player reaches rank 1 and experience returns to 0.
            tdRankSystem.playerExp += exp;
            PlayerPrefs.SetFloat("PLAYEREXP", tdRankSystem.playerExp);
            RankPlayerIfNeccessary();
        }
    }
    /// <summary>
    /// Same add-or-clear rule as SetPlayerExp, per tower type. On a clear, the EXP key is zeroed
    /// for any type and then the switch zeroes the field. On an add, the field grows, is saved
    /// under the type name plus EXP, and the tower rank check runs, which may call back here with
    /// 0.
    /// </summary>
    public void SetExp(TowerTypes whichExp, int exp)
    {
        // Done outside the switch so the saved key is reset even for a type the switch has no case
        // for.
        if (exp == 0)//Clear Tower Exp
        {
            PlayerPrefs.SetInt(whichExp.ToString() + "EXP", 0);

        }
        switch (whichExp)
        {
            case TowerTypes.ARCHER:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.archerTowerExp = 0;

                }
                else
                {
                    // Each case below repeats this pattern. A tower type only has tracked
                    // experience and rank if it has a case here and in GetExp, SetRank, GetRank,
                    // SetAllVariables and DebugAllValues.
                    tdRankSystem.archerTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.archerTowerExp);
                    RankTowerIfNeccessary(TowerTypes.ARCHER);
                }break;
             case TowerTypes.CANNON:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.cannonTowerExp = 0;

                }
                else
                {
                    tdRankSystem.cannonTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.cannonTowerExp);
                    RankTowerIfNeccessary(TowerTypes.CANNON);
                }break;

            case TowerTypes.ICE:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.iceTowerExp = 0;

                }
                else
                {
                    tdRankSystem.iceTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.iceTowerExp);
                    RankTowerIfNeccessary(TowerTypes.ICE);
                }break;

            case TowerTypes.ZEUS:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.zeusTowerExp = 0;

                }
                else
                {
                    tdRankSystem.zeusTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.zeusTowerExp);
                    RankTowerIfNeccessary(TowerTypes.ZEUS);
                }break;
                
            case TowerTypes.MAGIC:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.magicTowerExp = 0;

                }
                else
                {
                    tdRankSystem.magicTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.magicTowerExp);
                    RankTowerIfNeccessary(TowerTypes.MAGIC);
                }break;
            case TowerTypes.BOOMERANG:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.boomerangTowerExp = 0;

                }
                else
                {
                    tdRankSystem.boomerangTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.boomerangTowerExp);
                    RankTowerIfNeccessary(TowerTypes.BOOMERANG);
                }break;
                
            case TowerTypes.LIGHTNING:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.lightningTowerExp = 0;

                }
                else
                {
                    tdRankSystem.lightningTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.lightningTowerExp);
                    RankTowerIfNeccessary(TowerTypes.LIGHTNING);
                }break;
                
            case TowerTypes.WHIRLWIND:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.whirlwindTowerExp = 0;

                }
                else
                {
                    tdRankSystem.whirlwindTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.whirlwindTowerExp);
                    RankTowerIfNeccessary(TowerTypes.WHIRLWIND);
                }break;
                
            case TowerTypes.ZEPPLIN:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.zepplinTowerExp = 0;

                }
                else
                {
                    tdRankSystem.zepplinTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.zepplinTowerExp);
                    RankTowerIfNeccessary(TowerTypes.ZEPPLIN);
                }break;
                
            case TowerTypes.TRAP:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.trapTowerExp = 0;

                }
                else
                {
                    tdRankSystem.trapTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.trapTowerExp);
                    RankTowerIfNeccessary(TowerTypes.TRAP);
                }break;
                
            case TowerTypes.CHAOS:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.chaosTowerExp = 0;

                }
                else
                {
                    tdRankSystem.chaosTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.chaosTowerExp);
                    RankTowerIfNeccessary(TowerTypes.CHAOS);
                }break;
                
            case TowerTypes.HELPER:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.helperTowerExp = 0;

                }
                else
                {
                    tdRankSystem.helperTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.helperTowerExp);
                    RankTowerIfNeccessary(TowerTypes.HELPER);
                }break;
                
            case TowerTypes.FARM:
                if (exp == 0)//Clear Tower Exp
                {
                    tdRankSystem.farmTowerExp = 0;

                }
                else
                {
                    tdRankSystem.farmTowerExp += exp;
                    PlayerPrefs.SetInt(whichExp.ToString() + "EXP", tdRankSystem.farmTowerExp);
                    RankTowerIfNeccessary(TowerTypes.FARM);
                }break;

        }
    }
    public float GetPlayerExp()
    {
        return tdRankSystem.playerExp;
    }
    public int GetExp(TowerTypes whichExp)
    {
        switch (whichExp)
        {
            case TowerTypes.ARCHER:
                return tdRankSystem.archerTowerExp;
            case TowerTypes.CANNON:
                return tdRankSystem.cannonTowerExp;
            case TowerTypes.ICE:
                return tdRankSystem.iceTowerExp;
            case TowerTypes.ZEUS:
                return tdRankSystem.zeusTowerExp;
            case TowerTypes.MAGIC:
                return tdRankSystem.magicTowerExp;
            case TowerTypes.BOOMERANG:
                return tdRankSystem.boomerangTowerExp;
            case TowerTypes.LIGHTNING:
                return tdRankSystem.lightningTowerExp;
            case TowerTypes.WHIRLWIND:
                return tdRankSystem.whirlwindTowerExp;
            case TowerTypes.ZEPPLIN:
                return tdRankSystem.zepplinTowerExp;
            case TowerTypes.TRAP:
                return tdRankSystem.trapTowerExp;
            case TowerTypes.CHAOS:
                return tdRankSystem.chaosTowerExp;
            case TowerTypes.HELPER:
                return tdRankSystem.helperTowerExp;
            case TowerTypes.FARM:
                return tdRankSystem.farmTowerExp;
            default:
                return 0;

        }
    }
    /// <summary>
    /// Gives one experience point to each tower type found in
    /// GameManager.Instance.towerConstructer.createdTowers. The test is Contains, so a type counts
    /// once per call however many times it appears. Each award goes through SetExp and can rank
    /// that tower up.
    /// </summary>
    public void SetTowerExpAfterWave()
    {
        // Enum.GetValues yields boxed values, hence the casts to TowerTypes below.
        foreach (var item in Enum.GetValues(typeof(TowerTypes)))
        {
            if (GameManager.Instance.towerConstructer.createdTowers.Contains((TowerTypes)item))
            {
                SetExp((TowerTypes)item, 1);
            }
        }
    }
    /// <summary>
    /// The threshold grows linearly: rank 0 needs 2, rank 1 needs 4 and rank 4 needs 10. Reaching
    /// it raises the rank by one and clears experience, so at one point per call a tower at rank 2
    /// ranks up on the sixth call.
    /// </summary>
    void RankTowerIfNeccessary(TowerTypes towerType)
    {
        requiredExpToLevelUp = (GetRank(towerType) + 1) * initialRequiredSequentialRank;


        if (GetExp(towerType) >= requiredExpToLevelUp)
        {
            Debug.Log(towerType.ToString() + " Tower Rank Up");
            // The rank is raised before experience is cleared; the clear takes the exp == 0 path
            // in SetExp, so no second rank check follows.
            SetRank(towerType, GetRank(towerType) + 1);
            SetExp(towerType, 0);

        }
    }
    /// <summary>
    /// Below rank 20 the threshold doubles with each rank as 2^(rank+1) * 10, so rank 0 needs 20,
    /// rank 1 needs 40 and rank 19 needs 10,485,760. From rank 20 it grows linearly as 2^20 * 10 *
    /// (rank - 18), so rank 20 needs 20,971,520 and rank 21 needs 31,457,280.
    /// </summary>
    void RankPlayerIfNeccessary()
    {
        if (GetPlayerRank() < 20)
        {
            // Mathf.Pow returns a float, and 2 to these integer powers is exact in a float; the
            // int cast applies to the power before it is multiplied by 10.
            requiredExpToLevelUp = (int)Mathf.Pow(2, GetPlayerRank() + 1) * initialRequiredSequentialRankForPlayer;
        }
        else
        {
            requiredExpToLevelUp = (int)Mathf.Pow(2, 20) * initialRequiredSequentialRankForPlayer * (GetPlayerRank() - 18);
        }

        // Player experience is a float and the threshold a whole number, so fractional experience
        // counts toward reaching it.
        if (GetPlayerExp() >= requiredExpToLevelUp)
        {
            Debug.Log("Player Rank Up");
            SetPlayerRank(GetPlayerRank() + 1);
            SetPlayerExp(0);
        }
    }
    /// <summary>
    /// Returns progress toward the next tower rank as a fraction; for example, 3 experience at rank
    /// 2 (threshold 6) gives 0.5. It also overwrites the shared threshold field.
    /// </summary>
    public float TowerRankUpPercentage(TowerTypes towerType)
    {
        requiredExpToLevelUp = (GetRank(towerType) + 1) * initialRequiredSequentialRank;
        //For UI
        return GetExp(towerType) / (requiredExpToLevelUp*1f);
        
    }
    /// <summary>
    /// Uses the same thresholds as RankPlayerIfNeccessary and returns a fraction; for example, 30
    /// experience at rank 1 (threshold 40) gives 0.75. Both copies of the formula must change
    /// together, or the display and the actual rank-up will disagree.
    /// </summary>
    public float PlayerRankUpPercentage()
    {
        if (GetPlayerRank() < 20)
        {
            requiredExpToLevelUp = (int)Mathf.Pow(2, GetPlayerRank() + 1) * initialRequiredSequentialRankForPlayer;
        }
        else
        {
            requiredExpToLevelUp = (int)Mathf.Pow(2, 20) * initialRequiredSequentialRankForPlayer * (GetPlayerRank() - 18);
        }

        //For UI
        return GetPlayerExp() / (requiredExpToLevelUp*1f);
    }
    /// <summary>
    /// True when the player rank is at least the tower's unlock rank; for example, player rank 5
    /// unlocks a tower whose unlock rank is 5 but not one at 6. A type with no case is treated as
    /// locked.
    /// </summary>
    public bool CheckIfEnoughRankForTower(TowerTypes towerType)
    {

        switch (towerType)
        {
            case TowerTypes.ARCHER:
                if ((tdRankSystem.playerRank >= tdRankSystem.archerTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.CANNON:
                if ((tdRankSystem.playerRank >= tdRankSystem.cannonTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.ICE:
                if ((tdRankSystem.playerRank >= tdRankSystem.iceTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.ZEUS:
                if ((tdRankSystem.playerRank >= tdRankSystem.zeusTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.MAGIC:
                if ((tdRankSystem.playerRank >= tdRankSystem.magicTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.BOOMERANG:
                if ((tdRankSystem.playerRank >= tdRankSystem.boomerangTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            case TowerTypes.LIGHTNING:
                if ((tdRankSystem.playerRank >= tdRankSystem.lightningTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.WHIRLWIND:
                if ((tdRankSystem.playerRank >= tdRankSystem.whirlwindTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.ZEPPLIN:
                if ((tdRankSystem.playerRank >= tdRankSystem.zepplinTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.TRAP:
                if ((tdRankSystem.playerRank >= tdRankSystem.trapTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.CHAOS:
                if ((tdRankSystem.playerRank >= tdRankSystem.chaosTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.HELPER:
                if ((tdRankSystem.playerRank >= tdRankSystem.helperTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case TowerTypes.FARM:
                if ((tdRankSystem.playerRank >= tdRankSystem.farmTowerUnlockRank))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            default:
                return false;
        }

    }
    /// <summary>
    /// A type with no case falls back to the archer unlock rank rather than 0.
    /// </summary>
    public int GetRankToUnlockTower(TowerTypes towerType)
    {
        switch (towerType)
        {
            case TowerTypes.ARCHER:
                return tdRankSystem.archerTowerUnlockRank;
            case TowerTypes.CANNON:
                return tdRankSystem.cannonTowerUnlockRank;
            case TowerTypes.ICE:
                return tdRankSystem.iceTowerUnlockRank;
            case TowerTypes.ZEUS:
                return tdRankSystem.zeusTowerUnlockRank;
            case TowerTypes.MAGIC:
                return tdRankSystem.magicTowerUnlockRank;
            case TowerTypes.BOOMERANG:
                return tdRankSystem.boomerangTowerUnlockRank;
            case TowerTypes.LIGHTNING:
                return tdRankSystem.lightningTowerUnlockRank;
            case TowerTypes.WHIRLWIND:
                return tdRankSystem.whirlwindTowerUnlockRank;
            case TowerTypes.ZEPPLIN:
                return tdRankSystem.zepplinTowerUnlockRank;
            case TowerTypes.TRAP:
                return tdRankSystem.trapTowerUnlockRank;
            case TowerTypes.CHAOS:
                return tdRankSystem.chaosTowerUnlockRank;
            case TowerTypes.HELPER:
                return tdRankSystem.helperTowerUnlockRank;
            case TowerTypes.FARM:
                return tdRankSystem.farmTowerUnlockRank;
            default:
                return tdRankSystem.archerTowerUnlockRank;
        }
    }
    /// <summary>
    /// Writes 1 under Is plus the enum name plus Unlocked; IsTowerUpgradesUnlocked reads the same
    /// key pattern and SetTowerUnlockButtons writes it.
    /// </summary>
    public void UnlockTowerUpgrades(TowerTypes towerType)
    {
        PlayerPrefs.SetInt("Is" + towerType.ToString() + "Unlocked",1);
    }
    /// <summary>
    /// A missing key reads as 0, so upgrades stay locked until UnlockTowerUpgrades, or
    /// SetTowerUnlockButtons with a positive value, has written the key.
    /// </summary>
    public bool IsTowerUpgradesUnlocked(TowerTypes towerType)
    {
        if (PlayerPrefs.GetInt("Is" + towerType.ToString() + "Unlocked") > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Copies each saved rank and experience into tdRankSystem, and keys never written read as 0.
    /// Player experience uses GetFloat to match the SetFloat in SetPlayerExp, while tower values
    /// use GetInt.
    /// </summary>
    void SetAllVariables()
    {
        tdRankSystem.playerRank = PlayerPrefs.GetInt("PLAYERRANK");
        tdRankSystem.archerTowerRank = PlayerPrefs.GetInt(TowerTypes.ARCHER.ToString() + "RANK");
        tdRankSystem.cannonTowerRank = PlayerPrefs.GetInt(TowerTypes.CANNON.ToString() + "RANK");
        tdRankSystem.iceTowerRank = PlayerPrefs.GetInt(TowerTypes.ICE.ToString() + "RANK");
        tdRankSystem.zeusTowerRank = PlayerPrefs.GetInt(TowerTypes.ZEUS.ToString() + "RANK");
        tdRankSystem.magicTowerRank = PlayerPrefs.GetInt(TowerTypes.MAGIC.ToString() + "RANK");
        tdRankSystem.lightningTowerRank = PlayerPrefs.GetInt(TowerTypes.LIGHTNING.ToString() + "RANK");
        tdRankSystem.boomerangTowerRank = PlayerPrefs.GetInt(TowerTypes.BOOMERANG.ToString() + "RANK");
        tdRankSystem.whirlwindTowerRank = PlayerPrefs.GetInt(TowerTypes.WHIRLWIND.ToString() + "RANK");
        tdRankSystem.zepplinTowerRank = PlayerPrefs.GetInt(TowerTypes.ZEPPLIN.ToString() + "RANK");
        tdRankSystem.trapTowerRank = PlayerPrefs.GetInt(TowerTypes.TRAP.ToString() + "RANK");
        tdRankSystem.chaosTowerRank = PlayerPrefs.GetInt(TowerTypes.CHAOS.ToString() + "RANK");
        tdRankSystem.helperTowerRank = PlayerPrefs.GetInt(TowerTypes.HELPER.ToString() + "RANK");
        tdRankSystem.farmTowerRank = PlayerPrefs.GetInt(TowerTypes.FARM.ToString() + "RANK");

        tdRankSystem.playerExp = PlayerPrefs.GetFloat("PLAYEREXP");
        tdRankSystem.archerTowerExp = PlayerPrefs.GetInt(TowerTypes.ARCHER.ToString() + "EXP");
        tdRankSystem.cannonTowerExp = PlayerPrefs.GetInt(TowerTypes.CANNON.ToString() + "EXP");
        tdRankSystem.iceTowerExp = PlayerPrefs.GetInt(TowerTypes.ICE.ToString() + "EXP");
        tdRankSystem.zeusTowerExp = PlayerPrefs.GetInt(TowerTypes.ZEUS.ToString() + "EXP");
        tdRankSystem.magicTowerExp = PlayerPrefs.GetInt(TowerTypes.MAGIC.ToString() + "EXP");
        tdRankSystem.lightningTowerExp = PlayerPrefs.GetInt(TowerTypes.LIGHTNING.ToString() + "EXP");
        tdRankSystem.boomerangTowerExp = PlayerPrefs.GetInt(TowerTypes.BOOMERANG.ToString() + "EXP");
        tdRankSystem.whirlwindTowerExp = PlayerPrefs.GetInt(TowerTypes.WHIRLWIND.ToString() + "EXP");
        tdRankSystem.zepplinTowerExp = PlayerPrefs.GetInt(TowerTypes.ZEPPLIN.ToString() + "EXP");
        tdRankSystem.trapTowerExp = PlayerPrefs.GetInt(TowerTypes.TRAP.ToString() + "EXP");
        tdRankSystem.chaosTowerExp = PlayerPrefs.GetInt(TowerTypes.CHAOS.ToString() + "EXP");
        tdRankSystem.helperTowerExp = PlayerPrefs.GetInt(TowerTypes.HELPER.ToString() + "EXP");
        tdRankSystem.farmTowerExp = PlayerPrefs.GetInt(TowerTypes.FARM.ToString() + "EXP");
    }
    /// <summary>
    /// The FirstTime flag makes the reset run only while the key does not hold 1, so once until
    /// PlayerPrefs is cleared. Gems and upgrade-unlock flags are not part of this reset.
    /// </summary>
    void FirstTimeExecutions()
    {
        if (PlayerPrefs.GetInt("FirstTime") != 1)
        {
            Debug.Log("First Time Variables Setting");
            DebugAllValues(0);
            PlayerPrefs.SetInt("FirstTime", 1);
        }
    }
    /// <summary>
    /// Sets the upgrade-unlock flag for every name in TowerTypes to the given value, so 1 unlocks
    /// all of them and 0 locks all of them.
    /// </summary>
    void SetTowerUnlockButtons(int isUnlock)
    {
        foreach (var item in System.Enum.GetNames(typeof(TowerTypes)))
        {
            PlayerPrefs.SetInt("Is" + item + "Unlocked", isUnlock);
        }
    }

    /// <summary>
    /// Writes one value into the player key and the RANK and EXP keys of each tower type listed
    /// here. It does not touch the fields in tdRankSystem, so SetAllVariables must run afterwards
    /// for the change to show in memory.
    /// </summary>
    void DebugAllValues(int value)
    {
        PlayerPrefs.SetInt("PLAYERRANK", value);
        PlayerPrefs.SetFloat("PLAYEREXP", value);

        PlayerPrefs.SetInt(TowerTypes.ARCHER.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.ARCHER.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.CANNON.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.CANNON.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.ICE.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.ICE.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.ZEUS.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.ZEUS.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.BOOMERANG.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.BOOMERANG.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.LIGHTNING.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.LIGHTNING.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.WHIRLWIND.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.WHIRLWIND.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.ZEPPLIN.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.ZEPPLIN.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.MAGIC.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.MAGIC.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.TRAP.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.TRAP.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.CHAOS.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.CHAOS.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.HELPER.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.HELPER.ToString() + "EXP", value);

        PlayerPrefs.SetInt(TowerTypes.FARM.ToString() + "RANK", value);
        PlayerPrefs.SetInt(TowerTypes.FARM.ToString() + "EXP", value);
    }
    /// <summary>
    /// Serializable so the tips list can be edited in the Inspector on this component; each entry
    /// pairs an image with a multi-line text edited through TextArea.
    /// </summary>
    [System.Serializable]
    public class Tips
    {
        public Sprite Image;
        [TextArea]
        public string tipInfo;
    }
}
