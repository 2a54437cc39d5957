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
        image.gameObject.SetActive(value: true);
        SetVideoDimensions();
        videoPlayer.Play();
    }

    private void Update()
    {
        if (videoPlayer.isPrepared && !isVideoBegin)
        {
            isVideoBegin = true;
        }
        if (isVideoBegin && !videoPlayer.isPlaying)
        {
            image.gameObject.SetActive(value: false);
            base.gameObject.SetActive(value: false);
        }
    }

    private void SetVideoDimensions()
    {
        videoRatio = (float)((int)videoPlayer.clip.width) / (float)((int)videoPlayer.clip.height);
        image.sizeDelta = new Vector2(Screen.width, (float)Screen.width / videoRatio);
    }
}
