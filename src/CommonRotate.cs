/*
 * Spins the object by vector degrees per second. With useOriginalCode set, it spins every frame.
 * Otherwise it spins only while a renderer on the object is visible, only once activated through
 * startActivated or Activate, and only after activationDelay seconds have built up.
 */
using UnityEngine;

public class CommonRotate : TriggerAction
{
	public bool		startActivated = true;
	public float	activationDelay = 0f;
	bool			isActive = false;
	float			ct = 0f;

	public bool useOriginalCode;
	public Vector3 vector;
	bool isRendering = false;

	public override void Start () {
		if (startActivated)
		{
			isActive = true;
		}
	}

	void Update () {
		if (!useOriginalCode)
		{
			// CHECK WHILE OBJECT NOT NEEDED SCROLL LEVEL
			if (!isRendering)
			{
				return;
			}
			// CHECK IF IS ACTIVATED
			if (!isActive)
			{
				return;
			}

			// The delay timer advances only while the object is visible and active, so time spent
			// off-screen does not count toward activationDelay.
			ct += Time.deltaTime;
			if (ct > activationDelay)
			{
				transform.Rotate(vector * Time.deltaTime);
			}
		}
		else
		{
			transform.Rotate(vector * Time.deltaTime);
		}
	}

	public override void Activate()
	{
		base.Activate();
		isActive = true;
	}

	void OnBecameVisible()
	{
		isRendering = true;
	}

	void OnBecameInvisible()
	{
		isRendering = false;
	}
}
