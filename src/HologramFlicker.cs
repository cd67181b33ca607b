/*
 * Jitters the object's scale every frame to imitate a hologram flicker. After BreakHologram swaps
 * in the broken texture, the jitter widens and the renderer shows only on random frames.
 */
using UnityEngine;

public class HologramFlicker : MonoBehaviour
{
	private bool isBroken;
	public Texture2D brokenTexture;
	private Renderer baseRenderer;

	private void Awake()
	{
		this.baseRenderer = base.GetComponent<Renderer>();
	}

	private void Update()
	{
		if (this.isBroken)
		{
			base.transform.localScale = new Vector3(UnityEngine.Random.Range(0.98f, 1.01f), UnityEngine.Random.Range(0.98f, 1.01f), UnityEngine.Random.Range(0.98f, 1.01f));
			// Values above 0.7 occur about 30% of the time, so a broken hologram is visible on
			// roughly one frame in three.
			if (UnityEngine.Random.Range(0f, 1f) > 0.7f)
			{
				this.baseRenderer.enabled = true;
				return;
			}
			this.baseRenderer.enabled = false;
			return;
		}
		base.transform.localScale = new Vector3(UnityEngine.Random.Range(0.998f, 1.001f), UnityEngine.Random.Range(0.998f, 1.001f), UnityEngine.Random.Range(0.998f, 1.001f));
	}

	public void BreakHologram()
	{
		this.isBroken = true;
		// Renderer.materials returns this renderer's own material instances, so only this hologram
		// gets the broken texture.
		this.baseRenderer.materials[0].SetTexture("_MainTex", this.brokenTexture);
	}
	
}
