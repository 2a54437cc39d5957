/*
 * One selectable bonus on the bonus selection screen. It starts hidden, is brought into view by
 * ReleaseBonus and sent away by UnReleaseBonus. On click it checks rank, gems and the two-bonus
 * limit before asking BonusSeletManager to show its info panel. Clicking it while chosen drops it
 * from the selection instead. Tower bonuses take their unlock rank from the game's rank settings,
 * and life and quick-start bonuses use fixed values. That rank decides whether the price label or
 * the required-rank label is shown.
 */
using UnityEngine;
using DG.Tweening;

public class SingleBonusButton : MonoBehaviour
{


    public Bonus bonus;
    public BonusSeletManager bonusSelectManager;


    public SpriteRenderer currentRenderer;
    /// <summary>
    /// Gem cost, taken on confirm and refunded on exclusion or when the screen closes.
    /// </summary>
    public int price = 100;
    public int unlockRank;

    public string BonusTitle;
    [TextArea(3, 10)]
    public string BonusInfo;
    public TextMesh priceText;
    public TextMesh rankText;

    public bool isBonusSelected;
    public Vector3 bonusInitialPos;
    public Vector3 bonusInitialScale;
    private ParticleSystem bonusEffect;
    private BoxCollider2D bonusCol;
    public GameObject infoLabel;
    public GameObject priceLabel;
    public GameObject rankLabel;
    void Awake()
    {
        bonusEffect = transform.GetComponentInChildren<ParticleSystem>();
        bonusCol = GetComponent<BoxCollider2D>();
        // The initial local scale and position are recorded before the button is moved to the hide
        // point, because ReleaseBonus tweens back to them.
        bonusInitialScale = transform.localScale;
        bonusInitialPos = transform.localPosition;
        if (bonusEffect != null)
        {
            bonusEffect.gameObject.SetActive(false);
        }
        transform.position = bonusSelectManager.bonusHidePos.position;
        // The object deactivates itself, so Start runs only when the selection screen first
        // enables it.
        gameObject.SetActive(false);
        priceText = priceLabel.transform.GetComponentInChildren<TextMesh>();
        rankText = rankLabel.transform.GetComponentInChildren<TextMesh>();
        priceText.text = price.ToString();
    }
    // Use this for initialization
    void Start()
    {
        // The rank requirement is resolved at first enable and then decides which label shows.
        SetReqRank();
        
        if (!CheckIfEnoughRank())
        {
            rankText.text = "Rank " + unlockRank.ToString();
            priceLabel.SetActive(false);
            rankLabel.SetActive(true);
        }
        else
        {
            priceLabel.SetActive(true);
            rankLabel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseUpAsButton()
    {
       // Below the unlock rank, the click is ignored entirely.
       if(CheckIfEnoughRank())
        { 
            if (!isBonusSelected)
            {
                if (CheckIfEnoughGem())
                {
                    // Two bonuses is the limit: with both slots filled the count is 2, so a third
                    // attempt only plays a warning and the info panel stays closed.
                    if (bonusSelectManager.selectedBonusCount >= 2)
                    {
                        Debug.Log("Max Bonus Reached");
                        SoundManager.Instance.PlaySound(InGameSounds.WARNING);
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                        bonusSelectManager.ActivateSelectedBonusInfo(currentRenderer.sprite, BonusInfo, unlockRank, this);
                    }

                }
                else
                {
                    bonusSelectManager.NotEnoughGemForCurrentBonus();
                    SoundManager.Instance.PlaySound(InGameSounds.WARNING);
                }
            }
            else
            {
                // Clicking a chosen bonus removes it and refunds its price.
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                bonusSelectManager.ExludeBonus(this);
            }
        }
    }

    public void ReleaseBonus()
    {

        infoLabel.SetActive(true);
        if (bonusEffect != null)
        {
            bonusEffect.gameObject.SetActive(true);
        }
        bonusCol.enabled = true;
        transform.DOScale(bonusInitialScale, .25f);
        transform.DOLocalMove(bonusInitialPos, .25f);
    }

    public void UnReleaseBonus()
    {
        // Clears the selection flag and disables the collider, so the button ignores clicks while
        // it shrinks to zero at the hide point.
        isBonusSelected = false;
        if (bonusEffect != null)
        {
            bonusEffect.gameObject.SetActive(false);
            
        }
        bonusCol.enabled = false;
        transform.DOScale(Vector3.zero, .25f);
        transform.DOMove(bonusSelectManager.bonusHidePos.position, .25f);
    }

    public bool CheckIfEnoughRank()
    {
        return GameConstants.Instance.GetPlayerRank() >= unlockRank;
    }

    public bool CheckIfEnoughGem()
    {
        // A price equal to the gem count is affordable: price 100 with 100 gems passes, and with
        // 99 gems it fails.
        if(price > GameConstants.Instance.GetPlayerGem())
        {
            return false;
        }
        return true;
    }

    void SetReqRank()
    {
        // Tower bonuses read their unlock rank from tdRankSystem, and life and quick-start bonuses
        // use fixed ranks. Any other value keeps the rank set in the inspector.
        switch (bonus)
        {
            case Bonus.Archer:
                unlockRank = GameConstants.Instance.tdRankSystem.archerTowerUnlockRank;
                break;
            case Bonus.Boomerang:
                unlockRank = GameConstants.Instance.tdRankSystem.boomerangTowerUnlockRank;
                break;
            case Bonus.Cannon:
                unlockRank = GameConstants.Instance.tdRankSystem.cannonTowerUnlockRank;
                break;
            case Bonus.Lightning:
                unlockRank = GameConstants.Instance.tdRankSystem.lightningTowerUnlockRank;
                break;
            case Bonus.Trap:
                unlockRank = GameConstants.Instance.tdRankSystem.trapTowerUnlockRank;
                break;
            case Bonus.Whirlwind:
                unlockRank = GameConstants.Instance.tdRankSystem.whirlwindTowerUnlockRank;
                break;
            case Bonus.Zeppelin:
                unlockRank = GameConstants.Instance.tdRankSystem.zepplinTowerUnlockRank;
                break;
            case Bonus.Zeus:
                unlockRank = GameConstants.Instance.tdRankSystem.zeusTowerUnlockRank;
                break;
            case Bonus.Life:
                unlockRank = 15;
                break;
            case Bonus.MegaLife:
                unlockRank = 20;
                break;
            case Bonus.QuickStart:
                unlockRank = 15;
                break;
            case Bonus.MegaQuickStart:
                unlockRank = 20;
                break;
        }
    }
}
