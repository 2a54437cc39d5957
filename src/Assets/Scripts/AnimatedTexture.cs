using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
    public TrailRenderer lR;
    private int index;

    public int uvAnimationTileX = 1;
    public int uvAnimationTileY = 8;
    public float framesPerSecond = 10.0f;

    private int uIndex;
    private int vIndex;
    Vector2 size;
    Vector2 offset;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // At 10 fps, 2.35 s gives frame 23, which wraps to 7 with 1x8 cells. The offset y is then
        // 1 - 0.125 - 7 * 0.125 = 0, the bottom cell.
        index = (int)(Time.time * framesPerSecond);
        // Repeat when exhausting all cells
        index = index % (uvAnimationTileX * uvAnimationTileY);

        // Size of every cell

        size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

        // split into horizontal and vertical index
        uIndex = index % uvAnimationTileX;
        vIndex = index / uvAnimationTileX;

        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
        offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

        lR.material.SetTextureOffset("_MainTex", offset);
        lR.material.SetTextureScale("_MainTex", size);
    }
}
