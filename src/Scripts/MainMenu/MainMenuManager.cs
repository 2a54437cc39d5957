/*
 * Runs the main menu scene. The camera slides between a centre screen, a market/bonus screen to
 * the right and a towers screen to the left. It zooms in for level selection. Clicks arrive
 * through the ButtonPressed overloads, each keyed by a different enum. The menu keeps the towers
 * wheel's position in currentTower and currentUpgrade, and shows or hides the wheel's arrow
 * buttons so those indices stay in range. Looping coroutines swing the market and load buttons and
 * replay ambience sounds. The isZooming flag and the two ready flags drop clicks while an
 * animation is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class MainMenuManager : MonoBehaviour
{
    public GameObject mainCamera;
    public MainMenuTowersFactory factoryAnims;
    public LevelSelectManager levelSelectScreen;
    public MarketElementSetter mainMarket;
    public BonusSeletManager bonusSelectScreen;

    public ParallaxMovement parallaxMovement;

    public MusicBox musicBox;
    public GameObject loadButton;
    public GameObject playButtonWheel;
    public TextMesh marketCurrentGemText;
    /// <summary>
    /// This is the length of the configured tower array, set in Start. The last valid currentTower
    /// is one less than this.
    /// </summary>
    public int totalTowers;
    public int currentTower = 0;
    public int totalTowerUpgrades;
    /// <summary>
    /// This is an index into the selected tower's upgrade list. It goes back to 0 whenever the
    /// selected tower changes.
    /// </summary>
    public int currentUpgrade = 0;

    public GameObject marketButton;

    public GameObject prevTowerButton;
    public GameObject nextTowerButton;
    public GameObject prevTowerUpgradeButton;
    public GameObject nextTowerUpgradeButton;

    public GameObject cameraZoomGO;
    public List<GameObject> gOsToScale;
    /// <summary>
    /// This flag is true while ZoomCamera is tweening. Calls made during that time do nothing.
    /// </summary>
    bool isZooming = false;
    /// <summary>
    /// The tower and upgrade arrow cases act only when both ready flags are true.
    /// </summary>
    public bool isNewTowerReady = true;
    public bool isNewTowerUpgradeReady = true;
    public SpriteRenderer gate;

    /// <summary>
    /// Sets the length of every zoom tween in ZoomCamera and the length of its waits.
    /// </summary>
    public float cameraZoomTime = 0.5f;
    // Use this for initialization

    void Start()
    {
        // Checked first, so the load button is either hidden or already swinging when the rest of
        // the menu starts.
        CheckSavedData();

        SoundManager.Instance.PlaySound(BgSoundTypes.MENUBGMUSIC);
        totalTowers = GameConstants.Instance.tdTowers.towers.Length;

        mainCamera = Camera.main.gameObject;

        StartCoroutine(AnimateMarketButton());
        factoryAnims.SetInitialValues();
        ObjectPooler.Instance.DisableElements();
        BonusManager.Instance.selectedBonuses.Clear();
        // This adds 359 degrees around z every 10 s, repeating without end (-1 loops). The result
        // is a steady spin.
        playButtonWheel.transform.DORotate(new Vector3(0, 0,359), 10, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1);

        StartCoroutine(AmbienceSounds());


    }

    // Update is called once per frame
    void Update()
    {
        // The gem count is read again every frame, so purchases made while in the market show up
        // at once.
        marketCurrentGemText.text = GameConstants.Instance.GetPlayerGem().ToString();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

    }

    /// <summary>
    /// Each case must finish its visual change before the next step, so the cases with yields wait
    /// before moving on. The camera keeps z = -10 and only x changes. The right screen is at twice
    /// the screen-right x, the left screen at minus that, and the centre at 0.
    /// </summary>
    public IEnumerator ButtonPressed(MainMenuButtonEvents currentEvent)
    {
        switch (currentEvent)
        {
            case MainMenuButtonEvents.Market:
                // The market opens only when the in-app manager reports a connection. Otherwise
                // the click does nothing.
                if (StanCustomInAppManager.Instance.IsInAppConnected())
                {
					parallaxMovement.ShiftRight(.5f);
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.MAINMENUMARKET);
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                    mainMarket.SetElements();
                    mainCamera.transform.DOMove(new Vector3(GameManager.Instance.screenRightPoint * 2, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                }
                break;
            case MainMenuButtonEvents.MarketBack:
				parallaxMovement.ShiftCenter(.5f);
                SoundManager.Instance.StopSound(UISOUNDTYPES.MAINMENUMARKET);
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                mainCamera.transform.DOMove(new Vector3(0, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                break;
            case MainMenuButtonEvents.SelectLevel:
                Debug.Log("Select Level Button Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                // Clears the load flag so the scene loaded later starts a new game and not the
                // saved one.
                GameManager.Instance.isLoadGame = false;
                StartCoroutine(ZoomCamera(true));
                StartCoroutine(levelSelectScreen.AnimateTabelas(true));
                break;
            case MainMenuButtonEvents.SelectBonus:
                // Responds only while the level-select buttons are active, so clicks during the
                // zoom or reverse animation are ignored.
                if (levelSelectScreen.isSelectLevelButtonsActive)
                {
                    Debug.Log("Select Bonus Button Pressed");
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                    bonusSelectScreen.gameObject.SetActive(true);
                    StartCoroutine(levelSelectScreen.ReverseAnim());
                    // The half-second wait lets the level-select reverse animation run before the
                    // camera starts sliding right to the bonus screen.
                    yield return new WaitForSeconds(.5f);

					parallaxMovement.ShiftRight(.5f);
                    mainCamera.transform.DOMove(new Vector3(GameManager.Instance.screenRightPoint * 2, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                    StartCoroutine(bonusSelectScreen.ActivateBonusSelect());
                }
                break;
            case MainMenuButtonEvents.Play:
                if (levelSelectScreen.isSelectLevelButtonsActive)
                {
                    Debug.Log("PlayButton Button Pressed");
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                    SceneManager.LoadScene("GameScene");
                }
                break;
            case MainMenuButtonEvents.LoadButton:
                Debug.Log("Load Button Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                // Sets the load flag before loading GameScene, which is the only difference from
                // the Play path.
                GameManager.Instance.isLoadGame = true;
                SceneManager.LoadScene("GameScene");
                break;
            case MainMenuButtonEvents.BackFromSelectLevel:
                if (levelSelectScreen.isSelectLevelButtonsActive)
                {
                    Debug.Log("Back From SelectLevel Button Pressed");
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                    StartCoroutine(ZoomCamera(false));
                    StartCoroutine(levelSelectScreen.ReverseAnim());
                    // Cleared here so the Play, Bonus and Back buttons on level select stop
                    // responding until the flag is set again.
                    levelSelectScreen.isSelectLevelButtonsActive = false;
                }
                break;
            case MainMenuButtonEvents.BackFromSelectBonus:
                Debug.Log("Back From Select Bobnus Button Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                // Any bonuses picked on the bonus screen are dropped, and the screen's count goes
                // back to 0 so the next visit starts empty.
                BonusManager.Instance.selectedBonuses.Clear();
                bonusSelectScreen.selectedBonusCount = 0;
                StartCoroutine(bonusSelectScreen.DeactivateBonusSelect(false));
                // The steps take 1 s in total. After 0.5 s the bonus screen is closed and the
                // camera slides back over 0.5 s. After another 0.5 s the camera has arrived and
                // the maps are reactivated.
                yield return new WaitForSeconds(.5f);
				parallaxMovement.ShiftCenter(.5f);
                mainCamera.transform.DOMove(new Vector3(0, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                yield return new WaitForSeconds(.5f);
                levelSelectScreen.ActivateMaps();

                break;
            case MainMenuButtonEvents.PurchaseTower:
                Debug.Log("Purchase Tower Button Pressed");
                break;
            case MainMenuButtonEvents.Towers:
                parallaxMovement.ShiftLeft(.5f);
                SoundManager.Instance.PlaySound(UISOUNDTYPES.MAINMENUTOWERS);
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                mainCamera.transform.DOMove(new Vector3(-GameManager.Instance.screenRightPoint * 2, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                StartCoroutine(factoryAnims.ActivatePlayerRank(true));

                break;
            case MainMenuButtonEvents.TowersNext:
                if (isNewTowerReady && isNewTowerUpgradeReady)
                {
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                    // The range 0..totalTowers-1 is kept by hiding the arrow at each end, not by a
                    // check here. For example, with totalTowers 4, going from 2 to 3 reaches 3 ≥ 3
                    // and hides Next.
                    currentTower++;
                    prevTowerButton.SetActive(true);
                    if (currentTower >= (totalTowers - 1))
                    {
                        nextTowerButton.SetActive(false);
                    }

                    // Must run before the coroutines below. It resets currentUpgrade to 0, so they
                    // receive upgrade 0 of the newly selected tower.
                    ChangeTowerButtonProcess();
					StartCoroutine( factoryAnims.ChangeUpgradeButtonPressed(true, GameConstants.Instance.tdTowers.towers[currentTower], currentUpgrade));
                    StartCoroutine(factoryAnims.ChangeTowerButtonPressed(GameConstants.Instance.tdTowers.towers[currentTower]));
                    Debug.Log("Tower Next Button Pressed");
                }
                break;
            case MainMenuButtonEvents.TowersPrev:
                if (isNewTowerReady && isNewTowerUpgradeReady)
                {
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                    // Going from 1 to 0 hides Prev. Next is turned back on because the wheel has
                    // just left the last tower.
                    currentTower--;
                    nextTowerButton.SetActive(true);
                    if (currentTower <= 0)
                    {
                        prevTowerButton.SetActive(false);
                    }

                    ChangeTowerButtonProcess();
					StartCoroutine(factoryAnims.ChangeUpgradeButtonPressed(true, GameConstants.Instance.tdTowers.towers[currentTower], currentUpgrade));
                    StartCoroutine(factoryAnims.ChangeTowerButtonPressed(GameConstants.Instance.tdTowers.towers[currentTower]));
                    Debug.Log("Tower Prev Button Pressed");
                }
                break;
            case MainMenuButtonEvents.TowersBack:
                parallaxMovement.ShiftCenter(.5f);
                SoundManager.Instance.StopSound(UISOUNDTYPES.MAINMENUTOWERS);
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                mainCamera.transform.DOMove(new Vector3(0, 0, -10), .5f, false).SetEase(Ease.InOutQuad);
                StartCoroutine(factoryAnims.ActivatePlayerRank(false));
                break;
            case MainMenuButtonEvents.TowersNextUpgrade:
                if (isNewTowerUpgradeReady && isNewTowerReady)
                {
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                    currentUpgrade++;
                    prevTowerUpgradeButton.SetActive(true);
                    // For example, with 3 upgrades, going from 1 to 2 reaches 2 ≥ 2 and hides the
                    // Next Upgrade arrow.
                    if (currentUpgrade >= (GameConstants.Instance.tdTowers.towers[currentTower].tdTowerUpgrades.towerUpgrades.Count - 1))
                    {
                        nextTowerUpgradeButton.SetActive(false);
                    }
                    StartCoroutine(factoryAnims.ChangeUpgradeButtonPressed(true, GameConstants.Instance.tdTowers.towers[currentTower], currentUpgrade));
                    Debug.Log("Tower Next Upgrade Button Pressed");

                }
                break;
            case MainMenuButtonEvents.TowersPrevUpgrade:
                if (isNewTowerUpgradeReady && isNewTowerReady)
                {
                    SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                    currentUpgrade--;
                    nextTowerUpgradeButton.SetActive(true);
                    if (currentUpgrade <= 0)
                    {
                        prevTowerUpgradeButton.SetActive(false);
                    }
                    // Passes false here, while the next-upgrade and tower-change cases pass true.
                    StartCoroutine(factoryAnims.ChangeUpgradeButtonPressed(false, GameConstants.Instance.tdTowers.towers[currentTower], currentUpgrade));
                    Debug.Log("Tower Prev Upgrade Button Pressed");

                }
                break;
            case MainMenuButtonEvents.SoundButton:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                musicBox.SoundButtonPressed();
                break;
            case MainMenuButtonEvents.MusicButton:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                musicBox.MusicButtonPressed();
                break;

        }
    }

    /// <summary>
    /// Each pack button buys the product whose id is the matching MarketItems name in lower case.
    /// For example, Noads sends "tdnoads". Restore asks the in-app manager to restore earlier
    /// purchases.
    /// </summary>
    public void ButtonPressed(MarketButtonEvents currentEvent)
    {
        switch (currentEvent)
        {
            case MarketButtonEvents.Pack1:
                Debug.Log("Pack1 Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack1.ToString().ToLower());
                break;
            case MarketButtonEvents.Pack2:
                Debug.Log("Pack2 Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack2.ToString().ToLower());
                break;
            case MarketButtonEvents.Pack3:
                Debug.Log("Pack3 Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack3.ToString().ToLower());
                break;
            case MarketButtonEvents.Pack4:
                Debug.Log("Pack4 Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.pack4.ToString().ToLower());
                break;
            case MarketButtonEvents.Noads:
                Debug.Log("No ads Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.PurchaseItem(MarketItems.tdnoads.ToString().ToLower());
                break;
            case MarketButtonEvents.RestorePurchase:
                Debug.Log("Restore Purchase Pressed");
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                StanCustomInAppManager.Instance.RestorePuchases();
                break;
        }
    }

    /// <summary>
    /// Map arrows go to the level-select screen's prev and next handlers. The three difficulty
    /// cases pass their own event value along with false.
    /// </summary>
    public void ButtonPressed(SelectLevelButtonEvents currentEvent)
    {
        switch (currentEvent)
        {
            case SelectLevelButtonEvents.PREV:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                levelSelectScreen.PrevButtonPressed();

                Debug.Log("Prev Map Button Pressed");
                break;
            case SelectLevelButtonEvents.NEXT:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.WHEELBUTTONCLICK);
                levelSelectScreen.NextButtonPressed();

                Debug.Log("Next Map Button Pressed");

                break;
            case SelectLevelButtonEvents.EASY:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                levelSelectScreen.DifficultyButtonPressed(currentEvent, false);

                Debug.Log("Easy  Button Pressed");

                break;
            case SelectLevelButtonEvents.MEDIUM:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                levelSelectScreen.DifficultyButtonPressed(currentEvent, false);
                Debug.Log("MEdium Button Pressed");

                break;
            case SelectLevelButtonEvents.HARD:
                SoundManager.Instance.PlaySound(UISOUNDTYPES.BUTTONCLICK);
                levelSelectScreen.DifficultyButtonPressed(currentEvent, false);
                Debug.Log("Hard Button Pressed");

                break;
        }
    }

    public IEnumerator AnimateMarketButton()
    {
        // First tilts over 2 s to -20 on x, then swings between +20 and -20 every second for as
        // long as the object lives.
        marketButton.transform.DORotate(new Vector3(-20, 0, -1), 2, RotateMode.Fast).SetEase(Ease.InOutQuad);
        yield return new WaitForSeconds(2);
        for (; ; )
        {
            marketButton.transform.DORotate(new Vector3(20, 0, 1), 1, RotateMode.Fast).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(1);
            marketButton.transform.DORotate(new Vector3(-20, 0, -1), 1, RotateMode.Fast).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Runs when the selected tower changes. It starts the upgrade wheel at 0 with Prev hidden.
    /// Next is shown only if the tower has at least 2 upgrades, since a tower with 0 or 1 upgrades
    /// has nothing to step to.
    /// </summary>
    void ChangeTowerButtonProcess()
    {
        currentUpgrade = 0;
        prevTowerUpgradeButton.SetActive(false);
        if (GameConstants.Instance.tdTowers.towers[currentTower].tdTowerUpgrades.towerUpgrades.Count < 2)
        {
            nextTowerUpgradeButton.SetActive(false);
        }
        else
        {
            nextTowerUpgradeButton.SetActive(true);
        }
    }

    /// <summary>
    /// Zooming in sets ortho size 3.65, scales the first two gOsToScale entries to 10 and fades the
    /// gate out. Once the tween has finished, the gate is hidden and the maps are activated.
    /// gOsToScale needs at least two entries.
    /// </summary>
    public IEnumerator ZoomCamera(bool isZoom)
    {
        if (!isZooming)
        {
            if (isZoom)
            {
                isZooming = true;
                Camera.main.DOOrthoSize(3.65f, cameraZoomTime).SetEase(Ease.Linear);
                gOsToScale[0].transform.DOScale(new Vector3(10, 10, 10), cameraZoomTime).SetEase(Ease.Linear);
                gOsToScale[1].transform.DOScale(new Vector3(10, 10, 10), cameraZoomTime).SetEase(Ease.Linear);
                gate.DOFade(0, cameraZoomTime).SetEase(Ease.Linear);
                yield return new WaitForSeconds(cameraZoomTime);
                gate.gameObject.SetActive(false);
                levelSelectScreen.ActivateMaps();
                isZooming = false;
            }
            else
            {
                // Zooming out first waits 0.5 s. This gives the reverse level-select animation,
                // started next to this call, time before the camera pulls back. isZooming is set
                // only after this wait.
                yield return new WaitForSeconds(.5f);
                isZooming = true;
                // The gate is re-enabled before its fade to full alpha so the fade can be seen.
                gate.gameObject.SetActive(true);
                Camera.main.DOOrthoSize(5, cameraZoomTime).SetEase(Ease.Linear);
                gOsToScale[0].transform.DOScale(new Vector3(1, 1, 1), cameraZoomTime).SetEase(Ease.Linear);
                gOsToScale[1].transform.DOScale(new Vector3(1, 1, 1), cameraZoomTime).SetEase(Ease.Linear);
                gate.DOFade(1, cameraZoomTime).SetEase(Ease.Linear);

                // The level-select signs start their closing animation halfway through the 0.5 s
                // zoom-out. isZooming clears only when the zoom-out ends.
                yield return new WaitForSeconds(cameraZoomTime / 2);
                StartCoroutine(levelSelectScreen.AnimateTabelas(false));
                yield return new WaitForSeconds(cameraZoomTime / 2);
                isZooming = false;
            }
        }
    }


    void CheckSavedData()
    {
        // Without a "SaveData" key there is nothing to load, so the load button is hidden and
        // never swings.
        if (!PlayerPrefs.HasKey("SaveData"))
        {
            loadButton.SetActive(false);
        }
        else
        {
            StartCoroutine(LoadTabelaAnim());
        }
    }

    IEnumerator LoadTabelaAnim()
    {
        // First swings to +20 on z over 0.5 s, then rocks between -20 and +20, one second each
        // way, for as long as the object lives.
        loadButton.transform.DORotate(new Vector3(0, 0, 20), .5f, RotateMode.Fast).SetEase(Ease.OutQuad);
        yield return new WaitForSeconds(.5f);
        for (; ; )
        {
            loadButton.transform.DORotate(new Vector3(0, 0, -20), 1, RotateMode.Fast).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(1);
            loadButton.transform.DORotate(new Vector3(0, 0, 20), 1, RotateMode.Fast).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator AmbienceSounds()
    {
        for (; ; )
        {
            // The first ambience sound plays 10 s after the menu opens. Another plays every 10 s
            // after that.
            yield return new WaitForSeconds(10);
            SoundManager.Instance.PlaySound(BgSoundTypes.AMBIENCE);
        }
    }


}
