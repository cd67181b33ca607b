/*
 * Marker that faces the player camera each frame, or the automap camera when useAutomapCamera is
 * set. With doScale on, its scale grows with distance so its on-screen size holds steady. Each
 * enable plays the target sound through the UI audio source, when all three objects exist, and
 * restarts a pop-in that starts 30 times larger and settles in about a tenth of a second.
 */
using UnityEngine;

public class MagnumTarget : MonoBehaviour
{

    private float scaleFromTime;
    public bool useAutomapCamera;
    public bool doScale = true;
    public float scaleMultiply = 1f;

    public AudioClip soundTargetAquired;

    void OnDisable()
    {
        scaleFromTime = 0f;
    }

    private void OnEnable()
    {
        if (soundTargetAquired && UiController.main && UiController.main.audioSource)
            UiController.main.audioSource.PlayOneShot(soundTargetAquired);
        scaleFromTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (doScale)
        {
            // Rises by 10 per second, so it reaches 1 after 0.1 s.
            scaleFromTime = Mathf.Clamp(scaleFromTime + Time.deltaTime * 10f, 0f, 1f);

            float f = (transform.position - PlayerController.main.cameraTransform.position).magnitude * 0.1f;
            // For example, 20 units gives 2; this makes -60 at scaleFromTime 0 and -2 at 1. The
            // scale is negative in every case.
            f = -f * Mathf.Lerp(30f, 1f, scaleFromTime); //static, no matter how distant the enemy, size should be static
            f *= scaleMultiply;
            transform.localScale = new Vector3(f, f, f);
        }

        if (!useAutomapCamera)
        {
            transform.LookAt(PlayerController.main.cameraTransform);
        }
        else
        {
            transform.LookAt(PlayerController.main.automapCamera.transform);
        }
    }
}
