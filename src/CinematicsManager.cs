/*
 * Finds cinematics by name through a single static instance. It starts one by enabling its object,
 * then resetting and activating its TriggerCinematicCamera. PlayIntroCinematic takes the first
 * entry flagged playOnStart and plays it by name through PlayCinematic. StartOFF performs the same
 * steps inline for that entry.
 */
using UnityEngine;

public class CinematicsManager : MonoBehaviour
{
	public static CinematicsManager main;

    [System.Serializable]
    public class Cinematic
    {
        public string cineName;
        public GameObject cineObject;
        public bool playOnStart;
    }

    public Cinematic[] cinematics;

    void Awake()
    {
        main = this;
    }

    void StartOFF()
    {
        for (int i = 0; i < cinematics.Length; i++)
        {
            if (cinematics[i].playOnStart)
            {
                UiController.main.console.GetComponent<UiConsole>().Log("------ Playing cinematic ------");
                cinematics[i].cineObject.SetActive(true);
                cinematics[i].cineObject.GetComponent<TriggerCinematicCamera>().FullReset();
                cinematics[i].cineObject.GetComponent<TriggerCinematicCamera>().ActivateCinematic();
                return;
            }
        }
    }
    public void PlayIntroCinematic()
    {
        for (int i = 0; i < cinematics.Length; i++)
        {
            if (cinematics[i].playOnStart)
            {
                // Because playback goes through the name, an earlier entry with the same name
                // would be played instead of this one.
                PlayCinematic(cinematics[i].cineName);
                return;
            }
        }
    }

	public void PlayCinematic(string str)
    {
        for (int i = 0; i < cinematics.Length; i++)
        {
            // Only the first matching name plays, and an unknown name does nothing.
            if (cinematics[i].cineName == str)
            {
                UiController.main.console.GetComponent<UiConsole>().Log("------ Playing cinematic ------");
                cinematics[i].cineObject.SetActive(true);
                cinematics[i].cineObject.GetComponent<TriggerCinematicCamera>().FullReset();
                cinematics[i].cineObject.GetComponent<TriggerCinematicCamera>().ActivateCinematic();
                return;
            }
        }
    }
}
