/*
 * Drives a neon advert made of several DestructableNeonSign pieces. Init picks a grid size and UV
 * step from the orientation, sets the light colour and loads an ad texture into every piece's
 * first material. When SignDestroyed is reported, every piece is set broken and Update starts
 * picking random grid cells into randomX and randomY. Once more than half the original pieces are
 * destroyed, the picking stops and the light turns off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterNeonSign : MonoBehaviour
{

	private int destroyed;
	public MasterNeonSign.SignType signAd;
	public MasterNeonSign.SignOrient signOrientation;
	public int visibleComponents;
	public List<DestructableNeonSign> components = new List<DestructableNeonSign>();
	private bool stopAnimating;

	public Light sourceLight;
	public int maxX;
	public int maxY;

	public float increaseUvX;
	public float increaseUvY;

	private void Start()
	{
		Init();
    }

    public void Init()
	{
		// Square uses a 4x4 grid with 0.2 steps. Wide uses 1x7 with 0.5 and 0.125, and any other
		// orientation uses 7x1 with 0.125 and 0.5.
		if (signOrientation == SignOrient.Square)
		{
			maxX = 4;
			maxY = 4;
			increaseUvX = 0.2f;
			increaseUvY = 0.2f;
		}
        else if (signOrientation == SignOrient.Wide)
		{
			maxX = 1;
			maxY = 7;
			increaseUvX = 0.5f;
			increaseUvY = 0.125f;
		}
		else
		{
			maxX = 7;
			maxY = 1;
			increaseUvX = 0.125f;
			increaseUvY = 0.5f;
		}


		// Texture names follow T_Ad_<name>_<orientation>, except TeratekHand, which uses SuperWide
		// and SuperTall. A type with no case keeps the light colour and textures unchanged.
		switch (signAd)
		{
			case SignType.TeratekHand:
				sourceLight.color = new Color(0f, 0.6f, 1f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_HelpingHand_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_HelpingHand_SuperWide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_HelpingHand_SuperTall"));
				break;
			case SignType.Cola:
				sourceLight.color = new Color(1f, 0f, 0f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fury_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fury_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fury_Tall"));
				break;
			case SignType.Bruh:
				sourceLight.color = new Color(0.5f, 0.5f, 1f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Bruh_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Bruh_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Bruh_Tall"));
				break;
			case SignType.Cats:
				sourceLight.color = new Color(0f, 1f, 0f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Cat_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Cat_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Cat_Tall"));
				break;
			case SignType.Boomer:
				sourceLight.color = new Color(1f, 1f, 0f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Boomer_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Boomer_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Boomer_Tall"));
				break;
			case SignType.Fancy:
				sourceLight.color = new Color(0.5f, 0.5f, 0.5f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fancy_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fancy_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Fancy_Tall"));
				break;
			case SignType.Dino:
				sourceLight.color = new Color(1f, 0.5f, 0f);
				if (signOrientation == SignOrient.Square)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Dino_Square"));
				else if (signOrientation == SignOrient.Wide)
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Dino_Wide"));
				else
					SetSignTexture(Resources.Load<Texture2D>("Textures/Adverts/T_Ad_Dino_Tall"));
				break;
			default:
				break;
		}
    }

	void SetSignTexture(Texture2D tex)
	{
        foreach (DestructableNeonSign single in components)
		{
			// materials[0] gives each piece's renderer its own material instance.
			single.meshRenderer.materials[0].SetTexture("_MainTex", tex);
		}
	}

	public void SignDestroyed(DestructableNeonSign sign)
	{
		// Runs before the removal, so the destroyed piece is also set broken, and every later
		// report re-breaks the remaining pieces.
		foreach (DestructableNeonSign destructableNeonSign in components)
		{
			destructableNeonSign.SetBroken();
		}

		// Update does nothing until the first piece is destroyed.
		isActive = true;
		
		
		components.Remove(sign);
		destroyed++;

		// Count plus destroyed is the original piece total. Example with 5 pieces: the first
		// report gives 1 > 2.5 (false), and the third gives 3 > 2.5, which stops it. A repeated
		// report for the same piece removes nothing but still raises destroyed.
		if (destroyed > (float)(components.Count + destroyed) / 2f)
		{
			stopAnimating = true;
			sourceLight.enabled = false;
		}
	}

	public int randomX;
	public int randomY;
	private bool isActive;

    private void Update()
    {
		if (!isActive)
			return;

		if (stopAnimating)
			return;

        // The integer Random.Range excludes its maximum, so a square sign picks 0 to 3 on each
        // axis and a Wide sign's randomX is always 0.
        randomX = UnityEngine.Random.Range(0, maxX);
        randomY = UnityEngine.Random.Range(0, maxY);
	}

    public enum SignType
	{
		TeratekHand,
		Cola,
		Bruh,
		Boomer,
		Cats,
		Fancy,
		Dino
	}
	public enum SignOrient
	{
		Square,
		Wide,
		Tall
	}
}
