/*
 * Serializable data for one tower upgrade: its price, sprite, text and unlock rank.
 */
using UnityEngine;

[System.Serializable]
public struct TowerUpgrades
{
    public int upgradePrice;
    public Sprite upgradeSprite;
    [TextArea(3, 10)]
    public string upgradeInfo;
    public int upgradeUnlockRank;
}
