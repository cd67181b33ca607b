/*
 * Cycles an arcade screen through slide textures and plays random arcade sounds until the cabinet
 * is destroyed. Each fixed step counts down two timers. The screen timer moves to the next slide
 * every 0.1 seconds and writes it to the first material's _MainTex. The sound timer plays a random
 * clip and then re-arms for 0.3 to 0.7 seconds. SetDestroyed stops both timers and shows
 * screenDestroyedTex.
 */
using UnityEngine;

public class ArcadeCabinet : Destructable
{

    public Texture2D[]    gameSlides;
    private AudioSource    audioSource;
    private MeshRenderer    rend;
    private int    gameSlide;
    public Texture2D    screenDestroyedTex;
    public AudioClip[]  randomArcadeSounds;
    private float    cooldown = 0.2f;
    private float    screenCooldown = 0.1f;

    public override void PostAwake()
    {

        rend = GetComponent("MeshRenderer") as MeshRenderer;
        audioSource = GetComponent("AudioSource") as AudioSource;
        // The starting slide is random, and the int overload of Random.Range excludes the maximum,
        // so 4 slides give an index from 0 to 3.
        gameSlide = Random.Range(0, gameSlides.Length);
    }


    void FixedUpdate()
    {
        if (destroyed)
            return;

        cooldown -= Time.deltaTime;

        screenCooldown -= Time.deltaTime;

        if (screenCooldown <= 0f)
        {
            screenCooldown = 0.1f;
            gameSlide++;
            // Wraps to the first slide after the last one; with 3 slides the order runs 0, 1, 2,
            // 0.
            if (gameSlide > gameSlides.Length - 1)
                gameSlide = 0;

            rend.materials[0].SetTexture("_MainTex", gameSlides[gameSlide]);
        }

        if (cooldown > 0f || destroyed)
            return;

        // Each clip re-arms the sound timer for a random 0.3 to 0.7 seconds.
        cooldown = Random.Range(0.3f, 0.7f);

        audioSource.PlayOneShot(randomArcadeSounds[Random.Range(0, randomArcadeSounds.Length)]);

    }

    public override void SetDestroyed()
    {
        base.SetDestroyed();
        meshRenderer.materials[0].SetTexture("_MainTex", screenDestroyedTex);
    }
}
