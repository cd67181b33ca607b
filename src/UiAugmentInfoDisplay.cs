/*
 * Info panel for augments. Unless overridePosition is set, each frame it follows the mouse at an
 * offset of 5 right and 20 down. UpdateInformation fills the icon, the upper-cased name and the
 * description from an augment and shows the panel. UpdateInformationManual fills the name,
 * description, cost and extra text from raw values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAugmentInfoDisplay : MonoBehaviour
{
	public PlayerAugmentController.Augment currentAugment;

	public Image displaySprite;
	public Text displayName;

	public Text displayDescription;

	public bool overridePosition;

	public Text displayCost;

	public Text displayInformation;

	private void Update()
	{
		if (!overridePosition)
		{
			transform.position = Input.mousePosition + new Vector3(5,-20,0);
		}
	}

	public void UpdateInformation( PlayerAugmentController.Augment setAugment)
	{
		currentAugment = setAugment;

		// A null augment is still stored, but the panel is left unchanged and not shown.
		if (currentAugment == null)
			return;

		displaySprite.sprite = currentAugment.icon;
		displayName.text = currentAugment.augmentDisplayName.ToUpper();
		displayDescription.text = currentAugment.augmentDescription;

		if (!overridePosition)
			transform.position = Input.mousePosition + new Vector3(5, -20, 0);

		gameObject.SetActive(true);
	}

	public void UpdateInformationManual(string setDisplayName, string setDisplayDescription, int cost, string information)
	{
		displayInformation.text = information;
		// Cost gets a dollar prefix, so 250 is shown as $250.
		displayCost.text = "$" + cost;

		displayName.text = setDisplayName.ToUpper();
		displayDescription.text = setDisplayDescription;

		// Unlike UpdateInformation, this places the panel at the mouse even when overridePosition
		// is set. Later frames follow the mouse only without the override.
		transform.position = Input.mousePosition + new Vector3(5, -20, 0);

		gameObject.SetActive(true);
	}
}
