/*
 * A tower launches this projectile through SetMissileVars, which sets its damage, piercing and
 * velocity. Each enemy trigger hit spends one point of life. When life reaches zero the projectile
 * stops, optionally damages colliders on layers 12 and 13 within explosionRange, may stun the
 * enemy it hit, and is then deactivated if pooled or destroyed otherwise. Update also removes it
 * once it leaves the screen rectangle held by GameManager. Explosion damage is recomputed from a
 * stored base value on start and on every enable.
 */
using UnityEngine;

public class MissleManager : MonoBehaviour
{
    /// <summary>
    /// TO HOLD THE PROJECTILE(POLYGON COLLIDER) FOR SENSITIVITY PURPOSES PLEASE ADD RIGIDBODY2D COMPONENT AND CHECK THE
    /// USE FULL GRAVITATION!!
    /// </summary>
    public bool isPooled;

    public TowerManager relatedTower;

    public bool isUndestructible;
    public bool isRotating;

    public bool isExploding;
    public bool isStunning;

    public GameObject explosionEffect;

    public int missleDamage = 1;
    
    public int missleLife = 1;

    public float selfDestroyingTime = 5f;

    public float explosionRange = 1f;

    public float stunTime = 1f;

    public int stunRate = 20;

    public int explosionDamage = 1;

    private Collider2D[] colsInArea;

    /// <summary>
    /// Base values captured in Start so later recomputation starts from them rather than from
    /// already multiplied or spent values.
    /// </summary>
    private int constExplosionDamage;
    private int constLife;

    // Start is called before the first frame update
    void Start()
    {
        constExplosionDamage = explosionDamage;
        constLife = missleLife;

        if (relatedTower)
        {
            explosionDamage = constExplosionDamage;
            if (relatedTower.GetComponent<TowerManager>().isBonusUsed)
            {
                explosionDamage *= relatedTower.damageMultiplier;
            }
            // Example: base 3, bonus used with damageMultiplier 2 gives 6, and
            // helperTowerDmgIncrease 1.25 gives 7.5, rounded up to 8.
            explosionDamage = Mathf.CeilToInt(explosionDamage * relatedTower.helperTowerDmgIncrease);
        }
    }

    /// <summary>
    /// Re-runs the Start calculation when a pooled projectile is reactivated, using whatever
    /// relatedTower it already holds.
    /// </summary>
    void OnEnable()
    {
        if (relatedTower)
        {
            explosionDamage = constExplosionDamage;
            if (relatedTower.GetComponent<TowerManager>().isBonusUsed)
            {
                explosionDamage *= relatedTower.damageMultiplier;
            }
            explosionDamage = Mathf.CeilToInt(explosionDamage * relatedTower.helperTowerDmgIncrease);
        }
    }

    private void OnDisable()
    {
        // Pooled objects keep their Rigidbody2D state while inactive, so velocity is cleared here.
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    private void Update()
    {
        CheckIfOutSideCamera();
    }

    public void SetMissileVars(TowerManager relTower, int towerDamage, int piercing, Vector2 shootDir)
    {
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        relatedTower = relTower;
        missleDamage = towerDamage;
        // Example: constLife 1 and piercing 2 let the projectile survive three hits.
        missleLife = constLife + piercing;
        if (GetComponent<Rigidbody2D>() != null)
        {
            // shootDir is used directly as velocity, so its length sets the speed.
            GetComponent<Rigidbody2D>().velocity = shootDir;
        }
    }

    public void MissleHit(GameObject hitGameobject)
    {
        // Undestructible projectiles never lose life and pass through every enemy.
        if (!isUndestructible)
        {
            missleLife -= 1;
            if (missleLife <= 0)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                if (isExploding)
                {
                    Instantiate(explosionEffect, transform.position, Quaternion.identity);
                    // The mask selects layers 12 and 13; each collider found is expected to carry
                    // an OpponentManager.
                    colsInArea = Physics2D.OverlapCircleAll(transform.position, explosionRange, 1 << 12 | 1 << 13);
                    foreach (Collider2D col in colsInArea)
                    {
                        // The directly hit enemy is skipped because OnTriggerEnter2D already
                        // applies missleDamage to it.
                        if (hitGameobject != col.gameObject)
                        {
                            col.GetComponent<OpponentManager>().OpponentGetHit(explosionDamage, relatedTower);
                        }
                    }
                }

                // Random.Range with integers returns 0 to 99, so a stunRate of 20 stuns on about
                // one hit in five.
                if (isStunning && hitGameobject != null && UnityEngine.Random.Range(0, 100) < stunRate) 
                {
                    hitGameobject.GetComponent<OpponentManager>().OpponentStunned(stunTime);
                }

                if (isPooled)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }       
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Enemy"))
        {
            // MissleHit runs before damage is applied, but the collision reference is still valid
            // after deactivation, so the hit damage always lands.
            MissleHit(collision.gameObject);

            collision.gameObject.GetComponent<OpponentManager>().OpponentGetHit(missleDamage, relatedTower);
        }
    }

    private void CheckIfOutSideCamera()
    {
        // The bounds are symmetric around the origin, using the right and top edges mirrored.
        if (transform.position.x > GameManager.Instance.screenRightPoint
            ||
            transform.position.x < -GameManager.Instance.screenRightPoint
            ||
            transform.position.y > GameManager.Instance.screenTopPoint
            ||
            transform.position.y < -GameManager.Instance.screenTopPoint
            )
        {
            if (isPooled)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
