/*
 * Asset storing an unlock rank, a current rank and a current experience value for each of thirteen
 * tower kinds, plus the player's rank and experience, grouped under inspector headers. It holds
 * plain public values with no logic, so the code that reads and writes it decides how ranks and
 * experience change.
 */
using UnityEngine;

[System.Serializable]
public class TDRankSystem : ScriptableObject
{
	[Header("Required Ranks To Unlock Towers")]
	public int archerTowerUnlockRank;
	public int cannonTowerUnlockRank;
	public int iceTowerUnlockRank;
	public int zeusTowerUnlockRank;
	public int magicTowerUnlockRank;
	public int lightningTowerUnlockRank;
	public int boomerangTowerUnlockRank;
	public int whirlwindTowerUnlockRank;
	public int zepplinTowerUnlockRank;
	public int trapTowerUnlockRank;
	public int chaosTowerUnlockRank;

	public int helperTowerUnlockRank;
	public int farmTowerUnlockRank;
	[Space]

	[Header("Player and Towers Current Rank")]
	public int playerRank;
	public int archerTowerRank;
	public int cannonTowerRank;
	public int iceTowerRank;
	public int zeusTowerRank;
	public int magicTowerRank;
	public int lightningTowerRank;
	public int boomerangTowerRank;
	public int whirlwindTowerRank;
	public int zepplinTowerRank;
	public int trapTowerRank;
	public int chaosTowerRank;
	public int helperTowerRank;
	public int farmTowerRank;
	[Space]

	[Header("Player and Towers Current Exp")]
	public float playerExp;
	public int archerTowerExp;
	public int cannonTowerExp;
	public int iceTowerExp;
	public int zeusTowerExp;
	public int magicTowerExp;
	public int lightningTowerExp;
	public int boomerangTowerExp;
	public int whirlwindTowerExp;
	public int zepplinTowerExp;
	public int trapTowerExp;
	public int chaosTowerExp;
	public int helperTowerExp;
	public int farmTowerExp;
}
