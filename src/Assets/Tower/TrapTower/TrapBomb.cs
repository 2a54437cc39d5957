/*
 * A trap that goes off on the first Enemy-tagged collider entering its trigger. It damages every
 * collider within trapEffectArea on the tower's layer mask, plays a sound and a pooled ground-hit
 * effect if any are found, then destroys itself.
 */
using UnityEngine;

public class TrapBomb : MonoBehaviour 
{
    public TowerManager relatedTower;
    public GameObject trapExplosion;
    public int trapDamage = 30;

    public float trapEffectArea;

    Collider2D[] colsInArea;

	// Use this for initialization
	void Start () {
        // relatedTower must be set before Start; e.g. 30 with a multiplier of 2 becomes 60.
        trapDamage *= relatedTower.damageMultiplier;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Enemy"))
        {
            colsInArea = Physics2D.OverlapCircleAll(transform.position, trapEffectArea, relatedTower.layerMask);
            if (colsInArea.Length > 0)
            {
                SoundManager.Instance.PlaySound(TOWERSOUNDTYPES.TRAPEXPLODE);
                ObjectPooler.Instance.GetPooledObject("GroundHit", transform.position);
            }

            foreach (var item in colsInArea)
            {
                // Every collider on the mask must carry an OpponentManager.
                item.GetComponent<OpponentManager>().OpponentGetHit(trapDamage, relatedTower);
            }
            Destroy(gameObject);
        }
    }
}
