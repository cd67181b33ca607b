/*
 * Explodes any crate the crusher touches and ends the section when it touches a grounded player.
 * Ending stops the music section and locks player movement and look. It then drops the cinematic
 * actor onto the ground below the player and deactivates the crusher so it cannot trigger again.
 */
using UnityEngine;

public class CrusherE1M9 : MonoBehaviour
{
    public GameObject cinematicActor;
    private void OnCollisionStay(Collision collision)
    {
        if (collision.transform.tag == "Player" && PlayerController.main.playerMoveComponent.control.isGrounded)
        {
            EndIt();
        }
        if (collision.transform.GetComponent<CrateExplodeE1M9>())
        {
            collision.transform.GetComponent<CrateExplodeE1M9>().Explode();
        }
    }

    private void EndIt()
    {
        MusicController.main.EndSection();
        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();
        var finalPosition = PlayerController.main.transform.position;
        var raycastHit = new RaycastHit();
        // Casts down up to 1000 units; with no hit, the actor stays at the player's own position.
        if (Physics.Raycast(PlayerController.main.transform.position, Vector3.down, out raycastHit, 1000f))
        {
            finalPosition = raycastHit.point;
        }
        cinematicActor.transform.position = finalPosition;
        cinematicActor.SetActive(true);
        gameObject.SetActive(false);
    }
}
