/*
 * Asset holding an editable list of TowerUpgrades entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TDTowerUpgrades : ScriptableObject
{
	public List<TowerUpgrades> towerUpgrades;
}
