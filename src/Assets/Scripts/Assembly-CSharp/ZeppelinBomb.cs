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
        ExplosionDamage *= relatedTower.damageMultiplier;
        StartCoroutine(SendBomb());
    }

    private void Update()
    {
        if (!isBombPlaced)
        {
            base.transform.Rotate(new Vector3(0f, 0f, 10f));
        }
    }

    public IEnumerator SendBomb()
    {
        base.transform.DOMove(target, 0.5f);
        yield return new WaitForSeconds(0.5f);
        isBombPlaced = true;
        GetComponent<CircleCollider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Enemy"))
        {
            ObjectPooler.Instance.GetPooledObject("GroundHit", collision.transform.position);
            colsInAreaForExplosion = Physics2D.OverlapCircleAll(base.transform.position, 1.5f, relatedTower.layerMask);
            Collider2D[] array = colsInAreaForExplosion;
            foreach (Collider2D collider2D in array)
            {
                if (base.gameObject != collider2D.gameObject)
                {
                    collider2D.GetComponent<OpponentManager>().OpponentGetHit(ExplosionDamage, relatedTower);
                }
            }
            Object.Destroy(base.gameObject);
        }
    }

    private IEnumerator CountDownBomb()
    {
        yield return new WaitForSeconds(1f);
        Object.Instantiate(explosionEffect, base.transform.position, Quaternion.identity);
        colsInAreaForExplosion = Physics2D.OverlapCircleAll(base.transform.position, 1.5f, relatedTower.layerMask);
        Collider2D[] array = colsInAreaForExplosion;
        foreach (Collider2D collider2D in array)
        {
            if (base.gameObject != collider2D.gameObject)
            {
                collider2D.GetComponent<OpponentManager>().OpponentGetHit(ExplosionDamage, relatedTower);
            }
        }
        Object.Destroy(base.gameObject);
    }
}
