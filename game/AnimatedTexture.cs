/*
 * Each frame, picks one tile of a grid-laid texture from the elapsed time and sets the material's
 * main texture offset and scale to show only that tile, optionally turning the object toward the
 * main camera first.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedTexture : MonoBehaviour
{
    public bool alwaysFaceCamera = false;
    /// <summary>
    /// Tile counts must be nonzero, since the integer modulo and division in Update use them.
    /// </summary>
    public int uvAnimationTileX = 4;
    public int uvAnimationTileY = 3;
    public float framesPerSecond = 24.0f;

    // privates
    Vector3 origEulerAngles;
    int myIndex = 0;
    int uIndex = 0;
    int vIndex = 0;
    Vector2 offset;
    Vector2 mySize;
    public virtual void Update()
    {
        if (alwaysFaceCamera)
        {
            origEulerAngles = transform.eulerAngles;
            transform.LookAt(Camera.main.transform);
            // Keeps the original pitch and roll, so only the yaw follows the camera.
            transform.eulerAngles = new Vector3(origEulerAngles.x, transform.eulerAngles.y, origEulerAngles.z);
        }
        // Calculate index
        myIndex = (int)(Time.time * framesPerSecond);
        // repeat when exhausting all frames
        myIndex = myIndex % (uvAnimationTileX * uvAnimationTileY);
        // Size of every tile
        mySize = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        // split into horizontal and vertical index
        uIndex = myIndex % uvAnimationTileX;
        // With a 4x3 grid and index 6, u is 2 and v is 1, giving an offset of (0.5, 0.333).
        vIndex = myIndex / uvAnimationTileX;
        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
        offset = new Vector2((uIndex * mySize.x), 1.0f - mySize.y - (vIndex * mySize.y));
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", mySize);
    }
}
