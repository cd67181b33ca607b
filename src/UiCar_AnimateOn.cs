/*
 * Plays a glitch-style intro for a car-menu UI image or text. It starts on enable, after a short
 * random pause, or on DoAnimation without the pause. Elements start transparent. The text is then
 * swapped for random symbols. The element flashes random sprites and colours while the menu
 * controller plays flutter sounds. Finally the original colours and text are restored. Any Button
 * on the object is disabled while this runs and re-enabled afterwards. OnDisable restores the text
 * and button if the effect is cut short.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiCar_AnimateOn : MonoBehaviour
{
	/// <summary>
	/// The original colours are captured once only, so later enables do not record the transparent
	/// colours that Configure applies.
	/// </summary>
	private bool cached;

	public Image animateImage;

	public Text animateText;

	public int flutterRangeMax = 3;

	private Sprite imageInitSprite;

	private Color imageInitColour;

	private Color textInitColour;

	private string textInitString;

	public bool fluttering;

	private void Awake()
	{
		// If no targets are assigned, the image and text on the same object are used when present.
		if (animateImage == null && GetComponent<Image>())
		{
			animateImage = GetComponent<Image>();
		}
		if (animateText == null && GetComponent<Text>())
		{
			animateText = GetComponent<Text>();
		}
	}

	private void OnEnable()
	{
		Configure();
		if (!fluttering)
		{
			StartCoroutine(Flutter(doPause: true));
		}
	}

	/// <summary>
	/// When the object is disabled mid-effect, the coroutine stops. This restores the saved text,
	/// re-enables the button and clears the fluttering flag so the next enable can run the effect
	/// again.
	/// </summary>
	private void OnDisable()
	{
		if (animateText && textInitString != null)
		{
			animateText.text = textInitString;
			textInitString = null;
		}
		if (GetComponent<Button>())
		{
			GetComponent<Button>().enabled = true;
		}
		fluttering = false;
	}

	private void Configure()
	{
		if (!cached)
		{
			cached = true;
			if (animateImage)
			{
				imageInitSprite = animateImage.sprite;
				imageInitColour = animateImage.color;
			}
			if (animateText)
			{
				textInitColour = animateText.color;
			}
		}
		// Starting fully transparent hides the element until the flutter reveals it.
		if (animateImage)
		{
			animateImage.color = new Color(1f, 1f, 1f, 0f);
		}
		if (animateText)
		{
			animateText.color = new Color(1f, 1f, 1f, 0f);
		}
	}

	/// <summary>
	/// Runs the same effect as enabling, but without the initial pause.
	/// </summary>
	public void DoAnimation(bool recache)
	{
		Configure();
		// The fluttering flag stops a second run from starting while one is already under way.
		if (!fluttering)
		{
			StartCoroutine(Flutter(doPause: false));
		}
	}

	private IEnumerator Flutter(bool doPause)
	{
		if (GetComponent<Button>())
		{
			GetComponent<Button>().enabled = false;
		}
		fluttering = true;
		if (doPause)
		{
			// Real-time waits keep the effect running even when Time.timeScale is zero.
			yield return new WaitForSecondsRealtime(Random.Range(0.1f, 0.3f));
		}
		if (animateText)
		{
			// The real text is saved before it is scrambled. The replacement has the same length
			// and uses only two symbol characters.
			textInitString = animateText.text;
			string scrambled = "";
			for (int i = 0; i < animateText.text.Length; i++)
			{
				scrambled += ((Random.Range(0f, 1f) > 0.5f) ? "@" : "#");
			}
			animateText.text = scrambled;
		}
		// The upper bound of the integer Random.Range is exclusive. With the default of 3, there
		// are 1 or 2 flashes, and a maximum of 1 always gives exactly one flash.
		int fc = Random.Range(1, flutterRangeMax);
		while (fc > 0)
		{
			CarMenuController.main.Flutter();
			if (animateImage)
			{
				animateImage.overrideSprite = CarMenuController.main.flutterSprites[Random.Range(0, CarMenuController.main.flutterSprites.Length)];
				animateImage.color = ((Random.Range(0f, 1f) > 0.5f) ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 1f));
			}
			if (animateText)
			{
				// Text flashes between opaque white and fully transparent, while the image flashes
				// between opaque white and opaque black.
				animateText.color = ((Random.Range(0f, 1f) > 0.5f) ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f));
			}
			fc--;
			yield return new WaitForSecondsRealtime(0.04f);
		}
		if (animateImage)
		{
			animateImage.overrideSprite = null;
			animateImage.color = imageInitColour;
		}
		if (animateText)
		{
			animateText.color = textInitColour;
			// The text colour is restored first, and the real string returns after a short
			// real-time delay of 0.04 to 0.1 seconds.
			yield return new WaitForSecondsRealtime(Random.Range(0.04f, 0.1f));
			animateText.text = textInitString;
			textInitString = null;
		}
		fluttering = false;
		// Fluttering is cleared before this wait, but the button stays disabled for a further 0.2
		// seconds.
		yield return new WaitForSecondsRealtime(0.2f);
		if (GetComponent<Button>())
		{
			GetComponent<Button>().enabled = true;
		}
	}
}
