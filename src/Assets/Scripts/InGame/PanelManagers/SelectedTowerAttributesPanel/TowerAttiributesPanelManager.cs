/*
 * Drives the panel for a tower already placed and selected on the map. It shows the tower's rank,
 * a rank progress bar, its kill count, its sell price and the state of its next upgrade.
 * CheckCurrentTowerUpdateFeatures must be called first: it stores the selected TowerManager and
 * picks one of three upgrade states. After that, Update refreshes the kill count and the upgrade
 * button every frame. The progress bar fills by sliding its image right from an offset of minus
 * its own width, so Start must measure that width before UpgradeRankProgress runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerAttiributesPanelManager : MonoBehaviour {

    public Text towerRank;
    public Image towerRankProgress;
    public Text currentTowerDestroyPriceText;
    public Text currentTowerUpgradePriceText;
    public Text currentTowerUpgradeRankText;
    public Text currentTowerUpgradeInfoText;
    public Text towerKills;
    public Image currentTowerUpgradeImage;
    public Image hammerTowerHammer;
    public GameObject upgradeLockedImage;
    public Button upgradeButton;
    public GameObject priceElements;
    public GameObject rankTextElements;

    public TowerManager currentTowerManager;

    /// <summary>
    /// Set only in the affordable branch of CheckCurrentTowerUpdateFeatures, and compared with
    /// current gold every frame.
    /// </summary>
    int currentTowerUpgradePrice;
    bool isTowerUpgradedToFinalStage;

    /// <summary>
    /// Measured once in Start. It serves both as the offset that hides the bar and as the full
    /// distance the bar travels.
    /// </summary>
    float progressImageWidth;

    void Start() {

        progressImageWidth = towerRankProgress.GetComponent<RectTransform>().rect.size.x;

        // Starts the bar at zero progress, with the image placed one full width to the left of its
        // resting position.
        towerRankProgress.GetComponent<RectTransform>().anchoredPosition = new Vector2(
            -progressImageWidth, 0);
    }

    void Update() {

        // Stays null until CheckCurrentTowerUpdateFeatures stores a tower, so nothing is refreshed
        // before then.
        if (currentTowerManager != null) {
            CheckIfUpdateIsPurchasable();
            CheckKills();
        }
    }

    /////// This function is for canceling the tower attributes panel
    public void CloseTowerAttributesPanelButton() {

        GameManager.Instance.gameElementsCanvas.selectedTower.GetComponent<TowerManager>().TowerDeSelected();

        GameManager.Instance.gameElementsCanvas.ActivatePanel(GameElementsPanels.TOWERSPLANEL);
    }

    public void TowerDestroyButtonPressed() {
        GameManager.Instance.towerConstructer.DestroyTower(GameManager.Instance.gameElementsCanvas.selectedTower);
    }

    public void UpgradeButtonPressed() {
        UpgradeTower();
    }

    public void UpgradeRankProgress() {
        if (currentTowerManager != null) {
            towerRank.text = "Rank " + GameConstants.Instance.GetRank(currentTowerManager.towerType);

            // Example: with a width of 200 and a percentage of 0.25, x = -200 + 50 = -150. A
            // percentage of 1 brings x to 0, which shows the full bar.
            towerRankProgress.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                -progressImageWidth + (progressImageWidth * GameConstants.Instance.TowerRankUpPercentage(currentTowerManager.towerType)),
                0);
        }
    }

    public void CheckCurrentTowerUpdateFeatures(Sprite upgradeSprite, string upgradeInfo, int upgradePrice, TowerTypes currTowerType) {

        if (GameManager.Instance.gameElementsCanvas.selectedTower != null) {

            if(currTowerType == TowerTypes.WHIRLWIND) {
                hammerTowerHammer.gameObject.SetActive(true);
            }
            else {
                hammerTowerHammer.gameObject.SetActive(false);
            }
            

            // Reset each time, so a tower selected after a fully upgraded one is not treated as
            // final.
            isTowerUpgradedToFinalStage = false;
            if (GameManager.Instance.gameElementsCanvas != null) {
                
                currentTowerManager = GameManager.Instance.gameElementsCanvas.selectedTower.GetComponent<TowerManager>();

                UpgradeRankProgress();

                currentTowerUpgradeImage.sprite = upgradeSprite;

                // Three states follow: the rank is too low (show the required rank and lock), no
                // upgrades are left (final stage), or the upgrade is available (show its price).
                if (!currentTowerManager.CheckIfTowerReachedRequiredRankForUpgrade()) {
                    priceElements.gameObject.SetActive(false);
                    rankTextElements.SetActive(true);
                    currentTowerUpgradeRankText.text = "Rank " + currentTowerManager.currentUpgradeRequiredRank;

                    currentTowerUpgradeInfoText.text = upgradeInfo;

                    upgradeLockedImage.SetActive(true);
                    upgradeButton.interactable = false;
                    // The sell price is half the tower price truncated to an int, so 75 becomes
                    // 37. All three branches set it the same way.
                    currentTowerDestroyPriceText.text = ((int)(currentTowerManager.towerPrice * 0.5f)).ToString();
                }
                else if (currentTowerManager.currentUpgrade >= currentTowerManager.totalUpgradeCount) {
                    // This flag stops CheckIfUpdateIsPurchasable from re-enabling the button
                    // afterwards.
                    isTowerUpgradedToFinalStage = true;
                    priceElements.gameObject.SetActive(false);
                    rankTextElements.SetActive(true);
                    currentTowerUpgradeRankText.text = "No Upgrades";
                    currentTowerUpgradeInfoText.text = string.Empty;
                    upgradeLockedImage.SetActive(false);
                    upgradeButton.interactable = false;
                    currentTowerDestroyPriceText.text = ((int)(currentTowerManager.towerPrice * 0.5f)).ToString();
                }
                else {
                    priceElements.gameObject.SetActive(true);
                    rankTextElements.SetActive(false);
                    currentTowerUpgradeInfoText.text = upgradeInfo;
                    currentTowerUpgradePrice = upgradePrice;
                    upgradeLockedImage.SetActive(false);
                    currentTowerUpgradePriceText.text = upgradePrice + "";
                    currentTowerDestroyPriceText.text = ((int)(currentTowerManager.towerPrice * 0.5f)).ToString();
                }
            }
        }
    }

    void CheckIfUpdateIsPurchasable() {
        // Once the final stage is reached, the per-frame gold check is skipped, so the button
        // stays disabled.
        if (!isTowerUpgradedToFinalStage) {
            if (!currentTowerManager.CheckIfTowerReachedRequiredRankForUpgrade()) {
                upgradeLockedImage.SetActive(true);
                upgradeButton.interactable = false;
            }
            else if (currentTowerUpgradePrice <= GameManager.Instance.currentGold) {
                upgradeLockedImage.SetActive(false);
                upgradeButton.interactable = true;
            }
            else {
                upgradeLockedImage.SetActive(true);
                upgradeButton.interactable = false;
            }
        }
    }

    void UpgradeTower() {
        currentTowerManager.UpgradeTower(false);
    }

    void CheckKills() {
        // Called every frame from Update, so new kills show up without any event.
        towerKills.text = currentTowerManager.kills + "";
    }

}
