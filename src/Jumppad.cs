/*
 * On Player trigger entry, launches the player with force and setJumpPadForce and plays the jump
 * sound; this is skipped while the player is flying. The gizmo draws the launch vector when one is
 * set.
 */
using UnityEngine;

public class Jumppad : MonoBehaviour
{
    public AudioClip jumpSound;
    public AudioSource jumpSource;
    public float force = 20f;
    public Vector3 setJumpPadForce;
    

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            if (PlayerController.main.isFlying)
                return;
            
            // The resets come before UseJumppad, so the launch starts from a cleared jump count
            // and fall speed.
            PlayerController.main.playerMoveComponent.ResetJumpCount();
            PlayerController.main.playerMoveComponent.ResetFallSpeed();
            PlayerController.main.playerMoveComponent.UseJumppad(force, setJumpPadForce);
            jumpSource.PlayOneShot(jumpSound);
        }
    }

    private void OnDrawGizmos()
    {
        if (setJumpPadForce == Vector3.zero)
            return;
        
        Gizmos.DrawLine(transform.position,transform.position+setJumpPadForce);
    }
}
