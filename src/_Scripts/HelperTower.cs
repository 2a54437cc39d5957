/*
 * Boosts nearby towers. After TowerManager reports the tower built, Update calls
 * CheckTowersInRangeAndApplyBoost once with 1.1 for both damage and range. That method finds tower
 * colliders in range and calls AddHelperTower(true, this) on each one except the helper's own
 * parent. HelperTowerDestroy undoes this: it collects the non-helper towers in range into
 * towersInRange, calls AddHelperTower(false, this) on each, and destroys the parent object.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperTower : MonoBehaviour {

    public TowerManager currentManager;
    public List<TowerManager> towersInRange;

    float currentMaxRangeDist;
    Collider2D[] cols;

    bool isTowerAttackingBegin = false;

    public float rangeBoost = 1f;
    public float dmgBoost = 1f;

    /// <summary>
    /// Bit mask that selects only physics layer 14 for the overlap queries.
    /// </summary>
    int towerLayer = 1 << 14;

    void Start () {
        CalculateCurrentMaxRangeDist();
        towersInRange = new List<TowerManager>();
    }

    // Update is called once per frame
    void Update () {
        if (currentManager.isTowerBuilt && !isTowerAttackingBegin)
        {
            isTowerAttackingBegin = true;
            CheckTowersInRangeAndApplyBoost(1.1f, 1.1f);
        }
    }

    public void CalculateCurrentMaxRangeDist()
    {
        currentMaxRangeDist = this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x * this.transform.parent.localScale.x;
    }

    public void IncreaseRange(float increaseAmount)
    {
        this.transform.localScale *= increaseAmount;
        CalculateCurrentMaxRangeDist();
    }

    public void HelperTowerDestroy()
    {
        CheckTowersInRange();

        foreach (TowerManager towerInRange in towersInRange)
        {
            towerInRange.AddHelperTower(false, this);
        }
        // Destroys the whole parent object, which takes this component with it.
        Destroy(this.transform.parent.gameObject);
    }

    public void CheckTowersInRangeAndApplyBoost(float damagePercentage, float rangePercentage)
    {
        // Stored before the towers are notified, so the new values are already set when each
        // AddHelperTower call runs.
        rangeBoost = rangePercentage;
        dmgBoost = damagePercentage;
        cols = Physics2D.OverlapCircleAll(this.transform.position, currentMaxRangeDist, towerLayer);
        if (cols.Length > 0)
        {
            foreach (Collider2D col in cols)
            {
                // Skips the helper's own parent object, which the overlap can return.
                if (col.gameObject != this.transform.parent.gameObject)
                {
                    col.gameObject.GetComponent<TowerManager>().AddHelperTower(true, this);
                }
            }

        }
    }

    public void CheckTowersInRange()
    {
        cols = Physics2D.OverlapCircleAll(this.transform.position, currentMaxRangeDist, towerLayer);
        if (cols.Length > 0)
        {
            foreach (Collider2D col in cols)
            {
                // Also leaves out other HELPER towers. Results are appended to towersInRange
                // without clearing it first.
                if (col.gameObject != this.transform.parent.gameObject && col.gameObject.GetComponent<TowerManager>().towerType != TowerTypes.HELPER)
                {
                    towersInRange.Add(col.gameObject.GetComponent<TowerManager>());
                }
            }

        }
    }
}
