/*
 * Plays a sprite-sheet animation on one material slot by stepping a column and row counter every
 * animSpeed seconds and writing the resulting offsets to the material's _X and _Y floats.
 */
using UnityEngine;

public class AnimateScreen : MonoBehaviour
{
    public int maxX = 3;
    public int maxY = 3;
    public int materialIndex;
    public float increaseUvX = 0.333f;
    public float increaseUvY = 0.333f;
    float animSpeed = 0.05f;
    public int startX;
    public int startY;

    int px;
    int py;
    float currentTime;
    int currentFrame;

    void FixedUpdate()
    {
        if (currentTime < animSpeed)
        {
            currentTime += Time.deltaTime;
            return;
        }
        currentTime = 0;

        px += 1;

        // px runs up to maxX inclusive, then wraps to startX while py advances; with defaults px
        // goes 1, 2, 3, 0 and _X takes 0.333, 0.666, 0.999, 0, while _Y is written negated.
        if (px > maxX)
        {
            px = startX;
            py += 1;
            if (py > maxY)
            {
                py = startY;
            }
        }
        Renderer rend = GetComponent<Renderer>();
        rend.materials[materialIndex].SetFloat("_X", increaseUvX * px);
        rend.materials[materialIndex].SetFloat("_Y", -(increaseUvY * py));
    }
}
