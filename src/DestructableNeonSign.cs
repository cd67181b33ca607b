/*
 * One piece of a neon sign that steps a UV offset across a grid of cells on one material slot,
 * coordinated by a MasterNeonSign it joins in PostAwake. The master supplies the grid size, the UV
 * step per cell, a random cell and a shared visibleComponents counter. Each piece raises or lowers
 * that counter as it becomes visible or invisible, so animation runs only while some piece is on
 * screen. Destruction shakes the camera, notifies the master and starts a flicker that ends with
 * the neon nearly dark.
 */
using System.Collections;
using UnityEngine;

public class DestructableNeonSign : Destructable
{
    public int neonMaterialIndex;
    private Renderer rend;
    private int px;
    private int py;
    private float currentTime;
    private float animSpeed = 0.05f;
    public MasterNeonSign masterNeonSign;
    private bool isBroken;
    public bool animationActive;
    private int currentFrame;
    public Texture2D[] animFrames;

    /// <summary>
    /// Runs one frame at a bright random intensity, then a random low intensity and glitch each
    /// frame for 0.2 to 1 second. It finally settles at a near-dark intensity and a low glitch.
    /// </summary>
    private IEnumerator Flicker()
    {
        Renderer r = GetComponent<Renderer>();
        float flickerTime = Random.Range(0.2f, 1f);
        r.materials[neonMaterialIndex].SetFloat("_Intensity", Random.Range(5f, 15f));
        yield return null;
        while(flickerTime > 0f)
        {
            r.materials[neonMaterialIndex].SetFloat("_Intensity", Random.Range(0f, 2f));
            r.materials[neonMaterialIndex].SetFloat("_GlitchAmount", Random.Range(0.5f, 2f));
            flickerTime -= Time.deltaTime;
            yield return null;
        }
        r.materials[neonMaterialIndex].SetFloat("_Intensity", 0.005f);
        r.materials[neonMaterialIndex].SetFloat("_GlitchAmount", 0.1f);
        yield break;
    }

    public override void SetDestroyed()
    {
        PlayerController.main.CameraShake(2f, 0.2f);
        StartCoroutine(Flicker());
        if (masterNeonSign)
        {
            masterNeonSign.SignDestroyed(this);
        }
        base.SetDestroyed();
    }

    public override void PostAwake()
    {
        rend = GetComponent<Renderer>();
        if (masterNeonSign)
        {
            masterNeonSign.components.Add(this);
        }
    }

    public override void PlaySmashSound()
    {
        if(playOnSmash.Length == 0)
        {
            fxOnSmash.GetComponent<AudioSourceRandom>().PlaySource();
        }
        else
        {
            base.PlaySmashSound();
        }
    }

    /// <summary>
    /// Marks the piece broken, so the animation jumps to the master's random cell instead of
    /// stepping, and sets glitch and glass on the neon material.
    /// </summary>
    public void SetBroken()
    {
        isBroken = true;
        Renderer re = GetComponent<Renderer>();
        re.materials[neonMaterialIndex].SetFloat("_GlitchAmount", 0.1f);
        re.materials[neonMaterialIndex].SetFloat("_GlassAmount", 1f);
    }

    public void OnBecameVisible()
    {
        if(!masterNeonSign)
        {
            return;
        }
        masterNeonSign.visibleComponents++;
    }

    public void OnBecameInvisible()
    {
        if (!masterNeonSign)
        {
            return;
        }
        masterNeonSign.visibleComponents--;
    }

    /// <summary>
    /// Skips the step when no piece of the sign is visible or when animation is off.
    /// </summary>
    private void FixedUpdate()
    {
        if(!masterNeonSign || masterNeonSign.visibleComponents <= 0)
        {
            return;
        }
        if(!animationActive)
        {
            return;
        }
        // The cell advances on the first step after the timer reaches animSpeed. With 0.02-second
        // steps the timer reads 0, 0.02, 0.04 and 0.06, so the cell changes every fourth step.
        if(currentTime < animSpeed)
        {
            currentTime += Time.deltaTime;
            return;
        }
        currentTime = 0f;
        if(isBroken)
        {
            px = masterNeonSign.randomX;
            py = masterNeonSign.randomY;
        }
        else
        {
            // Steps across a row and wraps: with maxX 3, px runs 0 to 3, then returns to 0 while
            // py moves to the next row; py wraps to 0 after maxY.
            px++;
            if (px > masterNeonSign.maxX)
            {
                px = 0;
                py++;
                if (py > masterNeonSign.maxY)
                {
                    py = 0;
                }
            }
        }
        // The Y offset is negated, so each row step moves it by minus increaseUvY.
        rend.materials[neonMaterialIndex].SetFloat("_X", masterNeonSign.increaseUvX * px);
        rend.materials[neonMaterialIndex].SetFloat("_Y", -(masterNeonSign.increaseUvY * py));
    }
}
