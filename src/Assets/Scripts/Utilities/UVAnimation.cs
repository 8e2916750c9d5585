using System;
using UnityEngine;

public class UVAnimation : MonoBehaviour
{
    // Tiles in the X axis (horizontally)
    public int uvAnimationTileX = 24;
    // Tiles in the Y axis (vertically)
    public int uvAnimationTileY = 1;
    //speed多少帧/s
    public float framesPerSecond = 15.0f;

    public bool randIndex = false;  // true random；false fixed value

    // Use this for initialization
    void Start()
    {

        // With 0 fps, one tile is picked once and shown statically. Random.Range excludes its int
        // maximum, so tiles 1 to 23 of 24 are possible and tile 0 never is.
        if (framesPerSecond == 0.0f)
        {
            int rd = UnityEngine.Random.Range(1, uvAnimationTileX * uvAnimationTileY);
            SetOffset(rd);
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (framesPerSecond <= 0.0f)
            return;

        int t = 1;
        // A fresh random multiplier every frame makes the frame jump around instead of advancing.
        if (randIndex == true)
            t = UnityEngine.Random.Range(1, uvAnimationTileX * uvAnimationTileY);
        // Calculate index
        int index = (int)(Time.time * t * framesPerSecond);
        // At 2.0s and 15 fps the index is 30, which wraps to tile 6 of 24.
        SetOffset(index);
    }

    void SetOffset(int index)
    {
        // Repeat when exhausting all frames
        index = index % (uvAnimationTileX * uvAnimationTileY);

        // Size of every tile
        Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        // Split into horizontal and vertical index
        int uIndex = index % uvAnimationTileX;
        // Rows count from the top. For 24x1, tile 6 gives an offset of (0.25, 0).
        int vIndex = index / uvAnimationTileX;

        // Build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
        Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }


}
