/*
 * Animates the towers menu, a machine of wheels, arms, a spring and a lamp, and fills its tower,
 * upgrade and rank labels. Start shows the first tower's first upgrade, caches the rank bars'
 * starting X scales as their full width, starts endless lamp and wheel motion, and folds the
 * player rank arms. The change coroutines take a ready flag on mainMenuManager, play wheel and arm
 * motion, swap the shown data halfway through, and hand the flag back after one second, so presses
 * during that second are ignored. rankAnimTween is shared by several coroutines and holds only the
 * most recent arm tween.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public class MainMenuTowersFactory : MonoBehaviour
{
    public MainMenuManager mainMenuManager;
    public TextMesh currentTowerNameText;
    public TextMesh currentTowerRankText;
    public TextMesh currentTowerUpgradeRankText;
    public TextMesh currentTowerUpgradeNameText;
    public TMPro.TextMeshPro currentTowerUpgradeInfoText;
    public TextMesh playerRankText;
    public SpriteRenderer currentTowerImage;
    public SpriteRenderer currentUpgradeImage;
    public GameObject playerRankBar;
    public GameObject towerRankBar;
    public GameObject[] secondaryImage;
    public GameObject towerSpring;
    public List<GameObject> towerChangeWheels;
    public List<GameObject> updateChangeWheels;
    public GameObject singleWheel;
    public GameObject lamp;
    public GameObject arm1;
    public GameObject arm2;
    public GameObject playerArm;
    public GameObject playerRankWheel;

    /// <summary>
    /// Full-width X scales; a bar's shown length is a percentage times this value.
    /// </summary>
    float playerRankBarInitialXScale;
    float towerRankBarInitialXScale;

    public Tween rankAnimTween;
    // Start is called before the first frame update
    void Start()
    {
        SetTowerUpgradeInfos(GameConstants.Instance.tdTowers.towers[0], 0);

        // Cached before the tower bar is rescaled below; otherwise the base would already include
        // a percentage.
        playerRankBarInitialXScale = playerRankBar.transform.localScale.x;
        towerRankBarInitialXScale = towerRankBar.transform.localScale.x;

        StartCoroutine(AnimateLamp());
        // FastBeyond360 makes the added 360 degrees a full turn instead of the shortest path, and
        // SetLoops(-1) repeats it forever, one turn every 5 seconds.
        singleWheel.transform.DORotate(singleWheel.transform.localEulerAngles + new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        playerRankWheel.transform.DORotate(playerRankWheel.transform.localEulerAngles + new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        playerRankText.text = "Rank " + GameConstants.Instance.GetPlayerRank().ToString();
        // With a percentage of 0.4 and a cached scale of 2, the bar's X scale becomes 0.8.
        towerRankBar.transform.localScale = new Vector3(GameConstants.Instance.TowerRankUpPercentage(GameConstants.Instance.tdTowers.towers[0].towerType) * towerRankBarInitialXScale, towerRankBar.transform.localScale.y, 1);
        StartCoroutine(ActivatePlayerRank(false));
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator AnimateLamp()
    {
        // The lamp first swings out to 45 degrees, then sways endlessly between -10 and 10
        // degrees, 5 seconds each way.
        lamp.transform.DORotate(new Vector3(0, 0, 45), 2.5f);
        yield return new WaitForSeconds(1f);

        while (true)
        {
            lamp.transform.DORotate(new Vector3(0, 0, -10), 5f).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(5);

            lamp.transform.DORotate(new Vector3(0, 0, 10), 5f).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(5);
        }
    }

    public IEnumerator ChangeUpgradeButtonPressed(bool isNext, TowerManager currentManager, int currentUpgrade)
    {
        if (mainMenuManager.isNewTowerUpgradeReady)
        {
            StartCoroutine(AnimateUserArm(0.5f));
            mainMenuManager.isNewTowerUpgradeReady = false;
            float mul;
            if (isNext)
            {
                // Next spins the wheels toward negative z, and previous toward positive z.
                mul = -1;
            }
            else
            {
                mul = 1;
            }
            // Each wheel turns farther in the same second (one, one and a half, two and two and a
            // half turns), so they appear geared at different speeds.
            updateChangeWheels[0].transform.DORotate(updateChangeWheels[0].transform.localEulerAngles + new Vector3(0, 0, 360 * mul), 1, RotateMode.FastBeyond360);
            updateChangeWheels[1].transform.DORotate(updateChangeWheels[1].transform.localEulerAngles + new Vector3(0, 0, 540 * mul), 1, RotateMode.FastBeyond360);
            updateChangeWheels[2].transform.DORotate(updateChangeWheels[2].transform.localEulerAngles + new Vector3(0, 0, 720 * mul), 1, RotateMode.FastBeyond360);
            updateChangeWheels[3].transform.DORotate(updateChangeWheels[3].transform.localEulerAngles + new Vector3(0, 0, 900 * mul), 1, RotateMode.FastBeyond360);

            // The upgrade data changes at the midpoint, while the wheels are still spinning.
            yield return new WaitForSeconds(0.5f);

            SetTowerUpgradeInfos(currentManager, currentUpgrade);

            yield return new WaitForSeconds(0.5f);
            mainMenuManager.isNewTowerUpgradeReady = true;
        }
    }

    public IEnumerator ChangeTowerButtonPressed(TowerManager currentManager)
    {
        if (mainMenuManager.isNewTowerReady)
        {
            // The secondary images are shown only for the WHIRLWIND tower type.
            if (currentManager.towerType == TowerTypes.WHIRLWIND)
            {
                foreach (GameObject item in secondaryImage)
                {
                    item.SetActive(true);
                }
            }
            else
            {
                foreach (GameObject item in secondaryImage)
                {
                    item.SetActive(false);
                }
            }
            StartCoroutine(AnimateUserArm(0.5f));
            mainMenuManager.isNewTowerReady = false;
            // The spring drops 5 units and the wheels turn while the rank bar shrinks to zero;
            // after half a second the data swaps and each motion is reversed by the same amount.
            towerSpring.transform.DOLocalMoveY(towerSpring.transform.localPosition.y - 5, 0.5f);

            towerChangeWheels[0].transform.DORotate(towerChangeWheels[0].transform.localEulerAngles + new Vector3(0, 0, 180), 0.5f, RotateMode.FastBeyond360);
            towerChangeWheels[1].transform.DORotate(towerChangeWheels[1].transform.localEulerAngles + new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360);
            towerChangeWheels[2].transform.DORotate(towerChangeWheels[2].transform.localEulerAngles + new Vector3(0, 0, 540), 0.5f, RotateMode.FastBeyond360);

            towerRankBar.transform.DOScaleX(0, 0.5f);
            yield return new WaitForSeconds(0.5f);
            SetTowerInfos(currentManager);

            towerRankBar.transform.DOScaleX(GameConstants.Instance.TowerRankUpPercentage(currentManager.towerType) * towerRankBarInitialXScale, 0.5f);
            // Measured from the dropped position, so the spring returns to where it started once
            // the first move has finished.
            towerSpring.transform.DOLocalMoveY(towerSpring.transform.localPosition.y + 5, 0.5f);
            towerChangeWheels[0].transform.DORotate(towerChangeWheels[0].transform.localEulerAngles - new Vector3(0, 0, 180), 0.5f, RotateMode.FastBeyond360);
            towerChangeWheels[1].transform.DORotate(towerChangeWheels[1].transform.localEulerAngles - new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360);
            towerChangeWheels[2].transform.DORotate(towerChangeWheels[2].transform.localEulerAngles - new Vector3(0, 0, 540), 0.5f, RotateMode.FastBeyond360);


            yield return new WaitForSeconds(0.5f);
            mainMenuManager.isNewTowerReady = true;
        }

    }

    public void SetTowerInfos(TowerManager currentManager)
    {
        currentTowerRankText.text = "Rank " + GameConstants.Instance.GetRank(currentManager.towerType).ToString();
        currentTowerImage.sprite = currentManager.towerRenderer.sprite;
        currentTowerNameText.text = currentManager.name;
    }

    public void SetTowerUpgradeInfos(TowerManager currentManager, int currentUpgrade)
    {
        currentUpgradeImage.sprite = currentManager.tdTowerUpgrades.towerUpgrades[currentUpgrade].upgradeSprite;
        // Upgrade indexes are zero-based but shown one-based, so index 0 reads "Upgrade 1".
        currentTowerUpgradeNameText.text = "Upgrade " + (currentUpgrade + 1).ToString();
        currentTowerUpgradeRankText.text = "Rank " + currentManager.tdTowerUpgrades.towerUpgrades[currentUpgrade].upgradeUnlockRank.ToString();
        currentTowerUpgradeInfoText.text = currentManager.tdTowerUpgrades.towerUpgrades[currentUpgrade].upgradeInfo;
    }

    public void SetInitialValues()
    {
        // Resets the display to the first tower and its first upgrade, and hides both previous
        // buttons.
        mainMenuManager.prevTowerButton.SetActive(false);
        mainMenuManager.prevTowerUpgradeButton.SetActive(false);
        currentTowerRankText.text = "Rank " + GameConstants.Instance.GetRank(GameConstants.Instance.tdTowers.towers[0].towerType).ToString();
        currentTowerImage.sprite = GameConstants.Instance.tdTowers.towers[0].towerRenderer.sprite;
        currentTowerNameText.text = GameConstants.Instance.tdTowers.towers[0].name;
        currentUpgradeImage.sprite = GameConstants.Instance.tdTowers.towers[0].tdTowerUpgrades.towerUpgrades[0].upgradeSprite;
        currentTowerUpgradeNameText.text = "Upgrade " + 1.ToString();
        currentTowerUpgradeRankText.text = "Rank " + GameConstants.Instance.tdTowers.towers[0].tdTowerUpgrades.towerUpgrades[0].upgradeUnlockRank.ToString();
    }

    public IEnumerator ActivatePlayerRank(bool isActive)
    {
        // Both directions start after a 0.5 second delay.
        yield return new WaitForSeconds(0.5f);
        if (isActive)
        {
            // Unfolds arm1 and then arm2 in sequence, bumps the user arm, then grows the bar to
            // the player's rank percentage of its full width.
            rankAnimTween = arm1.transform.DORotate(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.Linear);
            yield return rankAnimTween.WaitForCompletion();

            rankAnimTween = arm2.transform.DORotate(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.Linear);
            yield return rankAnimTween.WaitForCompletion();

            StartCoroutine(AnimateUserArm(0.25f));

            yield return new WaitForSeconds(0.25f);

            playerRankBar.transform.DOScale(new Vector3(GameConstants.Instance.PlayerRankUpPercentage() * playerRankBarInitialXScale, playerRankBar.transform.localScale.y, 1), 0.5f);
        }
        else
        {
            // Folding runs in the opposite order: the bar shrinks while arm2 and then arm1 rotate
            // back to 90 degrees.
            playerRankBar.transform.DOScale(new Vector3(0, playerRankBar.transform.localScale.y, 1), 0.5f);
            rankAnimTween = arm2.transform.DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.InOutQuad);
            yield return rankAnimTween.WaitForCompletion();
            rankAnimTween = arm1.transform.DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.InOutQuad);
            yield return rankAnimTween.WaitForCompletion();
        }
    }

    /// <summary>
    /// Tilts the user arm to -10 degrees and back, each half taking animTime, so 0.5 gives a
    /// one-second motion.
    /// </summary>
    private IEnumerator AnimateUserArm(float animTime)
    {
        rankAnimTween = playerArm.transform.DORotate(new Vector3(0, 0, -10), animTime).SetEase(Ease.InOutQuad);
        yield return rankAnimTween.WaitForCompletion();
        rankAnimTween = playerArm.transform.DORotate(new Vector3(0, 0, 0), animTime).SetEase(Ease.InOutQuad);
        yield return rankAnimTween.WaitForCompletion();
    }
}
