/*
 * Each physics step hides the particle object while the player's head is underwater. Otherwise it
 * re-enables the object and plays it, children included, only while the player is in rain.
 */
using UnityEngine;

public class UpdateSnowParticles : MonoBehaviour
{
    public ParticleSystem ps;

    void FixedUpdate()
    {
        if(PlayerController.main.playerLookComponent.headUnderwater) {
            ps.gameObject.SetActive(false);
            return;
        }else{
            if(!ps.gameObject.activeSelf) {
                ps.gameObject.SetActive(true);
            }
        }

        if(PlayerController.main.IsInRain())
        {
            ps.Play(true);
        }
        else
        {
            ps.Stop();
        }
    }
}
