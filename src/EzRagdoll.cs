/*
 * Exposes inspector slots for the transforms of a humanoid's arms, legs, head, upper spine and
 * hips, plus a list of transforms tied to the hips.
 */
using UnityEngine;

public class EzRagdoll : MonoBehaviour
{
    public Transform leftUpperArm;
    public Transform leftLowerArm;
    public Transform rightUpperArm;
    public Transform rightLowerArm;
    public Transform head;
    public Transform spineUpper;
    public Transform leftUpperLeg;
    public Transform leftLowerLeg;
    public Transform rightUpperLeg;
    public Transform rightLowerLeg;
    public Transform hips;
    public Transform[] attachToHips;


    public void Ragdoll()
    {
    }
}
