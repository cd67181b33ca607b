/*
 * Drives one shop item button: fills its texts and icon from the attached ShopItem, handles hover
 * and click, and fades a purchase flash. A click attempts the purchase and reports the result to
 * the shop singleton, which rebuilds all buttons on success. CheckStub runs for every button after
 * each click and swaps a button that can no longer be bought for a stub in the same spot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopMenuButtonAnimation : MonoBehaviour
{
    bool isHover;
    Image mainImage;


    public ShopItem attachedItem;
    public Sprite baseSprite;
    public Sprite highlightSprite;
    public Sprite baseSprite_Special;
    public Sprite highlightSprite_Special;
    public Sprite longHighlightOverlay;

    public AudioClip soundHighlight;
    public AudioClip soundHighlightNoZhen;
    public AudioClip soundPurchase;
    public AudioClip soundPurchaseNoZhen;
    public Transform prefabMaxStub;

    public Image highlightSpriteImage;
    public Image imageIcon;
    public Text textTitle;
    public Text textDescription;
    public Text textAmount;
    public Text textZhen;
    public Image gleamFx;
    public Image purchaseFx;


    float textTitle_x;
    float textDescription_x;
    /// <summary>
    /// Starts at 1 so the flash stays idle until a click resets it to 0.
    /// </summary>
    float animateGleamTime = 1f;
    float textTitle_scale = 1;
    Vector3 startScale;

    void Awake()
    {
        mainImage = GetComponent<Image>();
        textTitle_x = textTitle.transform.localPosition.x;
        textDescription_x = textDescription.transform.localPosition.x;
        startScale = transform.localScale;
    }

    void Start() {
        if (transform.localScale.x > 1f) {
            highlightSpriteImage.sprite = longHighlightOverlay;
        }

        CheckCanAfford();
    }




    void HighlightSound() {
        UiController.main.audioSource.PlayOneShot(soundHighlight);
    }

    public void Click() {
        animateGleamTime = 0;

        // On success the shop destroys and rebuilds all buttons, but Destroy is deferred, so the
        // calls below still run on this instance.
        if (attachedItem.PurchaseItem()) {
            UiShopMain.main.PurchaseSuccess();
            UiController.main.audioSource.PlayOneShot(soundPurchase);
        } else {
            // A failed purchase is reported and sounded only when grantWeaponLevelUpLevel is -1;
            // other failures are silent here.
            if (attachedItem.grantWeaponLevelUpLevel == -1) {
                UiShopMain.main.PurchaseFailure();
                UiController.main.audioSource.PlayOneShot(soundPurchaseNoZhen);
            }
        }


        UpdateDetails();
        UiShopMain.main.CheckAllButtonStubs();
    }

    public void CheckStub() {
        if (!attachedItem.IsPurchasable()) {
            // The stub takes this button's parent and local position before the button destroys
            // itself.
            Transform newStub = Instantiate(prefabMaxStub, transform.position, Quaternion.identity);
            newStub.SetParent(transform.parent, true);
            newStub.localPosition = transform.localPosition;
            Unhover();
            Destroy(gameObject);
        }
        CheckCanAfford();
    }

    void CheckCanAfford() {
        attachedItem.CanAfford();
    }


    public void Hover() {
        HighlightSound();
        highlightSpriteImage.enabled = true;
        isHover = true;
        UiShopMain.main.MouseHoverActivate(attachedItem.GetTitle(), attachedItem.GetDescription(), attachedItem.zhenCost, attachedItem.GetAmount());
    }

    public void Unhover() {
        highlightSpriteImage.enabled = false;
        isHover = false;
        UiShopMain.main.MouseHoverDeactivate();
    }

    void AnimateGleam() {
        if (animateGleamTime > 1) { return; }

        // At 5 per second the flash fades from full alpha to zero in 0.2 seconds; after that the
        // early return above keeps it idle.
        animateGleamTime += 5f * Time.deltaTime;
        // Fade gleam to back
        purchaseFx.color = new Color(1, 1, 1, Mathf.Clamp(1f - animateGleamTime, 0, 1f));

    }

    // Update is called once per frame
    void Update()
    {
        // Icon alpha eases toward 1 while hovered and toward 0.8 otherwise.
        imageIcon.color = new Color(1, 1, 1, Mathf.Lerp(imageIcon.color.a, (isHover) ? 1.0f : 0.8f, 25f * Time.deltaTime));

        AnimateGleam();
    }

    public void UpdateDetails() {
        imageIcon.sprite = attachedItem.icon;
        textTitle.text = attachedItem.GetTitle();
        textDescription.text = attachedItem.GetDescription();
        textAmount.text = attachedItem.GetAmount();
        textZhen.text = attachedItem.GetZhenCost();
    }
}
