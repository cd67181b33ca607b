/*
 * Plays the ending as parallel coroutines started together in Start, so every delay counts from
 * Start: glass crack at 10 s, explosions from 14 s, tower collapse from 15.2 s, tower hidden at 19
 * s, hyperdrive at 23.7 s and the end card at 26.3 s. The end card sequence then fades to black,
 * frees the cursor, destroys the music object and loads scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cinematic_E1M1_Outro : MonoBehaviour
{
    public GameObject fxGlassCrack;
    public GameObject endingCard;
    public GameObject fadeOutCanvas;
    public Image fadeOutImage;
    public GameObject fxHyperdrive;
    
    public Transform towerActor;

    public Vector3 towerFinalPosition;
    public Vector3 towerFinalRotation;
    
    /// <summary>
    /// Captured when Collapse begins, not in Start, so the tower moves from wherever it is at 15.2
    /// s.
    /// </summary>
    Vector3 towerStartPosition;
    Vector3 towerStartRotation;

    public GameObject[] explosionActors;

    private void Start()
    {
        StartCoroutine(SequenceTowerCollapse()); // 15.2s
        StartCoroutine(SequenceHideTower());
        StartCoroutine(SequenceExplode());
        StartCoroutine(SequenceHyperdrive());
        StartCoroutine(SequenceGlassCrack());
        StartCoroutine(SequenceEndCardReveal());
    }

    IEnumerator SequenceGlassCrack()
    {
        yield return new WaitForSeconds(10f);
        fxGlassCrack.SetActive(true);
    }

    IEnumerator SequenceEndCardReveal()
    {
        // Rain is disabled when the card appears; the fade starts 12 s later, at 38.3 s.
        yield return new WaitForSeconds(26.3f);
        RainController.main.DisableRain();
        endingCard.SetActive(true);
        yield return new WaitForSeconds(12f);
        fadeOutCanvas.SetActive(true);
        
        float t = 0f;
        // Alpha follows elapsed time, going from clear to nearly opaque in about one second.
        while (t < 1f)
        {
            fadeOutImage.color = new Color(0f, 0f, 0f, t);
            t += Time.deltaTime;
            yield return null;
        }
        
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        // Scene index 0 loads about 2 s after the fade ends, roughly 41.3 s after Start.
        yield return new WaitForSeconds(2f);
        Destroy(MusicController.main.gameObject);
        SceneManager.LoadScene(0);
    }
    
    
    IEnumerator SequenceHyperdrive()
    {
        yield return new WaitForSeconds(23.7f);
        fxHyperdrive.SetActive(true);
    }

    IEnumerator SequenceExplode()
    {
        yield return new WaitForSeconds(14f);
        // Actors switch on in array order, with a random 0.2 to 0.8 s gap before each one. The
        // first appears between 14.2 and 14.8 s, and n actors are all on by 14 + 0.8n s at the
        // latest.
        foreach (GameObject go in explosionActors)
        {
            yield return new WaitForSeconds(Random.Range(0.2f, 0.8f));
            go.SetActive(true);
        }
    }
    
    IEnumerator SequenceHideTower()
    {
        yield return new WaitForSeconds(19f);
        towerActor.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Waits in its own coroutine and then starts Collapse, which runs its frame loop separately.
    /// </summary>
    IEnumerator SequenceTowerCollapse()
    {
        yield return new WaitForSeconds(15.2f);
        StartCoroutine(Collapse());
    }

    IEnumerator Collapse()
    {
        towerStartPosition = towerActor.localPosition;
        towerStartRotation = towerActor.localEulerAngles;
        float t = 0f;
        while (t < 1f)
        {
            // Progress grows by 0.06 per second, so a full collapse would take about 16.7 s;
            // SequenceHideTower hides the tower 3.8 s in, when t is about 0.23.
            t += Time.deltaTime * 0.06f;
            towerActor.localPosition = Vector3.Lerp(towerStartPosition, towerFinalPosition, t);
            // Each Euler axis uses plain Lerp, not LerpAngle, on start values read back from
            // localEulerAngles in the 0 to 360 range. A towerFinalRotation outside that range
            // therefore turns the tower the long way round.
            towerActor.localEulerAngles = new Vector3(
                Mathf.Lerp(towerStartRotation.x, towerFinalRotation.x, t),
                Mathf.Lerp(towerStartRotation.y, towerFinalRotation.y, t),
                Mathf.Lerp(towerStartRotation.z, towerFinalRotation.z, t));
            yield return null;
        }
    }
}
