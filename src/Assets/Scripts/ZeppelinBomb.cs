/*
 * Moves a bomb to its target over half a second while spinning, then arms its trigger. On first
 * contact with an enemy, it damages every collider on the tower's layer mask within 1.5 units and
 * destroys itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ZeppelinBomb : MonoBehaviour
{
    public TowerManager relatedTower;

    public GameObject explosionEffect;

    private Collider2D[] colsInAreaForExplosion;

    public Vector3 target;

    public int ExplosionDamage = 10;

    private bool isBombPlaced;

    private void Start()
    {
        // The damage is set once from the owning tower. With a multiplier of 3, the base 10
        // becomes 30.
        ExplosionDamage *= relatedTower.damageMultiplier;
        StartCoroutine(SendBomb());
    }

    private void Update()
    {
        if (!isBombPlaced)
        {
            transform.Rotate(new Vector3(0f, 0f, 10f));
        }
    }

    public IEnumerator SendBomb()
    {
        transform.DOMove(target, 0.5f);
        yield return new WaitForSeconds(0.5f);
        isBombPlaced = true;
        // The collider is enabled only after arrival, so enemies passed during flight are not hit.
        GetComponent<CircleCollider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Enemy"))
        {
            ObjectPooler.Instance.GetPooledObject("GroundHit", collision.transform.position);
            // Every collider on the mask must carry OpponentManager, because the loop calls it
            // without a check.
            colsInAreaForExplosion = Physics2D.OverlapCircleAll(transform.position, 1.5f, relatedTower.layerMask);
            foreach (Collider2D col in colsInAreaForExplosion)
            {
                // Skips the bomb itself in case its own layer is in the mask.
                if (gameObject != col.gameObject)
                {
                    col.GetComponent<OpponentManager>().OpponentGetHit(ExplosionDamage, relatedTower);
                }
            }
            Destroy(gameObject);
        }
    }

    private IEnumerator CountDownBomb()
    {
        yield return new WaitForSeconds(1f);
        Instantiate(explosionEffect, transform.position, Quaternion.identity);
        colsInAreaForExplosion = Physics2D.OverlapCircleAll(transform.position, 1.5f, relatedTower.layerMask);
        foreach (Collider2D col in colsInAreaForExplosion)
        {
            if (gameObject != col.gameObject)
            {
                col.GetComponent<OpponentManager>().OpponentGetHit(ExplosionDamage, relatedTower);
            }
        }
        Destroy(gameObject);
    }
}
