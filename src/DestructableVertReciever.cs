/*
 * Reports its parentVert index and world position to its generator, then disables its box
 * collider, when destroyed or when hit by something tagged Enemy.
 */
using UnityEngine;

public class DestructableVertReciever : Destructable
{
    /// <summary>
    /// Hidden from the inspector, so code must set both fields before SetDestroyed runs.
    /// </summary>
    [HideInInspector]
    public DestructableVertGenerator vertGenerator;

    [HideInInspector]
    public int parentVert;

    public override void SetDestroyed()
    {
        vertGenerator.VertDestroyed(parentVert, base.transform.position);
        GetComponent<BoxCollider>().enabled = false;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Enemy")
        {
            SetDestroyed();
        }
    }
}
