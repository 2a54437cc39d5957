/*
 * Moves one enemy along a waypoint path, tracks its life and applies tower effects to it. Start
 * prepares visuals, adjusts boss and extreme-mode stats, then InitPath picks the first waypoint;
 * Update interpolates toward it each frame and calls InitPath on arrival to advance, or to step
 * back while confused. Every damage source ends in OpponentGetHit, which on reaching zero life
 * reports the kill to GameManager and destroys the object, while passing the last waypoint reports
 * to CheckIfGameOver instead. Slow, stun, confuse and life drain each keep one coroutine handle,
 * so a repeated hit restarts, ignores or adds to the running effect.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpponentManager : MonoBehaviour {
    //opponent Leveel
    public int opponentLevel;

    //waypoints
    public Vector3[] waypoints;

    //Opponent Vars ((Base Stats))
    public float life = 1;
    /// <summary>
    /// Set to life in Start after the boss and extreme-mode adjustments; the lifebar width is
    /// currentLife / life of its starting width.
    /// </summary>
    public float currentLife;
    /// <summary>
    /// Passed to GameManager.OpponentKilled on death; for bosses CalculateLifeIfBoss overwrites it
    /// with half of life.
    /// </summary>
    public float income = 20;
    /// <summary>
    /// World units per unscaled second of travel, since Update's lerp factor is wpPasstime * speed
    /// / distance; it also divides the squash tween duration in AnimateOpponent.
    /// </summary>
    public float speed = 50f;

    //Lifebar sprite
    public SpriteRenderer lifeBar;
    public GameObject shadow;

    //Opponent Attributes
    public bool isLandUnit;
    public bool isImmuneToSlow;
    public bool isImmuneToMagic;
    public bool isImmuneToStun;
    public bool isBoss;
    /// <summary>
    /// Once set by an ice-explosion hit it stays true, and IceExplodeCorpse stuns nearby opponents
    /// when this one dies.
    /// </summary>
    public bool isIceExplodeAfterDeath;

    //Opponent Effects
    public GameObject freezeAnim;
    public GameObject explosionEffect;
    public GameObject getHitEffect;
    public GameObject deathEffect;
    /// <summary>
    /// Animator of the hit effect child created in Awake and pulsed by PlayGetHitAnim.
    /// </summary>
    private Animator createdGetHitEffect;

    /// <summary>
    /// Full-life x scale of the lifebar, read once in Start before any damage.
    /// </summary>
    private float startingLifeBarScale;

    [HideInInspector]
    public SpriteRenderer currentRenderer;
    private float prevXPos;
    private float curXPos;

    private int wpCount;
    [HideInInspector]
    public int currentWpIndex = 0;
    [HideInInspector]
    public float wpPasstime = 0;
    private Vector3 nextWp, opponentLastPos;
    private bool goToNextWp = false;

    /// <summary>
    /// Divisor on frame time: 1 normally, 2 while slowed, which halves movement rate and doubles
    /// squash duration.
    /// </summary>
    private float timerslowDown = 1f;
    private float newZOffset;

    private bool isDead;

    public Coroutine slowCoroutine;
    public Coroutine confuseCoroutine;
    public Coroutine stunCoroutine;

    private Coroutine lifeDrainWithMagicCoroutine;
    private TowerManager relatedtowerFromMagicLifeDrain;

    private bool isOpponentConfused;
    private bool isOpponentStunned;

    /// <summary>
    /// Damage dealt each second by the drain coroutine; further magic hits add to it.
    /// </summary>
    public int currentLifeDrainWithMagic;

    private Collider2D[] colsInArea;
    private Collider2D[] colsInAreaForExplosion;
    private GameObject selectedOppToAttack;

    private Tween currentTween;

    private GameObject createdShadow, createdFreeze;
    Vector3 oppNewPos;

    /// <summary>
    /// Created in Awake so the animator exists even for a hit that arrives before Start runs.
    /// </summary>
    private void Awake() {
        createdGetHitEffect = Instantiate(getHitEffect, transform.position + new Vector3(0, 0.2f, -0.01f), Quaternion.identity, transform).GetComponentInChildren<Animator>();
    }
    // Use this for initialization
    void Start() {
        currentRenderer = GetComponent<SpriteRenderer>();
        createdShadow = Instantiate(shadow, transform.position + new Vector3(0, 0, 0.1f), Quaternion.identity, transform);
        if (isBoss) {
            createdShadow.transform.localScale = new Vector3(0.4f, 0.2f, 1);
            StartCoroutine(BossVoice());
        }
        else {
            createdShadow.transform.localScale = new Vector3(0.2f, 0.1f, 1);
        }
        // Boss life is computed first so the extreme-mode percentage applies on top of it, and
        // currentLife is copied from life only after both.
        CalculateLifeIfBoss();
        UpdateVarsIfExtremeLevel();

        currentRenderer = GetComponent<SpriteRenderer>();

        lifeBar.sortingOrder = 1;

        curXPos = transform.position.x;
        prevXPos = curXPos;

        currentLife = life;

        startingLifeBarScale = lifeBar.gameObject.transform.localScale.x;

        if (currentRenderer != null) {
            StartCoroutine(CheckDirection());
        }

        // Must be set before InitPath, which compares currentWpIndex against it.
        wpCount = waypoints.Length;

        // The first InitPath(true) at index 0 does not set opponentLastPos, so the spawn position
        // is stored here.
        opponentLastPos = transform.position;

        InitPath(true);

        if (!isBoss) {
            StartCoroutine(AnimateOpponent());
        }
    }

    // Update is called once per frame
    void Update() {
        // Stun or pause freezes wpPasstime as well as position, so travel resumes exactly where it
        // stopped.
        if (goToNextWp && !isOpponentStunned && !GameManager.Instance.isGamePaused) {
            wpPasstime += Time.deltaTime / timerslowDown;

            // Example: last (0,0), next (5,0), speed 50 gives factor wpPasstime * 10, so after
            // 0.05 s the opponent is at (2.5,0); Lerp clamps the factor at 1, landing exactly on
            // nextWp so the equality check below succeeds.
            oppNewPos = Vector3.Lerp(opponentLastPos, nextWp, wpPasstime * (speed / Vector2.Distance(opponentLastPos, nextWp)));

            // When both endpoints coincide and wpPasstime is 0 the factor is 0/0, which yields
            // NaN; the position is then left unchanged for that frame.
            if (!float.IsNaN(oppNewPos.x) && !float.IsNaN(oppNewPos.y) && !float.IsNaN(oppNewPos.z)) {
                transform.position = oppNewPos;
            }

            if (transform.position == nextWp) {
                if (!isOpponentConfused) {
                    InitPath(true);
                }
                else {
                    InitPath(false);
                }
            }
        }
    }

    public void ChainLighning(GameObject chainLighning, int damage, int remaingPiercing, float range, TowerManager relatedTower) {
        StartCoroutine(OpponentGetHitWithChainLighning(chainLighning, damage, remaingPiercing, range, relatedTower));
    }

    /// <summary>
    /// Moves the bolt onto this opponent over 0.05 s, then either hands it to another opponent in
    /// range with one fewer remaining hop and takes the damage itself, or ends the chain here.
    /// </summary>
    IEnumerator OpponentGetHitWithChainLighning(GameObject chainLighning, int damage, int remaingPiercing, float range, TowerManager relatedTower) {
        chainLighning.transform.DOMove(transform.position, 0.05f);
        yield return new WaitForSeconds(0.05f);
        chainLighning.transform.position = transform.position;
        if (remaingPiercing > 0) {
            remaingPiercing -= 1;
            // The overlap result includes this opponent's own collider, which is why more than one
            // collider is required to jump.
            colsInArea = Physics2D.OverlapCircleAll(transform.position, range, 12288);
            if (colsInArea.Length > 1) {
                selectedOppToAttack = colsInArea[Random.Range(0, colsInArea.Length)].gameObject;
                // Rerolls until the pick is not this opponent; since at least two colliders were
                // found, another one exists.
                while (selectedOppToAttack == gameObject) {
                    selectedOppToAttack = colsInArea[Random.Range(0, colsInArea.Length)].gameObject;
                }
                selectedOppToAttack.GetComponent<OpponentManager>().ChainLighning(chainLighning, damage, remaingPiercing, range, relatedTower);
                OpponentGetHit(damage, relatedTower);
            }
            else {
                Destroy(chainLighning, 1f);
                chainLighning.SetActive(false);
                // With no other target, all remaining hops land here: damage 10 and
                // remaingPiercing 3 becomes 2 after the decrement, so 10 * (2 + 1) = 30 damage.
                OpponentGetHit(damage * (remaingPiercing + 1), relatedTower);
            }
        }
        else {
            Destroy(chainLighning, 1f);
            chainLighning.SetActive(false);
            OpponentGetHit(damage, relatedTower);
        }
    }

    //Called on Opponent Hit By Tower (Normal Bullets and Homing Bullets)
    public void OpponentGetHit(int damage, TowerManager relatedTower) {

        // Guards against counting a kill twice when several hits arrive in the frame before
        // Destroy takes effect.
        if (!isDead) {

            StartCoroutine(PlayGetHitAnim());
            currentLife -= damage;

            // Example: life 100, starting scale 0.5, currentLife 40 gives an x scale of 0.2.
            lifeBar.transform.localScale = new Vector3(currentLife * startingLifeBarScale / life, lifeBar.transform.localScale.y, lifeBar.transform.localScale.z);

            if (!GameManager.Instance.isGameOver) {
                if (currentLife <= 0) {
                    ObjectPooler.Instance.GetPooledObject("OpponentDeath", transform.position + new Vector3(0, 0.25f, 0));
                    // Experience awarded equals the full life value, not the damage dealt.
                    GameManager.Instance.experienceGained += life;
                    isDead = true;
                    if (relatedTower != null) {
                        relatedTower.kills++;
                    }
                    GameManager.Instance.OpponentKilled(income);
                    // The wave count is decremented before CheckIfGameWon so that check already
                    // sees this death.
                    GameManager.Instance.totalOpponentCountInCurrentWave--;
                    GameManager.Instance.CheckIfGameWon();
                    if (isBoss) {
                        SoundManager.Instance.PlaySound(OPPONENTSOUNDTYPES.BOSSDEATH);
                    }
                    // Runs before Destroy so the explosion uses this opponent's position and can
                    // still exclude its own collider.
                    IceExplodeCorpse();
                    Instantiate(deathEffect, transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
                    Destroy(gameObject);
                }
            }
            else {
                // After game over any hit removes the opponent regardless of remaining life,
                // without awarding income, experience or a kill.
                ObjectPooler.Instance.GetPooledObject("OpponentDeath", transform.position + new Vector3(0, 0.25f, 0));
                IceExplodeCorpse();
                Instantiate(deathEffect, transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }

    IEnumerator PlayGetHitAnim() {
        // The bool stays true for one frame; hits arriving while it is set do not restart the
        // pulse.
        if (!createdGetHitEffect.GetBool("isAnimPlaying")) {
            createdGetHitEffect.SetBool("isAnimPlaying", true);
            yield return new WaitForEndOfFrame();
            createdGetHitEffect.SetBool("isAnimPlaying", false);
        }
    }

    //Called from Tower Ice Bullet Collider
    public void OpponentSlowed(float iceDuration, bool isIceExplosion) {

        if (isIceExplosion) {
            isIceExplodeAfterDeath = true;
        }

        // Stopping the old slow and destroying its freeze sprite makes the new duration count from
        // now, while timerslowDown stays 2 throughout.
        if (slowCoroutine != null) {
            StopCoroutine(slowCoroutine);
            Destroy(createdFreeze);
        }
        slowCoroutine = StartCoroutine(StartSlowAreaCoroutine(iceDuration));
    }

    IEnumerator StartSlowAreaCoroutine(float iceDuration) {
        timerslowDown = 2;

        createdFreeze = Instantiate(freezeAnim, transform.position - new Vector3(0, 0, 0.01f), Quaternion.identity, transform);
        if (isBoss) {
            createdFreeze.transform.localScale = new Vector3(1f, 1f, 1);
        }
        else {
            createdFreeze.transform.localScale = new Vector3(0.45f, 0.45f, 1);
        }
        // The overlay fades out over exactly the slow duration and is destroyed when the wait
        // ends.
        createdFreeze.GetComponentInChildren<SpriteRenderer>().DOFade(0, iceDuration);

        yield return new WaitForSeconds(iceDuration);
        Destroy(createdFreeze);
        // Clearing the handle marks that no slow is running, so the next OpponentSlowed starts
        // fresh.
        slowCoroutine = null;
        timerslowDown = 1;
    }

    //Called from Tower Tesla Bullet Collider
    public void OpponentStunned(float stunSecond) {
        if (!isImmuneToStun) {
            // A stun already running is neither extended nor restarted by further stuns.
            if (stunCoroutine == null) {
                stunCoroutine = StartCoroutine(StartStunCoroutine(stunSecond));
            }
        }
    }

    IEnumerator StartStunCoroutine(float stunSecond) {
        isOpponentStunned = true;
        yield return new WaitForSeconds(stunSecond);
        isOpponentStunned = false;
        stunCoroutine = null;
    }

    //Called from Tower Magic Missile Collider
    public void OpponentLifeDrainingWithMagic(int lifeDrain, TowerManager relatedTower) {
        // The first hit starts a loop ticking every second; later hits add their drain to the
        // per-second damage and move kill credit to the latest tower. Example: drains of 5 then 3
        // give 8 damage per second.
        if (lifeDrainWithMagicCoroutine == null) {
            relatedtowerFromMagicLifeDrain = relatedTower;
            currentLifeDrainWithMagic = lifeDrain;
            lifeDrainWithMagicCoroutine = StartCoroutine(StartLifeDrainWithMagicCoroutine());
        }
        else {
            currentLifeDrainWithMagic += lifeDrain;
            relatedtowerFromMagicLifeDrain = relatedTower;
        }
    }

    /// <summary>
    /// The first tick lands immediately; the loop ends only when the object is destroyed along with
    /// its coroutines.
    /// </summary>
    IEnumerator StartLifeDrainWithMagicCoroutine() {
        while (true) {
            OpponentGetHit(currentLifeDrainWithMagic, relatedtowerFromMagicLifeDrain);
            yield return new WaitForSeconds(1);
        }
    }

    //Called from Tower Earth Bullet Collider
    public void OpponentConfused() {
        if (confuseCoroutine == null) {
            confuseCoroutine = StartCoroutine(StartConfuseCoroutine());
        }
    }

    IEnumerator StartConfuseCoroutine() {
        isOpponentConfused = true;
        // Reverses the current leg at once, heading back toward the waypoint already passed.
        InitPath(false);
        yield return new WaitForSeconds(3.73f);
        confuseCoroutine = null;
        isOpponentConfused = false;
        // Example: approaching waypoints[3] sets currentWpIndex to 4; confusion turns it back to
        // waypoints[2] at index 3, and if it reaches waypoints[2] it heads for waypoints[1] at
        // index 2; ending confusion then sets nextWp to waypoints[2] and index 3, so forward
        // travel resumes without skipping a point.
        InitPath(true);
    }

    //Checks two frames and changes the sprite direction according to direction
    private IEnumerator CheckDirection() {
        while (true) {
            curXPos = transform.position.x;
            yield return new WaitForEndOfFrame();

            if (curXPos > prevXPos) {
                currentRenderer.flipX = true;
            }
            else if (curXPos < prevXPos) {
                currentRenderer.flipX = false;
            }

            prevXPos = curXPos;
        }
    }

    //Calculates the current and last waypoints which opponent needs to follow
    private void InitPath(bool isForward) {
        if (isForward) {
            goToNextWp = false;
            wpPasstime = 0;

            // Arriving at the last waypoint leaves currentWpIndex equal to wpCount; a level 5
            // opponent then costs Mathf.CeilToInt(5 / 4f) = 2.
            if (currentWpIndex == wpCount) {
                GameManager.Instance.CheckIfGameOver(Mathf.CeilToInt(opponentLevel / 4f));
                Destroy(gameObject);
            }
            else if (currentWpIndex > 0) {
                opponentLastPos = transform.position;
                nextWp = waypoints[currentWpIndex];
            }
            else {
                nextWp = waypoints[currentWpIndex];
            }

            currentWpIndex++;

            // After the end is reached the index becomes wpCount + 1, so movement stays off until
            // Destroy takes effect.
            if (currentWpIndex <= wpCount) {
                goToNextWp = true;
            }
        }
        else {
            goToNextWp = false;
            wpPasstime = 0;
            currentWpIndex--;

            // Backing past the first waypoint cancels confusion and restarts forward travel toward
            // waypoints[0] from the current position, which is why opponentLastPos is stored
            // before InitPath(true).
            if (currentWpIndex <= 0) {
                if (confuseCoroutine != null) {
                    isOpponentConfused = false;
                    StopCoroutine(confuseCoroutine);
                    confuseCoroutine = null;
                }
                currentWpIndex = 0;
                opponentLastPos = transform.position;
                isOpponentConfused = false;
                InitPath(true);
            }
            else {
                opponentLastPos = transform.position;
                nextWp = waypoints[currentWpIndex - 1];
                goToNextWp = true;
            }
        }
    }

    /// <summary>
    /// Stuns every other collider in radius 1.5 on mask 12288 for 0.25 s; OpponentStunned still
    /// applies its own immunity and already-stunned checks.
    /// </summary>
    private void IceExplodeCorpse() {
        if (isIceExplodeAfterDeath) {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
            colsInAreaForExplosion = Physics2D.OverlapCircleAll(transform.position, 1.5f, 12288);
            foreach (Collider2D col in colsInAreaForExplosion) {
                if (gameObject != col.gameObject) {
                    col.GetComponent<OpponentManager>().OpponentStunned(0.25f);
                }
            }
        }
    }

    /// <summary>
    /// Boss life is the summed income of every opponent in a chosen wave, scaled by
    /// bossLifeMultiplier and floored; income is then half of that life.
    /// </summary>
    private void CalculateLifeIfBoss() {
        if (isBoss) {
            int currentWave = GameManager.Instance.currentWave;
            // Waves 1 to 10 give level 5, waves 11 to 20 give level 10.
            opponentLevel = Mathf.CeilToInt(currentWave / 10f) * 5;
            SingleWaveElement[] so;
            int numberOfTypes;
            int opponentCount;
            float opponentIncome;
            float totalLife = 0;
            if (currentWave <= 10) {
                so = GameManager.Instance.currentLevelElements.levelParameters.waveParameters[currentWave - 1].singleWaveElements;
                numberOfTypes = so.Length;
                for (int i = 0; i < numberOfTypes; i++) {
                    opponentCount = so[i].Count;
                    opponentIncome = so[i].OpponentType.GetComponent<OpponentManager>().income;
                    // Adds the type's income once per opponent, so this equals income * Count.
                    for (int j = 0; j < opponentCount; j++) {
                        totalLife += opponentIncome;
                    }
                }
            }
            else {
                // Waves past 10 cycle through entries 10 to 14: wave 11 uses 11, wave 14 uses 14,
                // wave 15 uses 10 again.
                so = GameManager.Instance.currentLevelElements.levelParameters.waveParameters[10 + (currentWave - 10) % (5)].singleWaveElements;
                numberOfTypes = so.Length;
                for (int i = 0; i < numberOfTypes; i++) {
                    opponentCount = so[i].Count;
                    // Incomes come from the tdOpponents list at (currentWave - 10) / 5 + i, capped
                    // at 19; wave 23 with i = 1 uses entry 13 / 5 + 1 = 3.
                    opponentIncome = GameConstants.Instance.tdOpponents.opponents[Mathf.Min((currentWave - 10) / 5 + i, 19)].GetComponent<OpponentManager>().income;
                    for (int j = 0; j < opponentCount; j++) {
                        totalLife += opponentIncome;
                    }
                }
            }
            life = Mathf.FloorToInt(totalLife * GameManager.Instance.bossLifeMultiplier);
            income = life * 0.5f;
            Debug.Log("Boss Health: " + totalLife + " Multiplied" + life);
        }
    }

    private void UpdateVarsIfExtremeLevel() {
        if (GameManager.Instance.extremeModeLevel > 0) {
            // Adds 5 % of life per extreme level, rounded up: life 20 at level 3 gains
            // Mathf.CeilToInt(3) and becomes 23.
            life += Mathf.CeilToInt(life * (GameManager.Instance.extremeModeLevel * 0.05f));
        }

        if (GameManager.Instance.extremeModeLevel > 20) {
            isImmuneToMagic = true;
        }
        if (GameManager.Instance.extremeModeLevel > 100) {
            isImmuneToSlow = true;
        }
    }

    /// <summary>
    /// Base scale is captured once, so every squash is relative to the spawn scale; each half cycle
    /// lasts 0.5 * timerslowDown / speed, which is 0.01 s at speed 50 and doubles while slowed.
    /// </summary>
    IEnumerator AnimateOpponent() {
        float defaultScaleX = transform.localScale.x;
        float defaultScaleY = transform.localScale.y;
        while (true) {
            currentTween = transform.DOScale(new Vector3(defaultScaleX * 0.9f, defaultScaleY * 1.1f), 0.5f * timerslowDown / speed);
            yield return currentTween.WaitForCompletion();
            currentTween = transform.DOScale(new Vector3(defaultScaleX * 1.1f, defaultScaleY * 0.9f), 0.5f * timerslowDown / speed);
            yield return currentTween.WaitForCompletion();
        }
    }

    /// <summary>
    /// Plays the boss sound every 5 seconds for as long as the boss object exists.
    /// </summary>
    IEnumerator BossVoice() {
        while (true) {
            SoundManager.Instance.PlaySound(OPPONENTSOUNDTYPES.BOSSVOICE);
            yield return new WaitForSeconds(5);
        }
    }


}
