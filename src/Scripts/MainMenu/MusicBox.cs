/*
 * Keeps the sound and music buttons' visuals in step with SoundManager's mute states. A state of 0
 * spins the button's wheel and hides its off overlay. Any other value stops the wheel and shows
 * the overlay. For music it also turns a needle to 0° when on and -45° when off. Start syncs both
 * buttons and sets two decorative wheels spinning forever.
 */
using DG.Tweening;
using UnityEngine;

public class MusicBox : MonoBehaviour
{
    public GameObject soundButtonWheel;
    public GameObject musicButtonWheel;
    public GameObject soundButtonOff;
    public GameObject musicButtonOff;
    public GameObject musicNeedle;
    public GameObject wheel1;
    public GameObject wheel2;

    void Start()
    {
        CheckAudioCondition();
        // These tweens are not speed-based: wheel1 makes a turn every 5 seconds and wheel2 turns
        // the other way every 10.
        wheel1.transform.DORotate(new Vector3(0, 0, 359), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        wheel2.transform.DORotate(new Vector3(0, 0, -359), 10, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
    }

    void Update()
    {
        
    }

    public void SoundButtonPressed()
    {
        // The state is toggled first and then read back, so the visuals follow the new value.
        SoundManager.Instance.ChangeSoundMuteCondition();
        if (SoundManager.Instance.CheckSoundMuteCondition() == 0)
        {
            soundButtonWheel.transform.DORotate(new Vector3(0, 0, 359), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            soundButtonOff.SetActive(false);
        }
        else
        {
            // DOKill stops the wheel at its current angle without rotating it back.
            soundButtonWheel.transform.DOKill();
            soundButtonOff.SetActive(true);
        }
    }

    public void MusicButtonPressed()
    {
        SoundManager.Instance.ChangeMusicMuteCondition();
        if (SoundManager.Instance.CheckMusicMuteCondition() == 0)
        {
            musicButtonWheel.transform.DORotate(new Vector3(0, 0, 359), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            // The needle eases back to upright over half a second.
            musicNeedle.transform.DORotate(new Vector3(0, 0, 0), 0.5f);
            musicButtonOff.SetActive(false);
        }
        else
        {
            musicButtonWheel.transform.DOKill();
            musicNeedle.transform.DORotate(new Vector3(0, 0, -45), 0.5f);
            musicButtonOff.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the same visuals as the two button handlers but without toggling, so the buttons
    /// match the stored state when the scene opens.
    /// </summary>
    public void CheckAudioCondition()
    {
        if (SoundManager.Instance.CheckSoundMuteCondition() == 0)
        {
            soundButtonWheel.transform.DORotate(new Vector3(0, 0, 359), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            soundButtonOff.SetActive(false);
        }
        else
        {
            soundButtonWheel.transform.DOKill();
            soundButtonOff.SetActive(true);
        }
        if (SoundManager.Instance.CheckMusicMuteCondition() == 0)
        {
            musicButtonWheel.transform.DORotate(new Vector3(0, 0, 359), 5, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            musicNeedle.transform.DORotate(new Vector3(0, 0, 0), 0.5f);
            musicButtonOff.SetActive(false);
        }
        else
        {
            musicButtonWheel.transform.DOKill();
            musicNeedle.transform.DORotate(new Vector3(0, 0, -45), 0.5f);
            musicButtonOff.SetActive(true);
        }
    }
}
