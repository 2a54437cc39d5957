/*
 * Asset holding maps, each with a sprite, a name, one of four difficulty tiers, a background
 * object and an integer income.
 */
using UnityEngine;

public class TdMapElements : ScriptableObject
{
    public Map[] maps;
}

[System.Serializable]
public class Map
{
    public enum MapDifficulty
    {
        EASY,
        INTERMEDIATE,
        HARD,
        ADVANCED,
    }

    public Sprite mapSprite;
    public string mapName;
    public MapDifficulty mapDifficulty;
    public GameObject BgElemenets;
    public int income;
}
