/*
 * Sets up an automap marker from a name, an optional mesh and a colour. The colour chooses which
 * halo is activated and how the label is tinted. Only white markers keep their text visible and
 * show the name in upper case.
 */
using UnityEngine;

public class AutomapAvatar : MonoBehaviour
{
	public GameObject displayItems;

	public TextMesh displayText;

	public GameObject haloGreen;

	public GameObject haloBlue;

	public GameObject haloWhite;

	public MeshRenderer meshRenderer;

	public MeshFilter filter;

	public void Configure(string setName, Mesh mesh, Pickup.AutomapColours colour)
	{
		// Blue and green markers hide their label. Their text colour is still set below, but it is
		// never seen.
		if (colour != Pickup.AutomapColours.White)
		{
			displayText.gameObject.SetActive(value: false);
		}
		else
		{
			displayItems.SetActive(value: true);
			// Negating the x scale mirrors the label. Every call with white flips it again, so a
			// second white Configure restores the original orientation.
			displayText.transform.localScale = new Vector3(0f - displayText.transform.localScale.x, displayText.transform.localScale.y, displayText.transform.localScale.z);
			displayText.text = setName.ToUpper();
		}
		// A null mesh leaves the renderer and the filter exactly as they were.
		if (mesh != null)
		{
			meshRenderer.enabled = true;
			filter.sharedMesh = mesh;
		}
		// Each case only switches its own halo on; no case switches off a halo set by an earlier
		// call.
		switch (colour)
		{
		case Pickup.AutomapColours.Blue:
			haloBlue.SetActive(value: true);
			displayText.color = Color.blue;
			break;
		case Pickup.AutomapColours.Green:
			haloGreen.SetActive(value: true);
			displayText.color = Color.green;
			break;
		case Pickup.AutomapColours.White:
			haloWhite.SetActive(value: true);
			displayText.color = Color.white;
			break;
		}
	}

	private void FixedUpdate()
	{
	}
}
