/*
 * Keeps rain around the player by moving one particle system per physics step to a random open-sky
 * point nearby, cycling through rainSystems in turn. While active it also plays thunder with a
 * brief light flash at random intervals. main holds the most recently awakened instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainController : MonoBehaviour
{
    public static RainController main;

    public ParticleSystem[] rainSystems;
    public AudioSource thunderSource;
    public AudioClip[] thunderClips;
    int currentSystem;

    float heightTest = 50f;

    public bool isActive = true;
    float thunderCooldown;
    public Light thunderLightSource;

    public Transform overrideLoc;

    private void Awake()
    {
        main = this;
    }

    public void DisableRain()
    {
        isActive = false;
    }

    public void ActivateRain()
    {
        isActive = true;
    }

    private void FixedUpdate()
    {
        if (!isActive)
        {
            return;
        }
        thunderCooldown -= Time.deltaTime;
        if (thunderCooldown <= 0)
        {
            // Next thunder comes in 7 to 14 seconds; the flash lasts 0.06 s.
            thunderCooldown = Random.Range(7f, 14f);
            if (thunderSource)
            {
                thunderSource.PlayOneShot(thunderClips[Random.Range(0, thunderClips.Length)]);
            }

            if (thunderLightSource != null)
                StartCoroutine(Thunder());
        }

        RaycastHit hit = new RaycastHit();
        // The player's position wins when a player exists; otherwise overrideLoc is used, or else
        // the world origin.
        Vector3 target = overrideLoc == null ? new Vector3(0f, 0f, 0f) : overrideLoc.transform.position;

        if (PlayerController.main)
            target = PlayerController.main.transform.position;

        // Integer Random.Range gives offsets from -6 to 5. The ray starts 50 units up and reaches
        // 80 down, and a hit only counts if nothing lies within 50 units above it.
        if (Physics.Raycast(target + new Vector3(Random.Range(-6, 6), heightTest, Random.Range(-6, 6)), Vector3.down, out hit, heightTest + 30f) && !Physics.Linecast(hit.point, hit.point + new Vector3(0f, heightTest, 0f)))
        {
            rainSystems[currentSystem].transform.position = hit.point + new Vector3(0f, 0.2f, 0f);
            rainSystems[currentSystem].Stop();
            rainSystems[currentSystem].Play(true);
            currentSystem++;
            if (currentSystem > rainSystems.Length - 1)
            {
                currentSystem = 0;
            }
        }
    }

    IEnumerator Thunder()
    {
        thunderLightSource.enabled = true;
        yield return new WaitForSeconds(0.06f);
        thunderLightSource.enabled = false;
    }
}
