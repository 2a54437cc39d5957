/*
 * Runs one tower-defence match as a scene-wide singleton: it sets up a new or loaded game, tracks
 * gold, waves and how many opponents have reached the end line, and decides wave end, win and game
 * over. Init must run after Awake and after selectedMap, gameDifficulty, isLoadGame and
 * currentLevelElements are set. The load coroutine fills map, wave, gold and difficulty before its
 * first yield, so DeclareDifficultyVariables and AssignGameObjects already see those values.
 * Towers are restored only after the scene objects have been found. Each wave end grants gold,
 * saves through SaveLoad and may show an ad; losing deletes the save key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves.
    /// </summary>
    public static GameManager Instance = null;

    public GameDifficulty gameDifficulty = new GameDifficulty();
    public int selectedMap;
    /// <summary>
    /// Handed to GameConstants.SetPlayerExp at every wave end.
    /// </summary>
    public float experienceGained;
    public int mapCompleteIncome;

    public TDLevelElements currentLevelElements;

    public int waveCount;
    public int currentWave;
    /// <summary>
    /// How many waves past the last regular wave the game is, counting that last wave as 0. With
    /// waveCount 95 and currentWave 95, this is 1.
    /// </summary>
    public int extremeModeLevel;
    public int totalOpponentCountInCurrentWave;
    /// <summary>
    /// Weighted count: each opponent that passes adds its level, not 1.
    /// </summary>
    public int howManyOpponentsPassedEndLine;
    public bool isGameOver;
    [HideInInspector]
    public bool isGamePaused;
    public bool isCurrentWaveEnd = true;

    public float currentGold = 10f;
    /// <summary>
    /// Base reward per wave; wave-end payouts and MaxGoldTillWave add a wave-dependent amount to
    /// it.
    /// </summary>
    private int waveEndDefaultReward = 200;

    public int requiredWaveToComplete = 50;
    public float currentPriceMultiplier = 1f;

    [HideInInspector]
    public float bossLifeMultiplier = 0.55f;

    public InGameUIManager inGameUIManager;
    public GameElementsCanvas gameElementsCanvas;
    public TowerConstructer towerConstructer;
    public PlayerController playerController;
    public OpponentGenerator opponentGenerator;

    public GameObject createdMap;

    public bool isCurrentLevelEnd;

    /// <summary>
    /// Half of the visible width in world units, taken from the main orthographic camera.
    /// </summary>
    public float screenRightPoint;
    public float bgScaleFactor;
    public float screenTopPoint;

    public bool isLoadGame;
    private string laodedStringData;
    private SimpleJSON.JSONNode loadedJson;

    /// <summary>
    /// Exponentially smoothed frame time that CalcFps uses.
    /// </summary>
    private float deltaTime;
    private float fps;

    public int startingWave;
    public bool isDebugTowers;
    public GameObject debugTower;
    private GameObject createdDebugTower;

    private void Awake()
    {
        if (Instance == null)
        {
            #region dotween settings
            // Sets DOTween's starting capacity to 1000 tweeners and 200 sequences, so the pools
            // need not grow during play.
            DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(1000, 200);
            #endregion
            // orthographicSize is half the view height, so multiplying it by the aspect ratio
            // gives half the width.
            screenTopPoint = Camera.main.orthographicSize;
            screenRightPoint = screenTopPoint * Camera.main.aspect;
            // GameConstants.Instance must already exist here, because the wave count comes from
            // its opponent list.
            CalculateWaveCount();
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// The tower type is matched by enum name. The loop does not stop at the first match, so every
    /// matching prefab is spawned, and an unknown name spawns nothing.
    /// </summary>
    public void InstantiateTowerFromSaveData(string towerType, float xPos, float yPos, float zPos, int kill, bool bonusCondition, int upgrade)
    {
        GameObject instantiatedTower = null;
        foreach (TowerManager i in GameConstants.Instance.tdTowers.towers)
        {
            if (towerType.Equals(i.towerType.ToString()))
            {
                instantiatedTower = Instantiate(i.gameObject, gameObject.transform.position, Quaternion.identity);
                instantiatedTower.transform.SetParent(towerConstructer.transform);
                // Position is local to towerConstructer, the same space SaveLoad reads it from.
                instantiatedTower.transform.localPosition = new Vector3(xPos, yPos, zPos);
                instantiatedTower.transform.localScale *= bgScaleFactor;
                instantiatedTower.GetComponent<TowerManager>().upgradeFromLoadData = upgrade;
                instantiatedTower.GetComponent<TowerManager>().kills = kill;
                instantiatedTower.GetComponent<TowerManager>().isBonusUsed = bonusCondition;
                // Kills, bonus state and upgrade level are set before TowerBuilt so it can use
                // them.
                instantiatedTower.GetComponent<TowerManager>().TowerBuilt(true);
            }
        }
    }

    /// <summary>
    /// Order matters. Gold and wave are reset first, then loaded or bonus-adjusted. Difficulty
    /// values are set next, and scene objects are found last.
    /// </summary>
    public void Init()
    {
        SoundManager.Instance.PlaySound(BgSoundTypes.INGAMEBGMUSIC);
        AssignGameVariables();
        if (isLoadGame)
        {
            // StartCoroutine runs the coroutine at once up to its first yield. Map, gold, wave and
            // difficulty are therefore loaded before the lines below run.
            StartCoroutine(ProcessLoadGameDatas());
        }
        else
        {
            BonusManager.Instance.ExecuteBonuses();
            howManyOpponentsPassedEndLine = 0;
        }
        DeclareDifficultyVariables();
        // For a debug start wave, this credits the gold that every earlier wave would have paid.
        // It also moves currentWave there.
        if (startingWave > 0 && !isLoadGame)
        {
            currentGold += MaxGoldTillWave(startingWave);
        }
        AssignGameObjects();
        StartCoroutine(BuildDebugTowers());
    }

    /// <summary>
    /// opponentLevel is added to the passed count, so a level-3 opponent uses three lives.
    /// </summary>
    public void CheckIfGameOver(int opponentLevel)
    {
        if (!isGameOver)
        {
            howManyOpponentsPassedEndLine += opponentLevel;
            if (CheckRemainingOpponentsForGameOver() <= 0)
            {
                // Clamps the passed count to the maximum, so the remaining-lives display shows 0
                // rather than a negative number.
                howManyOpponentsPassedEndLine = currentLevelElements.levelParameters.maxOpponentToPass;
                // Removes the save, so CheckIfSavedDataExists reports nothing to continue after a
                // loss.
                PlayerPrefs.DeleteKey("SaveData");
                Debug.Log("GameOver");
                Time.timeScale = 1f;
                opponentGenerator.EndWaveIfNotFinished();
                opponentGenerator.DestroyAllEnemies();
                isCurrentWaveEnd = true;
                isGameOver = true;
                inGameUIManager.ActivateGameOverPanel();
            }
            else
            {
                // An opponent that leaks still counts as resolved for the wave, just as a kill
                // does.
                totalOpponentCountInCurrentWave--;
                CheckIfGameWon();
            }
            inGameUIManager.UpdateRemainingOpponentsForGameOver();
        }
    }

    /// <summary>
    /// Runs the wave-end step first, so rewards and saving happen before win checks. It returns
    /// true only when a completion or extreme-mode panel is shown.
    /// </summary>
    public bool CheckIfGameWon()
    {
        CheckIfWaveEnd();
        if (totalOpponentCountInCurrentWave <= 0)
        {
            // For example, on EASY the map is complete when currentWave is 49. A boss wave defers
            // completion.
            if (currentWave == requiredWaveToComplete - 1 && !opponentGenerator.isBossLevel)
            {
                GameConstants.Instance.GemChange(mapCompleteIncome);
                inGameUIManager.ActivateGameCompletedPanel();
                return true;
            }
            else if (currentWave == waveCount - 1)
            {
                inGameUIManager.ActivateExtreneModePanel();
                return true;
            }
            return false;
        }
        return false;
    }

    public void CheckIfWaveEnd()
    {
        if (totalOpponentCountInCurrentWave <= 0)
        {
            isCurrentWaveEnd = true;
            // The reward rises by one per wave. At currentWave 5 it pays 200 + 4 = 204 gold.
            GoldChange(waveEndDefaultReward + (currentWave - 1));
            GameConstants.Instance.SetPlayerExp(experienceGained);
            GameConstants.Instance.SetTowerExpAfterWave();
            inGameUIManager.UpdatePlayerRanking();
            gameElementsCanvas.towerAttiributesPanel.GetComponent<TowerAttiributesPanelManager>().UpgradeRankProgress();
            // Saves after the gold and experience updates, so the save holds the post-wave state.
            SaveLoad.Instance.SaveData();
            // Calls the fast-forward button handler while fast-forward is on, so the next wave
            // starts at normal speed.
            if (inGameUIManager.isFastForward)
            {
                inGameUIManager.FastForwardButtonPressed();
            }
            DisplayAdsIfProperWave();
            inGameUIManager.ActivateStartButton(true);
        }
    }

    public void IncreaseCurrentWave()
    {
        currentWave++;
        if (currentWave >= waveCount)
        {
            extremeModeLevel = (currentWave) - (waveCount - 1);
        }
    }

    public int CheckRemainingOpponentsForGameOver()
    {
        return currentLevelElements.levelParameters.maxOpponentToPass - howManyOpponentsPassedEndLine;
    }

    /// <summary>
    /// Equal gold is enough: 100 gold buys a tower priced 100.
    /// </summary>
    public bool CanTowerBuilt(int currentTowerPrice)
    {
        if (currentGold >= currentTowerPrice)
        {
            return true;
        }
        return false;
    }

    public void TowerDestroyed(int towerPrice)
    {
        GoldChange(towerPrice);
    }

    public void OpponentKilled(float opponentIncome)
    {
        GoldChange(opponentIncome);
    }

    /// <summary>
    /// Negative amounts spend gold. The label is refreshed and tower buttons are rechecked on every
    /// change.
    /// </summary>
    public void GoldChange(float amount)
    {
        currentGold += amount;
        inGameUIManager.currentGold.text = currentGold.ToString("F0");
        gameElementsCanvas.towersPanel.GetComponent<TowersPanelManager>().CheckTowersPurchasability();
    }

    public void ShakeCurrentGold()
    {
        // Finishes any running tween first, so repeated shakes start from the resting position
        // instead of stacking offsets.
        inGameUIManager.currentGold.gameObject.transform.DOComplete();
        inGameUIManager.currentGold.gameObject.transform.DOPunchPosition(new Vector3(50, 0, 0), 0.25f * 5, 10, 1);
    }

    /// <summary>
    /// Restores lives and closes the current wave. Zeroing the wave count makes CheckIfWaveEnd pay
    /// the wave reward and save.
    /// </summary>
    public void PurchaseLive(int liveAmount)
    {
        isGameOver = false;
        howManyOpponentsPassedEndLine -= liveAmount;
        totalOpponentCountInCurrentWave = 0;
        CheckIfWaveEnd();
    }

    /// <summary>
    /// Estimates total gold from wave 0 up to the wave before waveToCalculate. As a side effect, it
    /// sets currentWave to waveToCalculate - 1.
    /// </summary>
    float MaxGoldTillWave(int waveToCalculate)
    {
        currentWave = waveToCalculate - 1;
        if (currentWave >= waveCount)
        {
            extremeModeLevel = (currentWave) - (waveCount - 1);
        }
        float income = 0f;
        // The loop has currentWave iterations. waveToCalculate 5 covers waves 0–3, and their
        // rewards alone are 200+201+202+203 = 806.
        for (int i = 0; i < currentWave; i++)
        {
            SingleWaveElement[] waveElements;
            float tempTotalIncome = 0f;
            if (i < 10)
            {
                // The first ten waves each have their own wave definition.
                waveElements = currentLevelElements.levelParameters.waveParameters[i].singleWaveElements;

                int waveElementlength = waveElements.Length;
                for (int j = 0; j < waveElementlength; j++)
                {
                    int subWaveElementCount = waveElements[j].Count;
                    float subWaveElementOpponentIncome = waveElements[j].OpponentType.GetComponent<OpponentManager>().income;
                    for (int k = 0; k < subWaveElementCount; k++)
                    {
                        tempTotalIncome += subWaveElementOpponentIncome;
                    }
                }
            }
            else
            {
                // After wave 9, the five definitions at indices 10–14 repeat. Wave 10 uses 10,
                // wave 14 uses 14, and wave 15 uses 10 again.
                waveElements = currentLevelElements.levelParameters.waveParameters[10 + (i - 10) % 5].singleWaveElements;

                int waveElementlength = waveElements.Length;
                for (int j = 0; j < waveElementlength; j++)
                {
                    int subWaveElementCount = waveElements[j].Count;
                    // The opponent type moves up one step every five waves, offset by the element
                    // index and capped at 19. For wave 17, element 2 uses opponent index 1 + 2 =
                    // 3.
                    float subWaveElementOpponentIncome = GameConstants.Instance.tdOpponents.opponents[Mathf.Min((i - 10) / 5 + j, 19)].GetComponent<OpponentManager>().income;
                    for (int k = 0; k < subWaveElementCount; k++)
                    {
                        tempTotalIncome += subWaveElementOpponentIncome;
                    }
                }
            }
            // Every tenth wave after wave 0 adds a second, floored share of the kill income scaled
            // by bossLifeMultiplier, plus another wave reward.
            if (i % 10 == 0 && i > 0)
            {
                income += Mathf.FloorToInt(tempTotalIncome * bossLifeMultiplier) + (waveEndDefaultReward + i);
            }
            income += tempTotalIncome + (waveEndDefaultReward + i);
        }
        Debug.Log(income);
        return income;
    }

    void CalculateWaveCount()
    {
        // There are ten base waves plus five per opponent type after the third. For example, 20
        // opponent types give 10 + 17 × 5 = 95 waves.
        waveCount = 10 + (GameConstants.Instance.tdOpponents.opponents.Length - 3) * 5;
    }

    void AssignGameVariables()
    {
        screenTopPoint = Camera.main.orthographicSize;
        screenRightPoint = screenTopPoint * Camera.main.aspect;
        isGamePaused = false;
        Time.timeScale = 1f;
        // The starting gold is set here, after the field initialiser. Init and loading may then
        // change it.
        currentGold = 200f;
        currentWave = 0;
        isGameOver = false;
    }

    void AssignGameObjects()
    {
        // The map is created before the scene lookups. BuildDebugTowers reads its DebugTowerAreas
        // child.
        createdMap = Instantiate(GameConstants.Instance.tdMapElements.maps[selectedMap].BgElemenets);
        // Objects are found by exact scene name, so renaming them in the scene breaks these
        // lookups.
        inGameUIManager = GameObject.Find("InGameUIManager").GetComponent<InGameUIManager>();
        gameElementsCanvas = GameObject.Find("GameElementsCanvas").GetComponent<GameElementsCanvas>();
        towerConstructer = GameObject.Find("TowerConstructer").GetComponent<TowerConstructer>();
        playerController = GameObject.Find("PlayerController").GetComponent<PlayerController>();
        opponentGenerator = GameObject.Find("OpponentGenerator").GetComponent<OpponentGenerator>();
        gameElementsCanvas.towersPanel.GetComponent<TowersPanelManager>().SetTowerPrices();
        gameElementsCanvas.towersPanel.GetComponent<TowersPanelManager>().CheckTowersPurchasability();
        inGameUIManager.currentGold.text = currentGold.ToString("F0");
        inGameUIManager.UpdateWaveState();
    }

    /// <summary>
    /// Bonuses are cleared rather than executed when continuing a save.
    /// </summary>
    IEnumerator ProcessLoadGameDatas()
    {
        BonusManager.Instance.selectedBonuses.Clear();
        laodedStringData = SaveLoad.Instance.LoadData();
        loadedJson = SimpleJSON.JSON.Parse(laodedStringData);
        selectedMap = loadedJson["Map"].AsInt;
        currentGold = loadedJson["Gold"].AsInt;
        currentWave = loadedJson["Wave"].AsInt;
        // Recomputes extremeModeLevel from the loaded wave the same way IncreaseCurrentWave does.
        if (currentWave >= waveCount)
        {
            extremeModeLevel = (currentWave) - (waveCount - 1);
        }
        // The strings match the enum names that SaveLoad writes. An unknown value keeps the
        // current difficulty.
        switch (loadedJson["Difficulty"].Value)
        {
            case "EASY":
                gameDifficulty = GameDifficulty.EASY;
                break;
            case "MEDIUM":
                gameDifficulty = GameDifficulty.MEDIUM;
                break;
            case "HARD":
                gameDifficulty = GameDifficulty.HARD;
                break;
            default:
                break;
        }
        CalculateMaxOpponentToPass();
        // The save stores remaining lives, so the passed count is rebuilt as maximum minus
        // remaining. With 150 maximum and 120 remaining, 30 have passed.
        howManyOpponentsPassedEndLine = currentLevelElements.levelParameters.maxOpponentToPass - loadedJson["Life"];

        // Waits one frame, so AssignGameObjects has found towerConstructer before towers are
        // spawned under it.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < loadedJson["TowerDatas"].AsArray.Count; i++)
        {
            InstantiateTowerFromSaveData(loadedJson["TowerDatas"][i]["Tower"].Value, loadedJson["TowerDatas"][i]["XPos"].AsFloat, loadedJson["TowerDatas"][i]["YPos"].AsFloat, loadedJson["TowerDatas"][i]["ZPos"].AsFloat, loadedJson["TowerDatas"][i]["Kill"].AsInt, loadedJson["TowerDatas"][i]["Bonus"].AsBool, loadedJson["TowerDatas"][i]["Upgrade"].AsInt);
        }
    }

    /// <summary>
    /// Writes the life limit into the shared level parameters: 200, 150 or 100 for easy, medium or
    /// hard, plus any bonus extra lives.
    /// </summary>
    private void CalculateMaxOpponentToPass()
    {
        switch (gameDifficulty)
        {
            case GameDifficulty.EASY:
                currentLevelElements.levelParameters.maxOpponentToPass = 200 + BonusManager.Instance.bonusExtraLife;
                break;
            case GameDifficulty.MEDIUM:
                currentLevelElements.levelParameters.maxOpponentToPass = 150 + BonusManager.Instance.bonusExtraLife;
                break;
            case GameDifficulty.HARD:
                currentLevelElements.levelParameters.maxOpponentToPass = 100 + BonusManager.Instance.bonusExtraLife;
                break;
            default:
                break;
        }
    }

    private void DeclareDifficultyVariables()
    {
        // On a load, the limit was already set by the load coroutine from the saved difficulty.
        if (!isLoadGame)
        {
            CalculateMaxOpponentToPass();
        }
        switch (gameDifficulty)
        {
            case GameDifficulty.EASY:
                requiredWaveToComplete = 50;
                mapCompleteIncome = GameConstants.Instance.tdMapElements.maps[selectedMap].income;
                currentPriceMultiplier = GameConstants.Instance.easyModePriceMulttipler;
                break;
            case GameDifficulty.MEDIUM:
                requiredWaveToComplete = 75;
                // Medium pays 1.5 times the map income, truncated. A map income of 31 pays 46.
                mapCompleteIncome = (int)(GameConstants.Instance.tdMapElements.maps[selectedMap].income * 1.5f);
                currentPriceMultiplier = GameConstants.Instance.mediumModePriceMulttipler;
                break;
            case GameDifficulty.HARD:
                requiredWaveToComplete = 95;
                mapCompleteIncome = (int)(GameConstants.Instance.tdMapElements.maps[selectedMap].income * 2);
                currentPriceMultiplier = GameConstants.Instance.hardModePriceMulttipler;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Places two fully upgraded debug towers at each DebugTowerAreas child, the second 2 units
    /// higher. It waits a quarter second after Init first.
    /// </summary>
    IEnumerator BuildDebugTowers()
    {
        if (isDebugTowers)
        {
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < createdMap.transform.Find("DebugTowerAreas").childCount; i++)
            {
                if (i % 1 == 0)
                {
                    createdDebugTower = Instantiate(debugTower, gameObject.transform.position, Quaternion.identity);
                    createdDebugTower.transform.SetParent(towerConstructer.transform);
                    // The child's world position is used as the local position under
                    // towerConstructer.
                    createdDebugTower.transform.localPosition = createdMap.transform.Find("DebugTowerAreas").GetChild(i).position;
                    createdDebugTower.transform.localScale *= bgScaleFactor;
                    createdDebugTower.GetComponent<TowerManager>().upgradeFromLoadData = createdDebugTower.GetComponent<TowerManager>().tdTowerUpgrades.towerUpgrades.Count;
                    createdDebugTower.GetComponent<TowerManager>().TowerBuilt(true);

                    createdDebugTower = Instantiate(debugTower, gameObject.transform.position, Quaternion.identity);
                    createdDebugTower.transform.SetParent(towerConstructer.transform);
                    createdDebugTower.transform.localPosition = createdMap.transform.Find("DebugTowerAreas").GetChild(i).position + new Vector3(0, 2, 0);
                    createdDebugTower.transform.localScale *= bgScaleFactor;
                    createdDebugTower.GetComponent<TowerManager>().upgradeFromLoadData = createdDebugTower.GetComponent<TowerManager>().tdTowerUpgrades.towerUpgrades.Count;
                    createdDebugTower.GetComponent<TowerManager>().TowerBuilt(true);
                }
            }
        }
    }

    void CalcFps()
    {
        if (inGameUIManager != null)
        {
            // Moves the smoothed frame time 10% toward the latest unscaled frame time, so the
            // displayed FPS changes gradually.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
            fps = 1.0f / deltaTime;
            inGameUIManager.fpsCounter.text = fps.ToString("F0");
        }
    }

    /// <summary>
    /// Shows an interstitial after waves 10, 20 and 30, then every fifth wave from 40 (40, 45, …).
    /// </summary>
    void DisplayAdsIfProperWave()
    {
        if (currentWave > 5)
        {
            if (currentWave < 40)
            {
                if (currentWave % 10 == 0)
                {
                    CustomAdsManager.Instance.ShowInterstitial();
                }
            }
            else
            {
                if (currentWave % 5 == 0)
                {
                    CustomAdsManager.Instance.ShowInterstitial();
                }
            }
        }
    }
}
