/*
 * A main-menu singleton. It sets the menu mixer snapshot on start, swaps the level thumbnail
 * texture, fades the music out on request, and on every physics step drives the post exposure of
 * each listed volume from the gamma setting. LoadingScreenManager calls FadeMusicOut before it
 * loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;

public class MainMenuController : MonoBehaviour
{
    public static MainMenuController main;
   
    public bool allLevelsUnlocked;

    public Texture2D[] cassetteTextures;

    public MeshRenderer cassetteRenderer;

    public Texture defaultTexture;

    public MeshRenderer levelThumbnail;

    public AudioMixerSnapshot snapshot;

    public AudioSource musicSource;

    public PostProcessVolume[] allPostProcessVolumes;

    void Awake()
    {
        main = this;
    }

    private void Update()
    {
        // Left Shift plus Y deactivates this object, which also stops its updates and running
        // coroutines.
        if(Input.GetKey(KeyCode.LeftShift) == true && Input.GetKeyDown(KeyCode.Y) == true)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetLevelThumbnail(Sprite sprite)
    {

        if(sprite == null)
        {
            // A null sprite falls back to defaultTexture; reading .material gives the renderer its
            // own material instance.
            levelThumbnail.material.SetTexture("_MainTex", defaultTexture);
        }
        else
        {
            levelThumbnail.material.SetTexture("_MainTex", sprite.texture);
        }

    }

    void Start()
    {
        snapshot.TransitionTo(0.2f);
    }

    public void FadeMusicOut()
    {
        StartCoroutine(FadeMusicOutTimed());
    }

    public IEnumerator FadeMusicOutTimed()
    {

        // The fade always starts at full volume and drops by 1 per second, so it lasts about one
        // second.
        float currentVolume = 1;

        while(currentVolume > 0.00f)
        {
            musicSource.volume = currentVolume;
            currentVolume -= Time.deltaTime * 1.0f;
            yield return null;
        }

        musicSource.Stop();
    }

    void FixedUpdate()
    {

        foreach (PostProcessVolume volume in allPostProcessVolumes)
        {
            volume.profile.TryGetSettings(out ColorGrading colorGradingLayer);
            // Exposure is gamma plus one; for example, gamma 0 gives post exposure 1.
            colorGradingLayer.postExposure.value = GameSettings.main.GetGamma() + 1;
        }
    }
}
