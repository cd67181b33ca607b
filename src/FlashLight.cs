/*
 * Brief light flash: each time the object is enabled, it sets the Light's intensity, then
 * deactivates itself after 0.04 seconds.
 */
using UnityEngine;
using System.Collections;

public class FlashLight : MonoBehaviour
{
    public float intensity = 20000;

    void OnEnable()
    {
        StartCoroutine(FlashLightStart());
        GetComponent<Light>().intensity = intensity;
    }

    IEnumerator FlashLightStart()
    {
        yield return new WaitForSeconds(0.04f);

        gameObject.SetActive(false);
    }
}
