/*
 * Asset holding boss prefabs, which OpponentGenerator indexes by wave number divided by ten.
 */
using UnityEngine;

public class TDBossElements : ScriptableObject
{
    public GameObject[] bosses;
}

[System.Serializable]
public class Boss
{
    public GameObject BossGameobject;
}
