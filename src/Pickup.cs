/*
 * Base behaviour for collectible items. Touching the player calls TakePickup, which marks the
 * spawner, shows any special pickup banner, plays the sound, activates linked trigger actions and
 * optionally destroys the object. Subclasses override TakePickup, CanPickup, SpecialPickup and
 * PostStart, which runs at the end of Start. With vacuumPickup set, FixedUpdate pulls the item
 * toward the player's camera once the player is close.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    [HideInInspector]
    public ItemSpawner parentItemSpawner;
    public string automapName = "Butts";

    public AudioClip pickupSound;
    public enum Type
    {
        Regular,
        KeyRed,
        KeyGreen,
        KeyBlue
    };
    public Type pickupType;

    public bool vacuumPickup;

    public TriggerAction[] triggerOnPickup;
    public bool doDestroyOnPickup;

    public Sprite specialPickupSprite;
    public string specialPickupText;
    public AudioClip specialPickupSound;

    public Mesh automapMesh;

    public enum AutomapColours
    {
        Green,
        Blue,
        White
    };
    public AutomapColours automapColour;

    public int spawnId;

    private void OnTriggerEnter(Collider c)
    {
        // The base class takes the item without consulting CanPickup; subclasses that need a limit
        // check it in their own TakePickup.
        if (c.tag == "Player")
        {
            TakePickup();
        }
    }

    public virtual bool CanPickup()
    {
        return true;
    }

    public virtual void SpecialPickup()
    {
        // The banner needs all three of sound, text and sprite.
        if (specialPickupSound == null || specialPickupText == null || specialPickupSprite == null)
            return;

        // For keys, the level's override name replaces specialPickupText on this instance, so the
        // change persists for later calls.
        if (pickupType == Type.KeyRed && LevelInstance.main.overrideKeyNames)
        {
            specialPickupText = LevelInstance.main.overrideKeyNameRed;
        }
        else if (pickupType == Type.KeyGreen && LevelInstance.main.overrideKeyNames)
        {
            specialPickupText = LevelInstance.main.overrideKeyNameGreen;
        }
        else if (pickupType == Type.KeyBlue && LevelInstance.main.overrideKeyNames)
        {
            specialPickupText = LevelInstance.main.overrideKeyNameBlue;
        }

        UiController.main.ShowSpecialPickup(specialPickupText, specialPickupSprite, specialPickupSound);
    }

    public virtual void TakePickup()
    {
        if (parentItemSpawner != null)
            parentItemSpawner.SetState(1);

        SpecialPickup();
        PickupSound();

        if (triggerOnPickup.Length > 0)
        {
            foreach (TriggerAction t in triggerOnPickup)
            {
                t.Activate();
            }
        }

        if (doDestroyOnPickup)
            Destroy(gameObject);
    }

    public void PickupSound()
    {
        if (pickupSound != null)
        {
            UiController.main.GetComponent<AudioSource>().PlayOneShot(pickupSound);
        }
    }

    private Vector3 startVac;

    private bool isVaccing;
    private float vacLerpAmount;
    private float vacTime;

    public void Start()
    {
        GenerateAutomapAvatar();
        PostStart();
    }

    public virtual void PostStart()
    {
    }

    void GenerateAutomapAvatar()
    {
    }

    private void FixedUpdate()
    {
        // vacTime only advances while the item can be picked up, so it must be eligible for 0.5 s
        // before vacuuming starts.
        if (!vacuumPickup || !CanPickup())
            return;


        vacTime += Time.deltaTime;
        if (vacTime < 0.5f)
            return;

        // The pull begins when the player is within 6 units, and once started it continues
        // regardless of distance.
        if (isVaccing || (PlayerController.main.transform.position - transform.position).magnitude < 6f)
        {
            if (!isVaccing)
            {
                isVaccing = true;
                // Making the body kinematic and disabling the box collider means physics no longer
                // moves or blocks the item during the pull.
                if (GetComponent<Rigidbody>())
                    GetComponent<Rigidbody>().isKinematic = true;
                if (GetComponent<BoxCollider>())
                    GetComponent<BoxCollider>().enabled = false;

                startVac = transform.position;
            }


            // At 7 per second the lerp reaches 1 after about 0.14 s; Vector3.Lerp clamps, so
            // afterwards the item follows a point 0.5 below the camera.
            vacLerpAmount += 7f * Time.deltaTime;
            transform.position = Vector3.Lerp(startVac, PlayerController.main.cameraTransform.position - new Vector3(0f, 0.5f, 0f), vacLerpAmount);
        }
    }

    /// <summary>
    /// Restores the pre-vacuum state, including physics and collider.
    /// </summary>
    public void ResetVac()
    {
        vacTime = 0f;
        vacLerpAmount = 0f;
        isVaccing = false;
        startVac = Vector3.zero;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().isKinematic = false;
        if (GetComponent<BoxCollider>())
            GetComponent<BoxCollider>().enabled = true;
    }
}
