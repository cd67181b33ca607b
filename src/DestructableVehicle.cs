/*
 * Makes a destroyed vehicle hop. SetDestroyed plays the destruction effects and starts the jump.
 * Update then lifts the vehicle from its start point by the animation curve times curveMultiplier.
 * After landTime it plays the landing effects with a doubled camera shake. Revert stops all
 * effects, clears the curve state and puts the vehicle back at its recorded start.
 */
using UnityEngine;

public class DestructableVehicle : Destructable
{
    Vector3 startPos;
    bool isPlayingCurve;
    float curveTime;

    public AnimationCurve jumpCurve;
    public float curveMultiplier = 6;

    public ParticleSystem[] fxOnDestruction;
    public ParticleSystem[] fxOnLand;

    public float landTime = 1.3f;

    void Update()
    {
        if (!isPlayingCurve)
            return;

        // Zero means the start is not yet recorded; the start is captured on the first animated
        // frame, and Revert checks the same zero.
        if (startPos == Vector3.zero)
            startPos = transform.position;

        curveTime += Time.deltaTime;

        transform.position = new Vector3(startPos.x, startPos.y + EvalJumpCurve(), startPos.z);

        if (curveTime > landTime)
        {
            isPlayingCurve = false;
            HasLanded();
        }
    }

    float EvalJumpCurve()
    {
        return jumpCurve.Evaluate(curveTime) * curveMultiplier;
    }

    public override void SetDestroyed()
    {
        foreach (ParticleSystem p in fxOnDestruction)
            p.Play(true);

        isPlayingCurve = true;
        base.SetDestroyed();
    }

    public override void Revert()
    {
        base.Revert();
        isPlayingCurve = false;
        curveTime = 0;

        foreach (ParticleSystem p in fxOnDestruction)
            p.Stop();

        foreach (ParticleSystem p in fxOnLand)
            p.Stop();

        if(startPos != Vector3.zero)
            transform.position = startPos;
    }

    public void HasLanded()
    {
        foreach (ParticleSystem p in fxOnLand)
            p.Play(true);

        PlayerController.main.CameraShake(shakeAmount * 2, shakeTime * 2);
    }
}
