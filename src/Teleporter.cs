/*
 * On touch, moves the player to destination and plays the teleport sound; a non-zero
 * clearSpecialTagAi also clears AI with that tag.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Transform destination;
    public AudioClip teleportSound;
    public AudioSource teleportSource;
    public int clearSpecialTagAi;

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            // The movement control is disabled while the position is written and enabled again
            // right after.
            PlayerController.main.playerMoveComponent.control.enabled = false;
            PlayerController.main.transform.position = destination.position;
            PlayerController.main.playerMoveComponent.control.enabled = true;

            teleportSource.PlayOneShot(teleportSound);

            if (clearSpecialTagAi != 0)
            {
                AiMaster.main.ClearAiByTag(clearSpecialTagAi);
            }
        }
    }


    /// <summary>
    /// Editor aid: draws a line to the destination and a 2-unit sphere there.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, destination.position);
        Gizmos.DrawSphere(destination.position, 2f);
    }
}
