/*
 * Asset holding opponent prefabs; extreme waves pick among its last four entries.
 */
using UnityEngine;

public class TDOpponentElements : ScriptableObject
{
    public GameObject[] opponents;
}

[System.Serializable]
public class Opponent
{
    public GameObject OpponentGameobject;
}
