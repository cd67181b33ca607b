/*
 * Steps a sprite-sheet grid, 6 by 6 cells with the defaults, on the first material, but only while
 * the renderer is visible to some camera.
 */
using UnityEngine;

public class AnimatedBillboard : MonoBehaviour
{
	public int maxX = 5;
	public int maxY = 5;
	public float animSpeed = 0.1f;
	public float increaseUvX = 0.2f;
	public float increaseUvY = 0.2f;

	MeshRenderer rend;
	int px = 0;
	int py = 0;
	float currentTime;
	bool active;

	void Awake()
	{
		rend = this.GetComponent<MeshRenderer>();   
	}

	/// <summary>
	/// active starts false, so nothing animates until Unity first reports the renderer visible.
	/// </summary>
	public void OnBecameInvisible()
	{
		active = false;
	}

	public void OnBecameVisible()
	{
		active = true;
	}

	void FixedUpdate()
	{
		if (!active) return;

		if (currentTime < animSpeed)
		{
			currentTime += Time.deltaTime;
			return;
		}
		currentTime = 0;

		px += 1;

		// Wraps to 0 after maxX; with defaults px runs 0 to 5, giving _X from 0 to 1.0 in steps of
		// 0.2.
		if (px > maxX)
		{
			px = 0;
			py += 1;
			if (py > maxY)
			{
				py = 0;
			}
		}
		rend.materials[0].SetFloat("_X", increaseUvX * px);
		rend.materials[0].SetFloat("_Y", -(increaseUvY * py));
	}
}
