/*
 * Moves an ambient car along its local up axis at a random speed chosen in Start between
 * randomSpeedLow and randomSpeedHigh. When it passes an end point it jumps back to a reset
 * coordinate, so it loops.
 */
using System;
using UnityEngine;

public class EnvironmentCar : MonoBehaviour
{
    public float randomSpeedLow = 10f;
    public float randomSpeedHigh = 15f;
    public float endDistZ;
    public float resetPosZ;
    public float endDistX;
    public float resetPosX;
    public bool flipZ;
    private float setSpeed;

    private void Start()
    {
        setSpeed = UnityEngine.Random.Range(randomSpeedLow, randomSpeedHigh);
    }

    private void FixedUpdate()
    {
        transform.Translate(Vector3.up * setSpeed * Time.deltaTime);
        // An endDistZ of 0 turns the Z check off. Without flipZ the car resets once Z falls below
        // endDistZ, and with flipZ once it rises above it. Example: with endDistZ -100 and
        // resetPosZ 100, a car at Z -101 moves back to Z 100.
        if (endDistZ != 0f && ((transform.position.z < endDistZ && !flipZ) || (transform.position.z > endDistZ && flipZ)))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, resetPosZ);
        }
        // X resets only after the car passes endDistX going in the positive direction; an endDistX
        // of 0 turns the check off.
        if (endDistX != 0f && transform.position.x > endDistX)
        {
            transform.position = new Vector3(resetPosX, transform.position.y, transform.position.z);
        }
    }
}
