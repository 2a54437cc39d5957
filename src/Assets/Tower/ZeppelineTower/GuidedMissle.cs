/*
 * A missile that, after SetMissileVars or LaunchMissile, picks a random Enemy-tagged object and
 * each frame turns to face it and moves part of the remaining gap. Within 0.5 units it deals
 * missleDamage through OpponentManager, credited to relatedTower. After a hit, or once the target
 * is gone, it is destroyed, or only deactivated when isPooled so it can be reused.
 */
using UnityEngine;

public class GuidedMissle : MonoBehaviour 
{
    public bool isPooled;
    public TowerManager relatedTower;
    public GameObject target;
    public int missleDamage;
    bool missileLaunched;
    /// <summary>
    /// At 12, guidedMissileAnimTime reaches 1 after 12 seconds, where Lerp lands on the target.
    /// </summary>
    float totalReachTime = 12;
    Vector3 diff;
    float rot_z;
    int totalOppCount;
    int randomOppIndex;
    GameObject[] enemies;
    float guidedMissileAnimTime;
    // Use this for initialization
    void Start () {
        
    }

    public void SetMissileVars(TowerManager relTower, int towerDamage)
    {
        relatedTower = relTower;
        missleDamage = towerDamage;

        LaunchMissile();
    }

    // Update is called once per frame
    void Update () 
    {
       
        if (missileLaunched)
        {
            if (target != null)
            {
                LookatTarget();
                guidedMissileAnimTime += Time.deltaTime / totalReachTime;

                // Lerp from the current position with a growing t speeds up the approach: at 60
                // fps, after 1 s t is about 0.083, covering over 8% of the gap in that frame.
                transform.position = Vector2.Lerp(transform.position, target.transform.position, guidedMissileAnimTime);

            
                    
                if (CheckVectorDistance(target.transform.position) < .5f)
                {
                    target.GetComponent<OpponentManager>().OpponentGetHit(missleDamage, relatedTower);
                     missileLaunched = false;

                    if (!isPooled)
                    {
                        Destroy(gameObject);
                    }
                    else
                        gameObject.SetActive(false);

                }
            }
            else
            {
                // Unity's == treats a destroyed object as null, so a target removed elsewhere ends
                // the flight with no damage.
                missileLaunched = false;

                if (!isPooled)
                {
                    Destroy(gameObject);
                }
                else
                    gameObject.SetActive(false);
            }
        }
       
    }

    public void LaunchMissile()
    {
        // Reset so a reused missile starts its approach slowly again.
        guidedMissileAnimTime = 0;

        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        totalOppCount = enemies.Length;
        // With no enemies the object is only deactivated, pooled or not.
        if (totalOppCount > 0)
        {
            target = enemies[UnityEngine.Random.Range(0, totalOppCount)];
            missileLaunched = true;
        }
        else
            this.gameObject.SetActive(false);
    }

    float CheckVectorDistance(Vector2 target)
    {
        return Vector2.Distance(transform.position, target);
    }

    void LookatTarget()
    {
        diff = target.transform.position - transform.position;
        diff.Normalize();
        rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
    }

}
