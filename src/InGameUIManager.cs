/*
 * Drives the in-game HUD: starting waves by hand and automatically, the double-speed toggle,
 * pause, and the boss intro, game-over, level-complete and extreme-mode panels. It also shows the
 * rank display and the audio mute icons. ActivatePanel shows each panel by sliding its anchored Y
 * down to -panelsHeight. It hides a panel by sliding it back to 0 and then deactivating it. The
 * start button gates each wave. StartButtonPressed spawns opponents or opens the boss profile,
 * then disables the button until ActivateStartButton(true) is called. From the second wave on,
 * that call also schedules a start after seven seconds, unless a panel flagged by
 * isPanelBeforeWave is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using GUIAnimator;
using TMPro;


public class InGameUIManager : MonoBehaviour
{
    public RectTransform gameCompletedPanel;
    public RectTransform extremeModePanel;
    public RectTransform gameoverPanel;
    public RectTransform pausePanel;
    public RectTransform marketPanel;
    public RectTransform bossLevelProfilePanel;


    public GameObject startButton;
    public Image startButtonGlow;
    public GameObject currentWaveInfos;
    public GameObject goldAndRemainingOpponentsToGameOverPanel;

    public Text gainedGemText;
    public GameObject[] commonWheels;

    public GameObject speedBar;
    public Button speedUpButton;
    public GameObject speedWheel;
    public Text playerRankText;
    public Image playerRankProgress;

    public Image bossImage;
    
    public Text currentGold;
    public Text waveState;
    public Text remainingOpponentsToGameOver;

    public Image tipImage;
    public Text tipInfo;
    public int randomTip;

    /// <summary>
    /// True while the game runs at double speed; resuming from pause reads it to restore the right
    /// time scale.
    /// </summary>
    public bool isFastForward = false;
    
    /// <summary>
    /// Guards StartButtonPressed so a wave cannot be started twice; starts true so the first wave
    /// can be launched.
    /// </summary>
    private bool isStartButtonActive = true;
    private bool isLevelStartedForTheFirsttime = false;

    /// <summary>
    /// Slide distance shared by every panel, taken from the pause panel in Start. rect.y is minus
    /// the pivot's share of the height, so with a centred pivot, twice its absolute value is the
    /// full panel height.
    /// </summary>
    private float panelsHeight;
    private Coroutine glowStartButtonCoroutine;
    public GameObject soundOffImage;
    public GameObject musicOffImage;
    public Text fpsCounter;
    /// <summary>
    /// Handle of the pending automatic start, kept so a new schedule can stop the old one first.
    /// </summary>
    private Coroutine automaticStart;
    /// <summary>
    /// Set while the level-complete or extreme-mode panel is up, so a scheduled automatic start
    /// does not fire behind it.
    /// </summary>
    private bool isPanelBeforeWave;
    // Use this for initialization
    void Start()
    {
        CheckAudioCondition();
        //Panel control and level start information-----------------------------
        panelsHeight = Mathf.Abs(pausePanel.rect.y) * 2;
        //Texts initialization--------------------------------------------------
        currentGold.text = GameManager.Instance.currentGold.ToString("F0");
        UpdatePlayerRanking();

        // The glow runs from the start because the button begins active; the stored handle lets
        // ActivateStartButton stop it.
        glowStartButtonCoroutine = StartCoroutine(GlowStartButton());


        for(int i = 0; i < commonWheels.Length; i++)
        {
            // SetSpeedBased turns the 20 into degrees per second, and SetLoops(-1) repeats the
            // spin without end.
            commonWheels[i].transform.DORotate(new Vector3(0, 0, 359), 20, RotateMode.FastBeyond360).SetSpeedBased(true).SetLoops(-1).SetEase(Ease.Linear);
        }

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
           // Escape toggles pause just like the on-screen pause button.
           PauseButtonPressed();
            
        }
    }
    public void FastForwardButtonPressed()
    {
        if (isFastForward)
        {
            // DOKill(false) stops the wheel where it is instead of snapping it to the tween's end.
            speedWheel.transform.DOKill(false);
            speedBar.transform.DORotate(Vector3.zero, .5f, RotateMode.Fast);

            Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1;
            isFastForward = false;
        }
        else
        {
            // Turning on double speed while the wave is still waiting also launches it.
            if (isStartButtonActive)
            {
                StartButtonPressed();
            }
            speedWheel.transform.DORotate(new Vector3(0, 0, 359), 20, RotateMode.FastBeyond360).SetSpeedBased(true).SetLoops(-1).SetEase(Ease.Linear);
            speedBar.transform.DORotate(new Vector3(0, 0, -90), .5f, RotateMode.Fast);
            // The physics step is halved while time runs twice as fast.
            Time.fixedDeltaTime = 0.01f;
            Time.timeScale = 2;
            isFastForward = true;
        }
    }
    public void UpdateWaveState()
    {
        // currentWave is zero-based, so wave index 0 is shown as 1.
        waveState.text = (GameManager.Instance.currentWave + 1).ToString();
    }
    public void UpdateRemainingOpponentsForGameOver()
    {
        remainingOpponentsToGameOver.text= GameManager.Instance.CheckRemainingOpponentsForGameOver().ToString();
    }
    public void PauseButtonPressed()
    {
        if (GameManager.Instance.isGamePaused)
        {
            // Resuming: the time scale is restored before the slide-out, because DOTween tweens
            // run on scaled time by default and would not move at a time scale of 0.
            StartCoroutine(ActivatePanel(pausePanel, false));
            if (isFastForward)
            {
                Time.timeScale = 2;
            }
            else
            {
                Time.timeScale = 1;
            }
            GameManager.Instance.isGamePaused = false;
            SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
        }
        else
        {
            SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
            GetRandomTip();
            // Pausing: time is not stopped here. ActivatePanel sets timeScale to 0 and
            // isGamePaused once the slide-in finishes.
            StartCoroutine(ActivatePanel(pausePanel, true));
            
        }
    }
    public void StartButtonPressed()
    {
        if (isStartButtonActive)
        {
            
            // The gold and remaining-opponents panel is revealed only when the first wave starts.
            if (!isLevelStartedForTheFirsttime)
            {
                isLevelStartedForTheFirsttime = true;
                goldAndRemainingOpponentsToGameOverPanel.SetActive(true);
            }
            GameManager.Instance.opponentGenerator.SetTotalOpponentCountForCurrentWave();
            UpdateWaveState();
            // A boss wave does not spawn yet. isCurrentWaveEnd is set to true while the boss
            // profile panel is shown, and BossLevelStartButtonPressed spawns the boss once the
            // panel is dismissed.
            if (GameManager.Instance.opponentGenerator.isBossLevel)
            {
                SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
                GameManager.Instance.isCurrentWaveEnd = true;
                // If the spawn prefab has no SpriteRenderer, the profile keeps whatever sprite it
                // already had.
                if (GameManager.Instance.opponentGenerator.opponentToSpawn.GetComponent<OpponentManager>().GetComponent<SpriteRenderer>()  != null )
                    bossImage.sprite = GameManager.Instance.opponentGenerator.opponentToSpawn.GetComponent<OpponentManager>().GetComponent<SpriteRenderer>().sprite;
                StartCoroutine(ActivatePanel(bossLevelProfilePanel, true));

            }
            else
            {
                GameManager.Instance.isCurrentWaveEnd = false;
                StartCoroutine(GameManager.Instance.opponentGenerator.CreateOpponent());
                
            }   
            // Stays disabled until ActivateStartButton(true) is called for the next wave.
            ActivateStartButton(false);
        }
    }

    public void BossLevelStartButtonPressed()
    {
        GameManager.Instance.isCurrentWaveEnd = false;
        StartCoroutine(ActivatePanel(bossLevelProfilePanel, false));
        StartCoroutine(GameManager.Instance.opponentGenerator.CreateOpponent());
    }
    public void ActivateStartButton(bool isActive)
    {
        if (isActive)
        {
            // The automatic start applies only from the second wave on; any pending timer is
            // stopped first so only one runs.
            if (GameManager.Instance.currentWave > 0)
            {
                if (automaticStart != null)
                {
                    StopCoroutine(automaticStart);
                }
                automaticStart = StartCoroutine(StartGameAutomatically());
            }
            // Any double speed is switched off, so each new wave is offered at normal speed.
            if (isFastForward)
            {
                FastForwardButtonPressed();
            }
            isStartButtonActive = true;
            
            // Rotation 0 marks the button as ready; 45 degrees marks it as used.
            startButton.transform.DORotate(new Vector3(0, 0, 0), .5f, RotateMode.Fast);
            glowStartButtonCoroutine= StartCoroutine(GlowStartButton());
        }
        else
        {
            if (glowStartButtonCoroutine != null)
            {
                StopCoroutine(glowStartButtonCoroutine);
                // The handle is cleared so an old coroutine is never stopped twice.
                glowStartButtonCoroutine = null;
            }
            isStartButtonActive = false;
            startButton.transform.DORotate(new Vector3(0, 0, 45), .5f, RotateMode.Fast);
        }
    }

    public void UpdatePlayerRanking()
    {
        playerRankText.text = "Rank " + GameConstants.Instance.GetPlayerRank().ToString();
        playerRankProgress.fillAmount = GameConstants.Instance.PlayerRankUpPercentage();

    }
    public void ActivateGameOverPanel()
    {
        SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
        SoundManager.Instance.PlaySound(InGameSounds.WARNING);
        StartCoroutine(ActivatePanel(gameoverPanel, true));

    }
    public void PurhcaseLiveToContinue()
    {
        // Buys back lives equal to the level's maxOpponentToPass, then refreshes the count and
        // closes the game-over panel.
        GameManager.Instance.PurchaseLive(GameManager.Instance.currentLevelElements.levelParameters.maxOpponentToPass);
        UpdateRemainingOpponentsForGameOver();
        StartCoroutine(ActivatePanel(gameoverPanel, false));
    }
    public void ActivateGameCompletedPanel()
    {
        // Flags a blocking panel, so a scheduled automatic start is held back until ContinueGame.
        isPanelBeforeWave = true;
        SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
        SoundManager.Instance.PlaySound(InGameSounds.BONUS);
        CustomAdsManager.Instance.ShowInterstitial();
        gainedGemText.text = GameManager.Instance.mapCompleteIncome.ToString();
        StartCoroutine(ActivatePanel(gameCompletedPanel, true));
    }
    public void ActivateExtreneModePanel()
    {
        isPanelBeforeWave = true;
        SoundManager.Instance.PlaySound(InGameSounds.INCOMINGMENU);
        StartCoroutine(ActivatePanel(extremeModePanel, true));
    }
    public void ContinueGame()
    {
        // Clearing the flag and restarting the timer gives the player seven seconds before the
        // next wave starts on its own.
        isPanelBeforeWave = false;
        if (automaticStart != null)
        {
            StopCoroutine(automaticStart);
        }
        automaticStart = StartCoroutine(StartGameAutomatically());
        // Both panels are slid out because either one may be showing; a panel that was not shown
        // just moves to 0 and is deactivated.
        StartCoroutine(ActivatePanel(gameCompletedPanel, false));
        StartCoroutine(ActivatePanel(extremeModePanel, false));
    }
    public void MainMenu()
    {
        if (GameManager.Instance.isGamePaused)
        {
            // Leaving from pause goes through the resume path, so isGamePaused is cleared.
            PauseButtonPressed();
        }
        CustomAdsManager.Instance.ShowInterstitial();
        PlayerPrefs.DeleteKey("SaveData");
        // timeScale is global and survives scene loads, so it is reset to 1 in case the game was
        // paused or at double speed.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
        
    }

    /// <summary>
    /// Showing slides the panel over one second with an OutBack ease. The market panel is shown
    /// only while in-app purchasing is connected, and its elements are filled in before it appears.
    /// </summary>
    public IEnumerator ActivatePanel(RectTransform currentPanel, bool isActive)
    {
        if (isActive)
        {
            if (currentPanel == marketPanel)
            {
                if (StanCustomInAppManager.Instance.IsInAppConnected())
                {
                    currentPanel.gameObject.GetComponent<MarketElementSetter>().SetElements();
                    currentPanel.gameObject.SetActive(true);
                    Tween fadeInTween = currentPanel.DOAnchorPosY(-panelsHeight, 1).
                        SetEase(Ease.OutBack);
                }
                    
            }
            else
            {
                currentPanel.gameObject.SetActive(true);
                Tween fadeInTween = currentPanel.DOAnchorPosY(-panelsHeight, 1).
               SetEase(Ease.OutBack);
                // Only the pause panel waits for its slide-in before freezing time, so the
                // animation finishes on a running clock.
                if (currentPanel == pausePanel)
                {
                    yield return fadeInTween.WaitForCompletion();
                    Time.timeScale = 0;
                    GameManager.Instance.isGamePaused = true;
                }
                    
            }
                
        }
        else
        {
            Tween fadeoutTween = currentPanel.DOAnchorPosY(0, 1).
                SetEase(Ease.OutBack);
            yield return fadeoutTween.WaitForCompletion();
            currentPanel.gameObject.SetActive(false);
        }
    }

    void GetRandomTip()
    {
        // Integer Random.Range excludes the upper bound, giving an index from 0 to Count - 1; tips
        // must hold at least one entry.
        randomTip = Random.Range(0, GameConstants.Instance.tips.Count);
        tipImage.sprite = GameConstants.Instance.tips[randomTip].Image;
        tipInfo.text = GameConstants.Instance.tips[randomTip].tipInfo;
    }

    public void SoundButtonPressed()
    {
        SoundManager.Instance.ChangeSoundMuteCondition();
        // After the toggle, a mute condition of 0 means sound is on, so the off icon is hidden;
        // any other value shows it.
        if (SoundManager.Instance.CheckSoundMuteCondition() == 0)
        {
            soundOffImage.SetActive(false);
        }
        else
        {
            soundOffImage.SetActive(true);
        }
    }

    public void MusicButtonPressed()
    {
        SoundManager.Instance.ChangeMusicMuteCondition();
        if (SoundManager.Instance.CheckMusicMuteCondition() == 0)
        {
            musicOffImage.SetActive(false);
        }
        else
        {
            musicOffImage.SetActive(true);
        }
    }

    public void CheckAudioCondition()
    {
        // Called from Start so both icons match the current mute settings when the scene opens.
        if (SoundManager.Instance.CheckSoundMuteCondition() == 0)
        {
            soundOffImage.SetActive(false);
        }
        else
        {
            soundOffImage.SetActive(true);
        }
        if (SoundManager.Instance.CheckMusicMuteCondition() == 0)
        {
            musicOffImage.SetActive(false);
        }
        else
        {
            musicOffImage.SetActive(true);
        }
    }


    /// <summary>
    /// Fades the glow out and back in, one second per cycle, until the coroutine is stopped.
    /// </summary>
    IEnumerator GlowStartButton()
    {
        while (true)
        {
            startButtonGlow.DOFade(0, .5f);
            yield return new WaitForSeconds(.5f);
            startButtonGlow.DOFade(1, .5f);
            yield return new WaitForSeconds(.5f);
        }
    }
    /// <summary>
    /// Waits seven seconds of scaled time, so pausing holds the countdown. The flag is checked
    /// again after the wait because a level-complete or extreme-mode panel may have opened
    /// meanwhile. StartButtonPressed ignores the call if the wave was already started by hand.
    /// </summary>
    IEnumerator StartGameAutomatically()
    {
        if (!isPanelBeforeWave)
        {
            yield return new WaitForSeconds(7);
            if (!isPanelBeforeWave)
            {
                StartButtonPressed();
            }
            automaticStart = null;
        }
    }
}
