/*
 * Adds addVelocity to the player's slide velocity when the player enters while crouching; entering
 * upright does nothing.
 */
using UnityEngine;

public class TriggerSlideAccellerate : MonoBehaviour
{
    public Vector3 addVelocity;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        if (c.GetComponent<PlayerController>().playerMoveComponent.isCrouching)
        {
            c.transform.GetComponent<PlayerController>().playerMoveComponent.slideVelocity += addVelocity;

            // A nonzero vertical part also sets fallAccell to its size, so an addVelocity.y of −4
            // or 4 both give fallAccell 4.
            if (addVelocity.y != 0)
            {
                c.transform.GetComponent<PlayerController>().playerMoveComponent.fallAccell = Mathf.Abs(addVelocity.y);
            }
        }
    }
}
