/*
 * Stores and restores an in-progress match as one JSON string under a single PlayerPrefs key.
 * SaveData reads gold, map, wave, remaining lives, difficulty and every built tower from
 * GameManager, converts them to JSON nodes and writes the string. GameManager's load coroutine
 * calls LoadData and parses the string with the same key names. GameManager deletes the key on
 * game over, which makes CheckIfSavedDataExists return false.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class SaveLoad : MonoBehaviour {
    public static SaveLoad Instance;
    private GameDataToSave gameDatasToSave;
    private List<TowerDataToSave> towerDatasToSave;

    /// <summary>
    /// Rebuilt on every SaveData call.
    /// </summary>
    JSONObject data = new JSONObject();
    List<JSONNode> towerInfoNodes;

    private void Awake()
    {
        // Keeps one instance. The lists are created only for that instance.
        if (Instance == null)
        {
            Instance = this;
            towerDatasToSave = new List<TowerDataToSave>();
            towerInfoNodes = new List<JSONNode>();
        }
        else
        {
            Destroy(gameObject);
        }   
    }

    public void SaveData()
    {
        // Clears the lists, so each save writes only the towers that exist now.
        towerDatasToSave.Clear();
        towerInfoNodes.Clear();
        data = new JSONObject();

        int tempTowerCount = 0;
        foreach (GameObject i in GameManager.Instance.towerConstructer.towers)
        {
            towerDatasToSave.Add(new TowerDataToSave(i.GetComponent<TowerManager>().towerType, i.transform.localPosition, i.GetComponent<TowerManager>().kills, i.GetComponent<TowerManager>().isBonusUsed, i.GetComponent<TowerManager>().currentUpgrade));
            // tempTowerCount is the index of the entry just added, so its JSON is built from that
            // entry.
            towerInfoNodes.Add(towerDatasToSave[tempTowerCount].SaveToJSON());
            tempTowerCount++;
        }
        // Stores remaining lives, not the passed count. Loading subtracts it from the maximum to
        // rebuild the passed count.
        gameDatasToSave = new GameDataToSave(GameManager.Instance.currentGold, GameManager.Instance.selectedMap, GameManager.Instance.currentWave, GameManager.Instance.CheckRemainingOpponentsForGameOver(), GameManager.Instance.gameDifficulty,  towerInfoNodes);
        data = gameDatasToSave.SaveToJSON();

        PlayerPrefs.SetString("SaveData", data.ToString());
    }

    public string LoadData()
    {
        // The value is parsed with SimpleJSON by GameManager.
        return PlayerPrefs.GetString("SaveData");
    }

    public bool CheckIfSavedDataExists()
    {
        if (PlayerPrefs.HasKey("SaveData"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Holds one match snapshot. Its SaveToJSON output uses the key names GameManager reads back.
    /// </summary>
    public class GameDataToSave
    {
        public float CurrentGold;
        public int CurrentMap;
        public int CurrentWave;
        public int RemainingLife;
        public GameDifficulty CurrentDifficulty;
        public List<JSONNode> TowerDatas;

        public GameDataToSave(float gold, int map, int currentWave, int remainingLife, GameDifficulty difficulty, List<JSONNode> towerDatas)
        {
            CurrentGold = gold;
            CurrentMap = map;
            CurrentWave = currentWave;
            RemainingLife = remainingLife;
            CurrentDifficulty = difficulty;
            TowerDatas = towerDatas;
        }

        public JSONObject SaveToJSON()
        {
            JSONObject tempData = new JSONObject();
            tempData["Map"] = CurrentMap;
            tempData["Gold"] = CurrentGold;
            tempData["Wave"] = CurrentWave;
            tempData["Life"] = RemainingLife;
            // Saved as the enum name, which the load switch matches as EASY, MEDIUM or HARD.
            tempData["Difficulty"] = CurrentDifficulty.ToString();
            // Copies each tower's fields into a TowerDatas array. SimpleJSON creates the array and
            // each entry when they are first assigned.
            for (int i = 0; i < TowerDatas.Count; i++)
            {
                tempData["TowerDatas"][i]["Tower"] = TowerDatas[i]["Tower"];
                tempData["TowerDatas"][i]["XPos"] = TowerDatas[i]["XPos"];
                tempData["TowerDatas"][i]["YPos"] = TowerDatas[i]["YPos"];
                tempData["TowerDatas"][i]["ZPos"] = TowerDatas[i]["ZPos"];
                tempData["TowerDatas"][i]["Kill"] = TowerDatas[i]["Kill"];
                tempData["TowerDatas"][i]["Bonus"] = TowerDatas[i]["Bonus"];
                tempData["TowerDatas"][i]["Upgrade"] = TowerDatas[i]["Upgrade"];
                tempData["TowerDatas"][i]["Grid"] = TowerDatas[i]["Grid"];
            }
            return tempData;
        }
    }

    /// <summary>
    /// Holds one tower's saved state. The position is its local position under the tower
    /// constructer, which matches how loading places it.
    /// </summary>
    public class TowerDataToSave
    {
        public TowerTypes TowerType;
        public float xPos;
        public float yPos;
        public float zPos;
        public int TowerKills;
        public bool IsBonusUsed;
        public int TowerUpgrade;
        public int GridIndex;

        public TowerDataToSave(TowerTypes towerType, Vector3 towerPos, int towerKills, bool isBonusUsed, int towerUpgrade)
        {
            this.TowerType = towerType;
            this.xPos = towerPos.x;
            this.yPos = towerPos.y;
            this.zPos = towerPos.z;
            this.TowerKills = towerKills;
            this.IsBonusUsed = isBonusUsed;
            this.TowerUpgrade = towerUpgrade;
        }

        public JSONNode SaveToJSON()
        {
            JSONNode tempData = new JSONObject();
            // Written as the enum name. Loading matches it against each tower prefab's towerType
            // name.
            tempData["Tower"] = TowerType.ToString();
            tempData["XPos"] = xPos;
            tempData["YPos"] = yPos;
            tempData["ZPos"] = zPos;
            tempData["Kill"] = TowerKills;
            tempData["Bonus"] = IsBonusUsed;
            tempData["Upgrade"] = TowerUpgrade;

            return tempData;
        }
    }

    
}
