/*
 * Central audio hub: a scene singleton that holds every UI, tower, opponent, music and ambience
 * AudioSource, plus clip pools sampled at random. Sound and music mute choices live in PlayerPrefs
 * through two integer properties. Awake applies them to the sources' mute flags, and most sound
 * effects check them again before playing. Start caches the pool sizes and launches two endless
 * coroutines: one cycles in-game ambience clips, the other adds an ambience effect every ten
 * seconds. Switching music crossfades between the menu and in-game tracks over one second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;


public class SoundManager : MonoBehaviour
{


    public static SoundManager Instance;
	
    /// <summary>
    /// Stores the sound-effect mute state: 1 means muted, any other value means unmuted.
    /// PlayerPrefs returns 0 for a missing key, so a fresh install starts unmuted.
    /// </summary>
    int SoundMuteCondition
    {
        get
        {
            return PlayerPrefs.GetInt("SoundMuteCondition");
        }
        set
        {
            PlayerPrefs.SetInt("SoundMuteCondition", value);
        }
    }

    /// <summary>
    /// Same scheme as SoundMuteCondition, applied to music and the outer ambience source.
    /// </summary>
    int MusicMuteCondition
    {
        get
        {
            return PlayerPrefs.GetInt("MusicMuteCondition");
        }
        set
        {
            PlayerPrefs.SetInt("MusicMuteCondition", value);
        }
    }


	//UI SOUNDS
	public AudioSource buttonClick;
	public AudioSource wheelButtonClick;
	public AudioSource trainMarket;
	public AudioSource mainMenuMarket;
	public AudioSource mainMenuFactory;

	// IN GAME SOUNDS////
	public AudioSource archerShoot;
	public AudioSource cannonShoot;
	public AudioSource iceShoot;
	public AudioSource zeusShoot;
	public AudioSource boomerangShoot;
	public AudioSource lightningShoot;
	public AudioSource zepplineShoot;
    public AudioSource chaosShoot;
	public AudioSource trapExplode;
	public AudioSource hammerShoot;


    /// <summary>
    /// Each clip pool has a count cached in Start. PlaySound picks Random.Range(0, count), whose
    /// upper bound is exclusive, so a pool of four gives indices 0 to 3.
    /// </summary>
    public AudioClip[] iceClips;
    private int iceClipCount;
    public AudioClip[] lightningClips;
    private int lightningClipCount;
    public AudioClip[] boomerangClips;
    private int boomerangClipCount;
    public AudioClip[] whirlwindClips;
    private int whirlwindClipCount;

    public AudioClip[] explosionClips;
    private int explosionClipCount;

    public AudioClip[] bossDeathClips;
    private int bossDeathClipCount;
    public AudioClip[] bossVoiceClips;
    private int bossVoiceClipCount;
    public AudioClip[] builtTowerClips;
    private int builtTowerClipCount;
    public AudioClip[] ambienceClips;

    public AudioClip[] ingameambienceClips;
    private int ingameAmbianceClipCount;
    private int selectedIngameAmbiance;
    public AudioClip[] ingameambienceEffectClips;
    /// <summary>
    /// Public, unlike the other counts, but Start overwrites it with the pool length.
    /// </summary>
    public int ingameAmbianceEffectClipCount;

    public AudioSource towerBuild;
    public AudioSource towerDestroy;
    public AudioSource bonus;
    public AudioSource warning;
    public AudioSource incomingMenu;
    public AudioSource ingameAmbianceEffect;
    public AudioSource ingameAmbiance;

    public AudioSource getHit;
    public AudioSource bossDeath;
    public AudioSource bossVoice;


    public AudioSource menuBgMusic;
    public AudioSource ingameBgMusic;
    public AudioSource ambienceSound;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Applies the stored mute states to the sources on wake-up. Each call also writes the
            // same value back to PlayerPrefs.
            CheckSoundMuteCondition();
            CheckMusicMuteCondition();
            
        }
        else
        {
            Destroy(gameObject);
        }
    }

	void Start ()
    {
        // The counts are set here, after Awake. A PlaySound call before Start sees a count of
        // zero, and Random.Range(0, 0) returns 0, so it always picks the first clip.
        iceClipCount = iceClips.Length;
        lightningClipCount = lightningClips.Length;
        whirlwindClipCount = whirlwindClips.Length;
        boomerangClipCount = boomerangClips.Length;
        explosionClipCount = explosionClips.Length;
        bossDeathClipCount = bossDeathClips.Length;
        bossVoiceClipCount = bossVoiceClips.Length;
        builtTowerClipCount = builtTowerClips.Length;
        ingameAmbianceEffectClipCount = ingameambienceEffectClips.Length;
        ingameAmbianceClipCount = ingameambienceClips.Length;
        StartAmbiance();
	
	}

	public void PlaySound(UISOUNDTYPES soundType)
    {
        // Effects are gated by the stored flag rather than by source mute flags, because
        // MuteSounds only mutes the two in-game ambience sources.
        if(SoundMuteCondition!=1)
        {
            switch(soundType)
            {
                case UISOUNDTYPES.BUTTONCLICK:
                    buttonClick.Play();
                    break;
                case UISOUNDTYPES.WHEELBUTTONCLICK:
                    wheelButtonClick.Play();
                    break;
                case UISOUNDTYPES.MAINMENUMARKET:
                    // The three looping menu sounds fade back to full volume because StopSound
                    // only fades them to zero. Play then restarts the clip.
                    mainMenuMarket.DOFade(1f, 0.25f);
                    mainMenuMarket.Play();
                    break;
                case UISOUNDTYPES.MAINMENUTOWERS:
                    mainMenuFactory.DOFade(1f, 0.25f);
                    mainMenuFactory.Play();
                    break;
                case UISOUNDTYPES.TRAINMARKET:
                    trainMarket.DOFade(1f, 0.25f);
                    trainMarket.Play();
                    break;
            }
        }
    }

    public void PlaySound(TOWERSOUNDTYPES soundType)
    {
        if (SoundMuteCondition != 1)
        {
            switch (soundType)
            {
                case TOWERSOUNDTYPES.ARCHERSHOOT:
                    // Each tower sound is ignored while its source is still playing, so rapid
                    // shots from many towers collapse into one sound per source instead of
                    // stacking or restarting.
                    if(!archerShoot.isPlaying)
                    {
                        archerShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.BOOMERANGSHOOT:
                    if(!boomerangShoot.isPlaying)
                    {
                        boomerangShoot.clip = boomerangClips[UnityEngine.Random.Range(0, boomerangClipCount)];
                        boomerangShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.CANNONSHOOT:
                    if(!cannonShoot.isPlaying)
                    {
                        // Cannon shots and trap explosions both draw from the explosion pool but
                        // use separate sources, so both can sound at the same time.
                        cannonShoot.clip = explosionClips[UnityEngine.Random.Range(0, explosionClipCount)];
                        cannonShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.CHAOSSHOOT:
                    if (!chaosShoot.isPlaying)
                    {
                        chaosShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.HAMMERSHOOT:
                    if(!hammerShoot.isPlaying)
                    {
                        hammerShoot.clip = whirlwindClips[UnityEngine.Random.Range(0, whirlwindClipCount)];
                        hammerShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.ICESHOOT:
                    if(!iceShoot.isPlaying)
                    {
                        iceShoot.clip = iceClips[UnityEngine.Random.Range(0, iceClipCount)];
                        iceShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.LIGHTNINGSHOOT:
                    if(!lightningShoot.isPlaying)
                    {
                        lightningShoot.clip = lightningClips[UnityEngine.Random.Range(0, lightningClipCount)];
                        lightningShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.TRAPEXPLODE:
                    if(!trapExplode.isPlaying)
                    {
                        trapExplode.clip = explosionClips[UnityEngine.Random.Range(0, explosionClipCount)];
                        trapExplode.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.ZEPPLINESHOOT:
                    if(!zepplineShoot.isPlaying)
                    {
                        zepplineShoot.Play();
                    }
                    break;

                case TOWERSOUNDTYPES.ZEUSSHOOT:
                    if(!zeusShoot.isPlaying)
                    {
                        zeusShoot.Play();
                    }
                    break;
                    
            }
        }
    }


    public void PlaySound(InGameSounds soundType)
    {
        // These ambience cases run whatever the sound mute flag says. Muting reaches them through
        // the mute flags set in MuteSounds, and the coroutines keep cycling clips while they are
        // silent.
        switch (soundType)
        {

            case InGameSounds.AMBIANCE:
                // Volume drops to zero and fades up over 0.25 s so a new clip does not start
                // abruptly. Clip index 1 fades to 0.6; every other index fades to 0.2.
                ingameAmbiance.volume = 0;
                selectedIngameAmbiance = UnityEngine.Random.Range(0, ingameAmbianceClipCount);
                ingameAmbiance.clip = ingameambienceClips[selectedIngameAmbiance];
                if (selectedIngameAmbiance == 1)
                {
                    ingameAmbiance.DOFade(0.6f, 0.25f);
                }
                else
                {
                    ingameAmbiance.DOFade(0.2f, 0.25f);
                }
                ingameAmbiance.Play();
                break;

            case InGameSounds.AMBIANCEEFFECT:
                ingameAmbianceEffect.clip = ingameambienceEffectClips[UnityEngine.Random.Range(0, ingameAmbianceEffectClipCount)];
                ingameAmbianceEffect.Play();
                break;
        }
        if (SoundMuteCondition != 1)
        {
            switch (soundType)
            {

                case InGameSounds.TOWERBUILD:
                    if(!towerBuild.isPlaying)
                    {
                        towerBuild.clip = builtTowerClips[UnityEngine.Random.Range(0, builtTowerClipCount)];
                        towerBuild.Play();
                    }
                    break;

                case InGameSounds.TOWERDESTROY:
                    if(!towerDestroy.isPlaying)
                    {
                        towerDestroy.Play();
                    }
                    break;

                case InGameSounds.BONUS:
                    if(!bonus.isPlaying)
                    {
                        bonus.Play();
                    }
                    break;

                case InGameSounds.WARNING:
                    if(!warning.isPlaying)
                    {
                        warning.Play();
                    }
                    break;

                case InGameSounds.INCOMINGMENU:
                    if(!incomingMenu.isPlaying)
                    {
                        incomingMenu.Play();
                    } 
                    break;

            }
        }
    }

    public void PlaySound(OPPONENTSOUNDTYPES soundType)
    {
        if (SoundMuteCondition != 1)
        {
            switch (soundType)
            {
                case OPPONENTSOUNDTYPES.GETHIT:
                    if(!getHit.isPlaying)
                    {
                        getHit.Play();
                    }
                    break;

                // Boss sounds skip the isPlaying check, so a new call restarts the source with a
                // freshly picked clip.
                case OPPONENTSOUNDTYPES.BOSSDEATH:
                    bossDeath.clip = bossDeathClips[UnityEngine.Random.Range(0, bossDeathClipCount)];
                    bossDeath.Play();
                    break;

                case OPPONENTSOUNDTYPES.BOSSVOICE:
                    bossVoice.clip = bossVoiceClips[UnityEngine.Random.Range(0, bossVoiceClipCount)];
                    bossVoice.Play();
                    break;
            }
        }
    }

    public void PlaySound(BgSoundTypes soundType)
    {
        switch (soundType)
        {
            case BgSoundTypes.MENUBGMUSIC:

                // Crossfade: if the in-game track is playing, it fades out over one second while
                // the menu track starts and fades in. Otherwise the menu track starts at full
                // volume at once. The faded-out source keeps playing at volume zero.
                if (ingameBgMusic.isPlaying)
                {
                    ingameBgMusic.DOFade(0, 1);
                    menuBgMusic.Play();
                    menuBgMusic.DORestart();
                    menuBgMusic.DOFade(1, 1);
                }
                else
                {
                    menuBgMusic.volume = 1;
                    menuBgMusic.Play();
                }
                break;

            case BgSoundTypes.INGAMEBGMUSIC:

                // Mirror of the menu case. Because a faded-out source is still playing, later
                // switches also take the crossfade branch.
                if (menuBgMusic.isPlaying)
                {
                    menuBgMusic.DOFade(0, 1);
                    ingameBgMusic.Play();
                    ingameBgMusic.DORestart();
                    ingameBgMusic.DOFade(1, 1);
                }
                else
                {
                    ingameBgMusic.volume = 1;
                    ingameBgMusic.Play();
                }
                break;

            case BgSoundTypes.AMBIENCE:
                // Starts only when idle: volume 0, a random clip from the ambience pool, then a
                // one-second fade to 0.45.
                if(!ambienceSound.isPlaying)
                {
                    ambienceSound.volume = 0;
                    ambienceSound.clip = ambienceClips[UnityEngine.Random.Range(0, ambienceClips.Length)];
                    ambienceSound.Play();
                    ambienceSound.DOFade(0.45f, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Stops the two in-game ambience sources, but the coroutines keep running, so the next
    /// ambience cycle or ten-second tick plays them again.
    /// </summary>
    public void StopInGameAmbianceSound()
    {
        ingameAmbiance.Stop();
        ingameAmbianceEffect.Stop();
    }


    public void StopSound(BgSoundTypes soundType)
    {
        switch (soundType)
        {
            case BgSoundTypes.INGAMEBGMUSIC:
                ingameBgMusic.Stop();
                break;

            case BgSoundTypes.MENUBGMUSIC:
                menuBgMusic.Stop();
                break;

            case BgSoundTypes.AMBIENCE:
                ambienceSound.Stop();
                break;
        }
    }

    /// <summary>
    /// These sources keep playing at zero volume. Other UI sound types are ignored here.
    /// </summary>
    public void StopSound(UISOUNDTYPES soundType)
    {
        switch (soundType)
        {
            case UISOUNDTYPES.MAINMENUMARKET:
                mainMenuMarket.DOFade(0, 0.25f);
                break;
            case UISOUNDTYPES.MAINMENUTOWERS:
                mainMenuFactory.DOFade(0, 0.25f);
                break;
            case UISOUNDTYPES.TRAINMARKET:
                trainMarket.DOFade(0, 0.25f);
                break;
        }
    }

    /// <summary>
    /// Toggles the setting: a stored 1 unmutes, anything else mutes, and the helper saves the new
    /// value.
    /// </summary>
    public void ChangeMusicMuteCondition()
    {
        if (MusicMuteCondition == 1)
        {
            UnMuteMusic();
        }
        else
        {
            MuteMusic();
        }
    }

    /// <summary>
    /// Re-applies the stored music state and returns 1 for muted or 0 for unmuted. Any other stored
    /// value is turned into 0.
    /// </summary>
    public int CheckMusicMuteCondition()
    {
        if (MusicMuteCondition == 1)
        {
            MuteMusic();
            return 1;
        }
        else
        {
            UnMuteMusic();
            return 0;
        }
    }

    public void ChangeSoundMuteCondition()
    {
        if (SoundMuteCondition == 1)
        {
            UnMuteSounds();
        }
        else
        {
            MuteSounds();
        }
    }

    /// <summary>
    /// Same contract as CheckMusicMuteCondition, for the sound-effect flag.
    /// </summary>
    public int CheckSoundMuteCondition()
    {
        if (SoundMuteCondition == 1)
        {
            MuteSounds();
            return 1;
        }
        else
        {
            UnMuteSounds();
            return 0;
        }
    }

    /// <summary>
    /// Music muting covers both tracks and the outer ambience source.
    /// </summary>
    void MuteMusic()
    {
        MusicMuteCondition = 1;
        ingameBgMusic.mute = true;
        menuBgMusic.mute = true;
        ambienceSound.mute = true;
    }

    void UnMuteMusic()
    {
        MusicMuteCondition = 0;
        ingameBgMusic.mute = false;
        menuBgMusic.mute = false;
        ambienceSound.mute = false;
    }

    /// <summary>
    /// Only the in-game ambience sources are muted here. The effect sources are silenced by the
    /// SoundMuteCondition checks in PlaySound instead.
    /// </summary>
    void MuteSounds()
    {
        SoundMuteCondition = 1;
        ingameAmbiance.mute = true;
        ingameAmbianceEffect.mute = true;
    }

    void UnMuteSounds()
    {
        SoundMuteCondition = 0;
        ingameAmbiance.mute = false;
        ingameAmbianceEffect.mute = false;
    }

    void StartAmbiance()
    {
        StartCoroutine(OrganizeAmbiance());
        StartCoroutine(OrganizeAmbianceEffects());
    }

    /// <summary>
    /// Plays an ambience effect every ten seconds for the object's lifetime, starting ten seconds
    /// after Start.
    /// </summary>
    IEnumerator OrganizeAmbianceEffects()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            PlaySound(InGameSounds.AMBIANCEEFFECT);
        }
    }

    IEnumerator OrganizeAmbiance()
    {
        // Waits until the end of one frame before the first clip. After that, each loop waits for
        // the chosen clip's length, so the next random clip starts as the previous one ends, even
        // while the sources are stopped or muted.
        yield return new WaitForEndOfFrame();
        while (true)
        {
            PlaySound(InGameSounds.AMBIANCE);
            yield return new WaitForSeconds(ingameAmbiance.clip.length);
        }
    }

}
