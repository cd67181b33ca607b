using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a powerup, then either destroys the item or hides it for respawnTime seconds before
/// showing it again.
/// </summary>
public class PickupPowerup : Pickup
{
    public PlayerPowerup.PowerupType powerup;
    public string messageOnPickup;
    public bool canRespawn;
    public float respawnTime = 40f;

    public MeshRenderer mainRenderer;
    public GameObject fx;

    public override void TakePickup()
    {
        PlayerController.main.playerPowerupComponent.PickupPowerup(powerup);
        base.TakePickup();
        if (!string.IsNullOrEmpty(messageOnPickup))
            UiController.main.uiPrompt.AddToUpperStack(messageOnPickup);

        // Respawning needs doDestroyOnPickup off, since base.TakePickup would otherwise have
        // destroyed the object already.
        if (!canRespawn)
            Destroy(gameObject);
        else
            StartCoroutine(TimedRespawn());
    }

    IEnumerator TimedRespawn()
    {
        // Disabling the sphere collider prevents a second pickup while the item is hidden.
        GetComponent<SphereCollider>().enabled = false;
        mainRenderer.enabled = false;
        fx.SetActive(false);


        yield return new WaitForSeconds(respawnTime);

        GetComponent<SphereCollider>().enabled = true;
        mainRenderer.enabled = true;
        fx.SetActive(true);
    }
}
