/*
 * Asset holding level data: an array of waves, each a list of groups giving an opponent prefab, a
 * level from 0 to 4 and a count.
 */
using UnityEngine;

public class TDLevelElements : ScriptableObject
{
    public Level levelParameters;
}

[System.Serializable]
public class Level
{
    public int maxOpponentToPass;
    public WaveParameters[] waveParameters;
}

[System.Serializable]
public class WaveParameters
{
    public SingleWaveElement[] singleWaveElements;
}

[System.Serializable]
public class SingleWaveElement
{
    public GameObject OpponentType;
    [Range(0,4)]
    public int OpponentLevel;
    public int Count;
}
