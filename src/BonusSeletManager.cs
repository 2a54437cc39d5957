/*
 * Runs the bonus picking screen that opens before a level. A click on a SingleBonusButton opens an
 * info panel here. Confirming spends the bonus's gems and flies it into one of two slots, and
 * clicking a chosen bonus again refunds it and sends it back. Chosen bonuses are kept both in
 * selectedBonuses and in BonusManager's list. While isMarketActive is true, the info panel,
 * including, excluding and opening the market do nothing. DeactivateBonusSelect gives back the
 * gems for whatever is still chosen when the screen closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BonusSeletManager : MonoBehaviour
{
    public Animator animator;
    public GameObject mineWarning;

    public Transform bonuses;
    /// <summary>
    /// Button objects of the bonuses currently chosen; their prices are refunded when the screen
    /// closes.
    /// </summary>
    public List<GameObject> selectedBonuses= new List<GameObject>();
    /// <summary>
    /// Number of filled slots. IncludeBonus only fills a slot while this is 0 or 1, and
    /// SingleBonusButton refuses a new pick at 2 or more.
    /// </summary>
    public int selectedBonusCount;
    public TextMesh currentGemText;
    public Transform bonusHidePos;
    /// <summary>
    /// Slot targets: index 0 takes the first chosen bonus and index 1 the second.
    /// </summary>
    public Transform[] selectedBonusPos;


    public GameObject selectBonusInfoPanel;
    public DynamicMarketManager dynamicMarketManager;

    public bool isMarketActive;
    public SingleBonusButton currSingleBonus;
    public SpriteRenderer selectedBonusRenderer;
    public TMPro.TextMeshPro selectedBonusInfoText;
    public TextMesh confirmText;
    // Use this for initialization
    void Start()
    {
        dynamicMarketManager.gameObject.SetActive(false);
        // Passing true closes the screen at startup without the market sound and without sending
        // the bonus buttons away; the refund loop finds nothing yet.
        StartCoroutine(DeactivateBonusSelect(true));
        mineWarning.transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so gem changes made anywhere show here.
        currentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();
       

    }
    public IEnumerator ActivateBonusSelect()
    {
        currentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();
        // The buttons are enabled and released 0.75 seconds after the call: 0.5 before the
        // SelectBonus animation starts and 0.25 after.
        yield return new WaitForSeconds(.5f);
        animator.Play("SelectBonus");
        yield return new WaitForSeconds(.25f);
        foreach(Transform bon in bonuses)
        {
            bon.gameObject.SetActive(true);
            // SendMessage reaches SingleBonusButton.ReleaseBonus, which tweens each button back to
            // its recorded scale and position.
            bon.SendMessage("ReleaseBonus");
        }

    }

    public IEnumerator DeactivateBonusSelect(bool isFirst)
    {
        // MarketBack runs first so isMarketActive is already false, letting
        // DeactivateSelectedBonusInfo hide the info panel even if the market was open.
        MarketBack(isFirst);
        DeactivateSelectedBonusInfo();
        if (!isFirst)
        {
            foreach (Transform bon in bonuses)
            {
                bon.gameObject.SetActive(true);
                bon.SendMessage("UnReleaseBonus");
            }
        }
        // Gives back the price of every bonus still chosen, undoing the spending done by
        // IncludeBonus.
        foreach (GameObject go in selectedBonuses)
        {
            Debug.Log("Readd selected bonus prices inside loop");
            GameConstants.Instance.GemChange(go.GetComponent<SingleBonusButton>().price);
        }
        selectedBonuses.Clear();
        
        yield return new WaitForSeconds(.25f);
        animator.Play("SelectBonusReverse");
    }

    public void ActivateSelectedBonusInfo(Sprite selectedBonusImage,string selectedBonusInfo,int requiredRank, SingleBonusButton bonusButton)
    {
        if (!isMarketActive)
        {
            selectBonusInfoPanel.SetActive(true);
            currSingleBonus = bonusButton;
            selectedBonusRenderer.sprite = selectedBonusImage;
            selectedBonusInfoText.text = selectedBonusInfo;
            // Example: requiredRank 15 with player rank 12 disables the confirm collider so its
            // click handler cannot fire, and the button reads Rank 15.
            if (requiredRank > GameConstants.Instance.GetPlayerRank())
            {
                confirmText.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                confirmText.text = "Rank " + requiredRank;
            }
            else
            {
                confirmText.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                confirmText.text = "OK";
            }

        }
    }
    public void DeactivateSelectedBonusInfo()
    {
        if (!isMarketActive)
        {
            selectBonusInfoPanel.SetActive(false);
        }
    }

    public void IncludeBonus()
    {
        if (!isMarketActive)
        {
            DeactivateSelectedBonusInfo();
            currSingleBonus.isBonusSelected = true;
            // Gems are taken on confirm; SingleBonusButton checked that the price was affordable
            // before opening the panel.
            GameConstants.Instance.GemChange(-currSingleBonus.price);
            currentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();
            // The current count picks the slot: 0 sends the bonus to selectedBonusPos[0], 1 sends
            // it to selectedBonusPos[1].
            if (selectedBonusCount == 0)
            {
                selectedBonusCount++;
                selectedBonuses.Add(currSingleBonus.gameObject);
                BonusManager.Instance.selectedBonuses.Add(currSingleBonus.bonus);
                currSingleBonus.transform.DOMove(selectedBonusPos[0].position, 0.25f);
                currSingleBonus.infoLabel.SetActive(false);
            }
            else if (selectedBonusCount == 1)
            {
                selectedBonusCount++;
                selectedBonuses.Add(currSingleBonus.gameObject);
                BonusManager.Instance.selectedBonuses.Add(currSingleBonus.bonus);
                currSingleBonus.transform.DOMove(selectedBonusPos[1].position, 0.25f);
                currSingleBonus.infoLabel.SetActive(false);
            }
        }
    }

    public void ExludeBonus(SingleBonusButton bonusToExlude)
    {
        if (!isMarketActive)
        {
            GameConstants.Instance.GemChange(bonusToExlude.price);
            currentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();
            selectedBonuses.Remove(bonusToExlude.gameObject);
            BonusManager.Instance.selectedBonuses.Remove(bonusToExlude.bonus);
            bonusToExlude.isBonusSelected = false;

            bonusToExlude.ReleaseBonus();
            selectedBonusCount--;
            // Closes the gap. With A in slot 0 and B in slot 1, excluding A leaves the count at 1
            // and moves B to slot 0, so the next pick lands in slot 1.
            if (selectedBonusCount > 0)
            {
                selectedBonuses[0].transform.DOMove(selectedBonusPos[0].position, 0.25f);
            }
        }
    }

    public void NotEnoughGemForCurrentBonus()
    {
        
        // DOComplete ends any running punch first, so repeated shakes start from the text's
        // resting position.
        currentGemText.gameObject.transform.DOComplete();
        currentGemText.gameObject.transform.DOPunchPosition(new Vector3(.5f, 0f, 0f), .5f, 10);
        StartCoroutine(AnimateWarning());
        if (StanCustomInAppManager.Instance.IsInAppConnected())
        {
            GoToMarket();
        }
        
    }
    public void GoToMarket()
    {
        if (!isMarketActive)
        {
            SoundManager.Instance.PlaySound(UISOUNDTYPES.TRAINMARKET);
            // The panel is hidden before isMarketActive is set, because
            // DeactivateSelectedBonusInfo does nothing once the flag is true.
            DeactivateSelectedBonusInfo();
            isMarketActive = true;
            dynamicMarketManager.gameObject.SetActive(true);
            dynamicMarketManager.gameObject.GetComponent<MarketElementSetter>().SetElements();
            StartCoroutine(dynamicMarketManager.ActivateMArket());

        }
    }
    public void MarketBack(bool isFirst)
    {
        if (!isFirst)
        {
            SoundManager.Instance.PlaySound(UISOUNDTYPES.TRAINMARKET);
        }

        // Not gated by isMarketActive, so it also runs at startup to put the market into its
        // closed state.
        isMarketActive = false;
        StartCoroutine(dynamicMarketManager.DeactivateMArket());
    }

    IEnumerator AnimateWarning()
    {
        // Scales the warning up to 0.15, holds it for one second, then shrinks it back to zero.
        mineWarning.transform.DOScale(new Vector3(.15f,.15f,1f), .25f);
        yield return new WaitForSeconds(1);
        mineWarning.transform.DOScale(Vector3.zero, .25f);
    }

}
