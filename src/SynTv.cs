/*
 * A destructible screen that flickers random textures into material slot 1 from FixedUpdate. With
 * the SynIntro event it starts dark, showing frameOff with its light off, until Activate runs the
 * intro. The intro lights the screen red on standby frames for a random 0.2 to 1.3 s, then
 * switches to normal frames under a white light.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SynTv : Destructable
{
    private MeshRenderer rend;
    private Material[] mats;
    public bool isAnimated = true;
    private bool isOff;
    public SpecialEvent useSpecialEvent;

    private float tickdown;

    public Texture[] frames;
    public Texture frameOff;

    public enum SpecialEvent
    {
        None,
        SynIntro
    }

    //Special events
    private bool isInStandbyMode;
    public Texture[] standbyFrames;

    public Light attachedLight;

    public override void PostAwake()
    {
        rend = GetComponent<MeshRenderer>();
        // Reading .materials gives this renderer its own material instances, so texture swaps do
        // not affect other screens. Slot 1 must exist.
        mats = rend.materials;

        if (useSpecialEvent == SpecialEvent.SynIntro)
        {
            isOff = true;
            mats[1].SetTexture("_MainTex", frameOff);
            if (attachedLight)
            {
                attachedLight.enabled = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!isAnimated || isOff)
        {
            return;
        }

        // Inside FixedUpdate, deltaTime is the fixed step. Frames therefore change roughly every
        // 0.04 s, at most once per physics step.
        tickdown -= Time.deltaTime;
        if (tickdown < 0)
        {
            tickdown = 0.04f;

            if (!isInStandbyMode)
            {
                mats[1].SetTexture("_MainTex", frames[Random.Range(0, frames.Length)]);
            }
            else
            {
                mats[1].SetTexture("_MainTex", standbyFrames[Random.Range(0, standbyFrames.Length)]);
            } 
        }
    }

    //If you need to activate via code do it this way.
    public void Activate()
    {
        // With SpecialEvent.None, Activate does nothing.
        switch (useSpecialEvent)
        {
            case SpecialEvent.None:
                break;
            case SpecialEvent.SynIntro:
                StartCoroutine(SynIntroSequence());
                break;
        }
    }

    IEnumerator SynIntroSequence()
    {
        isOff = false;
        isInStandbyMode = true;

        if (attachedLight)
        {
            attachedLight.color = Color.red;
            attachedLight.enabled = true;
        }
        yield return new WaitForSeconds(Random.Range(0.2f, 1.3f));
        isInStandbyMode = false;
        if (attachedLight)
        {
            attachedLight.color = Color.white;
        }
    }

    //End special events
}
