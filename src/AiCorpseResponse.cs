/*
 * Passes three kinds of hit on to the linked controller's vitals. cont is hidden from the
 * inspector, so it must be set from code before any hit arrives.
 */
using UnityEngine;

public class AiCorpseResponse : MonoBehaviour
{
    [HideInInspector]
    public AiController cont;

    public void HitResponse(int amount, Transform sender, Vector3 hitPoint)
    {
        cont.vitals.TakeDamage(amount, sender, hitPoint);
    }

    public void HitResponseChainsaw(int amount, Transform sender, Vector3 hitPoint)
    {
        cont.vitals.TakeDamageChainsaw(amount, sender, hitPoint);
    }


    public void HitResponseExplosive(int amount, Transform sender, Vector3 hitPoint)
    {
        cont.vitals.TakeExplosiveDamage(amount, sender, hitPoint, false);
    }
}
