/*
 * Sells access. The prompt shows the price, and using it checks the player's currentZhen. With
 * enough, it plays the success sound, deducts the price and deactivates each listed object.
 * Otherwise it plays the fail sound and calls StopUsing.
 */
using UnityEngine;

public class InteractivePurchaseSwitch : Interactive
{
    public GameObject[] setInactiveOnPurchase;

    public int price = 1000;

    public AudioSource audioSource;

    public AudioClip success, fail;

    public override string GetInteractPrompt()
    {
        return "open for $" + price;
    }

    public override void UseInteractive()
    {
        base.UseInteractive();

        if(PlayerController.main.inventory.currentZhen >= price)
        {
            audioSource.PlayOneShot(success);

            PlayerController.main.inventory.currentZhen -= price;

            foreach(GameObject gameObj in setInactiveOnPurchase)
            {
                gameObj.SetActive(false);
            }
        }
        else
        {
            audioSource.PlayOneShot(fail);
            StopUsing();
        }

        
    }
}
