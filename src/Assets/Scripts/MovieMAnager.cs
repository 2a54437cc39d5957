/*
 * Plays a video at start and shows an image sized to the screen width at the clip's aspect ratio.
 * It hides the image and its own object once playback stops.
 */
using UnityEngine;
using UnityEngine.Video;

public class MovieMAnager : MonoBehaviour
{
    public VideoPlayer videoPlayer;

    public RectTransform image;

    private bool isVideoBegin;

    private float videoRatio;

    private void Start()
    {
        image.gameObject.SetActive(true);
        SetVideoDimensions();
        videoPlayer.Play();
    }

    private void Update()
    {
        // The start is latched only after the player is prepared, so the not-playing check cannot
        // close the video before it begins.
        if (videoPlayer.isPrepared && !isVideoBegin)
        {
            isVideoBegin = true;
        }
        if (isVideoBegin && !videoPlayer.isPlaying)
        {
            image.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void SetVideoDimensions()
    {
        videoRatio = (float)videoPlayer.clip.width / videoPlayer.clip.height;
        // A 1920×1080 clip gives a ratio of about 1.778, so on a screen 1080 wide the height is
        // 1080 / 1.778 ≈ 607.5.
        image.sizeDelta = new Vector2(Screen.width, Screen.width / videoRatio);
    }
}
