/*
 * Runs the level select screen: map browsing, difficulty choice and the enter and exit animations.
 * ActivateMaps resets to the first map, picks easy difficulty, starts SetMapInfos and plays the
 * LevelScreen animation. CheckAnimEnd detects the end of that animation, then shows the props and
 * raises the rocks that carry the difficulty labels. Next and previous presses run SetMapInfos,
 * which fades the map out, moves currentMap, updates the buttons, income and sprite, then fades
 * back in. The chosen difficulty and map live in GameManager.Instance, and the income label is
 * recomputed from both whenever either changes.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public enum SpeedLevels
{
    None,
    Speed1,
    Speed2,
    Speed3
}

public enum SelectLevelButtonEvents
{
    HARD,
    MEDIUM,
    EASY,
    NONE,
    PREV,
    NEXT,
}

public enum GameDifficulty
{
    HARD,
    MEDIUM,
    EASY,
    None,
}
public class LevelSelectManager : MonoBehaviour
{
    public MainMenuManager mainMenuManager;
    public GameObject rightSideTablelas;
    public GameObject leftSideTablelas;
    public Animator[] rockAnims;
    public TextMeshPro difficultyInfoText;
    public TextMesh incomeText;
    public Animator animator;
    public GameObject props;
    public GameObject prevButton;
    public GameObject nextButton;
    public SpriteRenderer mapImage;
    public GameObject currentGemPanel;

    /// <summary>
    /// Read from the map list in Start; SetMapInfos uses it to hide the next button on the last
    /// map.
    /// </summary>
    public int totalMapCount;
    public int currentMap = 0;
    /// <summary>
    /// Non-null while a map change is fading; SetMapInfos ignores presses until it is cleared at
    /// the end of the fade-in.
    /// </summary>
    public Tween changeMapTween;

    public bool isSelectLevelButtonsActive = false;
    Color tempColor;
    void Start()
    {
        totalMapCount = GameConstants.Instance.tdMapElements.maps.Length;
        // Both signboards start turned 90 degrees on z, the folded pose that AnimateTabelas(false)
        // also returns to.
        rightSideTablelas.transform.eulerAngles = new Vector3(0, 180, 90);
        leftSideTablelas.transform.eulerAngles = new Vector3(0, 0, 90);

    }

    public void NextButtonPressed()
    {
        StartCoroutine(SetMapInfos(true, false));
    }

    public void PrevButtonPressed()
    {
        StartCoroutine(SetMapInfos(false, false));
    }

    /// <summary>
    /// Rocks rise in array order, playing states SelectLevelRock1, SelectLevelRock2 and so on
    /// (index plus one), and fall in reverse order, 0.1 seconds apart. Each rock's first child is
    /// its difficulty label, and its collider is enabled only while risen, so the label can be
    /// clicked only then.
    /// </summary>
    public IEnumerator RockAnims(bool rising)
    {
        if (rising)
        {
            for (int i = 0; i < rockAnims.Length; i++)
            {
                rockAnims[i].Play("SelectLevelRock" + (i + 1).ToString());
                rockAnims[i].transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = true;
                FadeText(rockAnims[i].transform.GetChild(0).gameObject, true);
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            for (int i = rockAnims.Length - 1; i >= 0; i--)
            {
                rockAnims[i].Play("Reverse");
                rockAnims[i].transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = false;
                FadeText(rockAnims[i].transform.GetChild(0).gameObject, false);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    


    public void DifficultyButtonPressed(SelectLevelButtonEvents currEvent, bool isFirst)
    {
        switch (currEvent)
        {
            case SelectLevelButtonEvents.EASY:
                GameManager.Instance.gameDifficulty = GameDifficulty.EASY;
                difficultyInfoText.text = LanguageLocalization.Instance.ConvertText(GameManager.Instance.gameDifficulty.ToString());

                break;
            case SelectLevelButtonEvents.MEDIUM:
                GameManager.Instance.gameDifficulty = GameDifficulty.MEDIUM;
                difficultyInfoText.text = LanguageLocalization.Instance.ConvertText(GameManager.Instance.gameDifficulty.ToString());

                break;
            case SelectLevelButtonEvents.HARD:
                GameManager.Instance.gameDifficulty = GameDifficulty.HARD;
                difficultyInfoText.text = LanguageLocalization.Instance.ConvertText(GameManager.Instance.gameDifficulty.ToString());

                break;
            default:
                break;
        }
        // The first call from ActivateMaps skips restyling the labels because the rocks have not
        // risen yet; RockAnims styles them as they appear.
        if (!isFirst)
        {
            ChangeTextColors(currEvent);
        }

        // Runs for every event, so NONE, PREV and NEXT leave the difficulty unchanged but still
        // refresh the income.
        incomeText.text = "+ " + CalculateIncome(GameManager.Instance.gameDifficulty).ToString();
    }

    /// <summary>
    /// Scales the current map's base income by difficulty and truncates to int: with income 15,
    /// EASY gives 15, MEDIUM gives 15 * 1.5 = 22.5, truncated to 22, and HARD gives 30. Any other
    /// value falls back to the base income.
    /// </summary>
    public int CalculateIncome(GameDifficulty currDiff)
    {
        switch (currDiff)
        {
            case GameDifficulty.EASY:
                return GameConstants.Instance.tdMapElements.maps[currentMap].income;
            case GameDifficulty.MEDIUM:
                return (int)(GameConstants.Instance.tdMapElements.maps[currentMap].income * 1.5f);
            case GameDifficulty.HARD:
                return (int)(GameConstants.Instance.tdMapElements.maps[currentMap].income * 2);
            default:
                return GameConstants.Instance.tdMapElements.maps[currentMap].income;
        }
    }

    void FadeText(GameObject textObject, bool isFadeIn)
    {
        if (isFadeIn)
        {
            // The label's object name, upper-cased, must equal a GameDifficulty name, so an object
            // named "Easy" counts as selected when the difficulty is EASY.
            if (textObject.name.ToUpper().Equals(GameManager.Instance.gameDifficulty.ToString()))
            {
                // The selected label is shown larger (0.13) and fully opaque; the others get scale
                // 0.1 and partial alpha.
                textObject.transform.DOScale(0.13f, 0.5f);
                textObject.GetComponent<TextMesh>().color = new Color(255, 255, 255, 1);
            }
            else
            {
                textObject.transform.DOScale(0.1f, 0.5f);
                textObject.GetComponent<TextMesh>().color = new Color(255, 255, 255, 0.35f);
            }
        }
        else
        {
            textObject.transform.DOScale(0, 0.5f);
            textObject.GetComponent<TextMesh>().color = new Color(255, 255, 255, 0);
        }
    }


    /// <summary>
    /// Restyles every rock label against the difficulty already stored in GameManager; the event
    /// argument is not read.
    /// </summary>
    public void ChangeTextColors(SelectLevelButtonEvents eventType)
    {
        for (int a = 0; a < rockAnims.Length; a++)
        {
            FadeText(rockAnims[a].transform.GetChild(0).gameObject, true);
        }
    }


    public IEnumerator SetMapInfos(bool isNext, bool isFirst)
    {
        // Guards against overlapping changes: the tween is stored before the first yield, so a
        // second press during the half-second transition does nothing.
        if (changeMapTween == null)
        {
            changeMapTween = mapImage.DOFade(0, 0.25f);
            currentGemPanel.transform.DORotate(new Vector3(0, 0, -90), 0.25f);
            yield return changeMapTween.WaitForCompletion();

            // The first call only sets the buttons for map 0: previous is hidden, and next is
            // shown only when more than one map exists.
            if (isFirst)
            {
                GameManager.Instance.selectedMap = 0;
                prevButton.SetActive(false);
                nextButton.SetActive(currentMap + 1 < totalMapCount);
                GameManager.Instance.selectedMap = currentMap;
            }
            else if (isNext)
            {
                currentMap++;
                prevButton.SetActive(true);
                // With 3 maps, moving to map 1 keeps next shown (2 < 3), and moving to map 2 hides
                // it (3 >= 3).
                if (currentMap + 1 >= totalMapCount)
                {
                    nextButton.SetActive(false);
                }
                GameManager.Instance.selectedMap = currentMap;
            }
            else
            {
                // There is no bound check here; hiding the previous button at map 0 is what keeps
                // currentMap from going negative.
                currentMap--;
                nextButton.SetActive(true);
                if (currentMap == 0)
                {
                    prevButton.SetActive(false);
                }
                GameManager.Instance.selectedMap = currentMap;
            }

            incomeText.text = "+ " + CalculateIncome(GameManager.Instance.gameDifficulty).ToString();

            currentGemPanel.transform.DORotate(Vector3.zero, 0.25f);
            mapImage.sprite = GameConstants.Instance.tdMapElements.maps[currentMap].mapSprite;

            changeMapTween = mapImage.DOFade(1, 0.25f);
            yield return changeMapTween.WaitForCompletion();
            changeMapTween = null;
        }
    }

    public void ActivateMaps()
    {
        isSelectLevelButtonsActive = true;
        currentMap = 0;

        // Without a GameManager, the difficulty and map setup are skipped and only the animation
        // plays.
        if (GameManager.Instance != null)
        {
            DifficultyButtonPressed(SelectLevelButtonEvents.EASY, true);
            StartCoroutine(SetMapInfos(true, true));
        }
        props.SetActive(false);
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        PlayAnim();
    }

    public void PlayAnim()
    {
        animator.Play("LevelScreen");
        StartCoroutine(CheckAnimEnd());
    }

    public IEnumerator ReverseAnim()
    {
        currentGemPanel.transform.DORotate(new Vector3(0, 0, -90), 0.25f);

        // Waits out the gem panel rotation before the screen animation reverses.
        yield return new WaitForSeconds(0.25f);
        animator.Play("LevelScreenReverse");
        StartCoroutine(RockAnims(false));
        props.SetActive(false);
    }

    IEnumerator CheckAnimEnd()
    {
        // Waiting a frame lets the Animator enter LevelScreen first; polling at once could still
        // see the previous state and end immediately.
        yield return new WaitForEndOfFrame();
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("LevelScreen"))
        {
            yield return null;
        }

        props.SetActive(true);
        currentGemPanel.transform.DORotate(Vector3.zero, 0.25f);

        StartCoroutine(RockAnims(true));
    }

    IEnumerator CheckReverseAnimEnd()
    {
        yield return new WaitForEndOfFrame();
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("LevelScreenReverse"))
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

    }

    public IEnumerator AnimateTabelas(bool isActive)
    {
        // DOComplete jumps any running signboard tweens to their end, so the new rotation starts
        // from a settled pose.
        rightSideTablelas.transform.DOComplete();
        leftSideTablelas.transform.DOComplete();
        if (isActive)
        {
            rightSideTablelas.transform.DORotate(new Vector3(0, 180, 0), 0.25f).SetEase(Ease.Linear);
            leftSideTablelas.transform.DORotate(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.25f);
            rightSideTablelas.transform.DOPunchRotation(new Vector3(0, 0, 5), 1f, 3, 1).SetEase(Ease.Linear);
            leftSideTablelas.transform.DOPunchRotation(new Vector3(0, 0, 5), 1f, 3, 1).SetEase(Ease.Linear);
        }
        else
        {
            rightSideTablelas.transform.DORotate(new Vector3(0, 180, 90), 0.25f);
            leftSideTablelas.transform.DORotate(new Vector3(0, 0, 90), 0.25f);
            yield return new WaitForSeconds(0.25f);
        }
    }


}
