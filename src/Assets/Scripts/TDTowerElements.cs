/*
 * Asset holding TowerManager references for each tower rather than plain GameObject prefabs.
 */
using UnityEngine;

public class TDTowerElements : ScriptableObject
{
    public TowerManager[] towers;
}

[System.Serializable]
public class Tower
{
    public GameObject TowerGameobject;
}
