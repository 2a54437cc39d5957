/*
 * Scales a background sprite to fill the camera view by width or by height, then places it a whole
 * number of screen widths to the side. It passes the scale to GameManager and the object pooler,
 * and passes its paths to the opponent generator.
 */
using UnityEngine;

public class ResizeBgToFitScreen : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public bool isFitWidth = true;

    public GameObject[] paths;

    public int horizontalIndex;

    private float screenHeight;

    private float screenWidth;

    private float bgWidth;

    private float bgHeight;

    private float bgScaleFactor;

    private void Start()
    {
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        screenHeight = Camera.main.orthographicSize * 2f;
        screenWidth = screenHeight * Camera.main.aspect;
        // Dividing by the current scale gives the sprite's unscaled size, so the factor is correct
        // even if the object was already scaled.
        bgHeight = spriteRenderer.bounds.size.y / gameObject.transform.localScale.y;
        bgWidth = spriteRenderer.bounds.size.x / transform.localScale.x;
        FitScreen();
    }

    private void FitScreen()
    {
        if (isFitWidth)
        {
            bgScaleFactor = screenWidth / bgWidth;
        }
        else
        {
            bgScaleFactor = screenHeight / bgHeight;
        }
        // A 0.5% oversize avoids thin gaps at the edges. For example, orthographicSize 5 and
        // aspect 16/9 give a width of 17.78. A background 10 wide then gets 1.778 × 1.005 ≈ 1.787.
        bgScaleFactor *= 1.005f;
        GameManager.Instance.bgScaleFactor = bgScaleFactor;
        transform.localScale = new Vector3(bgScaleFactor, bgScaleFactor, bgScaleFactor);
        // An index of 1 places the background one full screen width to the right.
        transform.localPosition = new Vector3(horizontalIndex * screenWidth, 0f, transform.localPosition.z);
        if (GameManager.Instance.opponentGenerator != null)
        {
            GameManager.Instance.opponentGenerator.InitPaths(paths);
        }
        ObjectPooler.Instance.gameObject.transform.localScale = new Vector3(bgScaleFactor, bgScaleFactor, 1f);
    }
}
