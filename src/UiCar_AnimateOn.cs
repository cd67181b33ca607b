using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiCar_AnimateOn : MonoBehaviour
{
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
		if (animateImage == null && (bool)GetComponent<Image>())
		{
			animateImage = GetComponent<Image>();
		}
		if (animateText == null && (bool)GetComponent<Text>())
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

	private void OnDisable()
	{
		if ((bool)animateText && textInitString != null)
		{
			animateText.text = textInitString;
			textInitString = null;
		}
		if ((bool)GetComponent<Button>())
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
			if ((bool)animateImage)
			{
				imageInitSprite = animateImage.sprite;
				imageInitColour = animateImage.color;
			}
			if ((bool)animateText)
			{
				textInitColour = animateText.color;
			}
		}
		if ((bool)animateImage)
		{
			animateImage.color = new Color(1f, 1f, 1f, 0f);
		}
		if ((bool)animateText)
		{
			animateText.color = new Color(1f, 1f, 1f, 0f);
		}
	}

	public void DoAnimation(bool recache)
	{
		Configure();
		if (!fluttering)
		{
			StartCoroutine(Flutter(doPause: false));
		}
	}

	private IEnumerator Flutter(bool doPause)
	{
		if ((bool)GetComponent<Button>())
		{
			GetComponent<Button>().enabled = false;
		}
		fluttering = true;
		if (doPause)
		{
			yield return new WaitForSecondsRealtime(Random.Range(0.1f, 0.3f));
		}
		if ((bool)animateText)
		{
			textInitString = animateText.text;
			string text = "";
			for (int i = 0; i < animateText.text.Length; i++)
			{
				text += ((Random.Range(0f, 1f) > 0.5f) ? "@" : "#");
			}
			animateText.text = text;
		}
		int fc = Random.Range(1, flutterRangeMax);
		while (fc > 0)
		{
			CarMenuController.main.Flutter();
			if ((bool)animateImage)
			{
				animateImage.overrideSprite = CarMenuController.main.flutterSprites[Random.Range(0, CarMenuController.main.flutterSprites.Length)];
				animateImage.color = ((Random.Range(0f, 1f) > 0.5f) ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 1f));
			}
			if ((bool)animateText)
			{
				animateText.color = ((Random.Range(0f, 1f) > 0.5f) ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f));
			}
			int num = fc - 1;
			fc = num;
			yield return new WaitForSecondsRealtime(0.04f);
		}
		if ((bool)animateImage)
		{
			animateImage.overrideSprite = null;
			animateImage.color = imageInitColour;
		}
		if ((bool)animateText)
		{
			animateText.color = textInitColour;
			yield return new WaitForSecondsRealtime(Random.Range(0.04f, 0.1f));
			animateText.text = textInitString;
			textInitString = null;
		}
		fluttering = false;
		yield return new WaitForSecondsRealtime(0.2f);
		if ((bool)GetComponent<Button>())
		{
			GetComponent<Button>().enabled = true;
		}
	}
}
