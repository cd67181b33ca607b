/*
 * Keeps one chip menu in the static main, destroying any earlier instance's object, and shows the
 * name, description and sprite of whichever chip slot reports itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTechChipSelect : MonoBehaviour
{
    public static UiTechChipSelect main;
    public AudioSource audioSource;
    public Text textTitle;
    public Text textDescription;
    public Image imagePreview;

    public UiTechChipButton[] buttons;

    private void Awake()
    {
        if(main != null)
        {
            Destroy(main.gameObject);
        }
        main = this;
    }

    public void ChipSelected(UiTechChipButton b)
    {
        textTitle.text = b.GetName();
        textDescription.text = b.GetDescription();
        imagePreview.sprite = b.baseImage.sprite;
    }

    void Start()
    {
        // Start and OnEnable both refresh every slot, so reopening the menu picks up newly
        // unlocked chips.
        Reset();
    }
    private void OnEnable()
    {
        Reset();
    }
    void Reset()
    {
        foreach (UiTechChipButton uiTechChip in buttons)
        {
            uiTechChip.CheckUnlocked();
        }
    }
}
