/*
 * A pooled missile with two phases. For its first 0.4 seconds it drifts upward, and to one side if
 * one was picked, with decaying speed while facing currentTarget. After that it flies forward,
 * speeding up and turning toward the player, with a curve-driven wobble added every frame.
 * OnEnable resets the per-flight state. SetTarget clears the side, so GoLeft or GoRight must come
 * after SetTarget to take effect.
 */
using UnityEngine;

public class JackedBruteMiniMissile : Projectile
{
	private float currentTime;
	private float randomTimeOffset;
	public AnimationCurve randomOffsetCurve;

	public enum Dir
	{
		None,
		Left,
		Right
	}

	public Transform currentTarget;
	public float capTrackingSpeed = 30f;
	public bool useCodeBasedVelocity = true;
	private float trackVelocity = 5;

	private Dir currentDirection;

	private bool setInitTrack = false;
	private float initVelocity;

	public void OnEnable()
	{
		setInitTrack = false;
		currentTime = 0;
		initVelocity = 50;
		trackVelocity = useCodeBasedVelocity ? 28 : speed;
		randomTimeOffset = Random.Range(0f, 10f);
	}

	private float GetCapTrackingSpeed()
	{
		if (PlayerController.main.currentVehicle != null)
		{
			return capTrackingSpeed * 2;
		}
		return capTrackingSpeed;
	}

	private void TrackTarget()
	{
		transform.Translate(Vector3.forward * trackVelocity * Time.deltaTime);
		// Acceleration is 13 per second on foot and 30 in a vehicle, and the cap also doubles in a
		// vehicle, e.g. the default 30 becomes 60.
		trackVelocity += Time.deltaTime * (PlayerController.main.currentVehicle == null ? 13 : 30);
		if (trackVelocity > GetCapTrackingSpeed())
		{
			trackVelocity = GetCapTrackingSpeed();
		}
		// Steering aims at the player's position, not at currentTarget.
		Quaternion targetRotation = Quaternion.LookRotation(PlayerController.main.transform.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * GetHomingTrackSpeed());
	}

	private float GetHomingTrackSpeed()
	{
		return homingTrackSpeed;
	}

	public void GoLeft()
	{
		currentDirection = Dir.Left;
	}

	public void GoRight()
	{
		currentDirection = Dir.Right;
	}

	public override void Fly()
	{
		if (currentTime > 0.4f)
		{
			TrackTarget();

			if (!setInitTrack)
			{
				setInitTrack = true;
				transform.LookAt(currentTarget);
			}
		}
		else
		{
			// Launch speed eases toward zero, e.g. at 60 fps it goes from 50 to about 41.7 in one
			// frame, so the upward and side drift fades out.
			initVelocity = Mathf.Lerp(initVelocity, 0f, 10f * Time.deltaTime);
			transform.Translate(Vector3.up * initVelocity * Time.deltaTime);
			switch (currentDirection)
			{
				case Dir.Left:
					transform.Translate(Vector3.right * -initVelocity * Time.deltaTime);
					break;
				case Dir.Right:
					transform.Translate(Vector3.right * initVelocity * Time.deltaTime);
					break;
			}
			transform.LookAt(currentTarget);
		}

		currentTime += Time.deltaTime;
		// The three axes sample one curve at times offset by 3 and 6, so they wobble out of step.
		// The random start offset keeps missiles fired together from moving alike.
		float planeOffsetX = randomOffsetCurve.Evaluate(currentTime * 1.2f + randomTimeOffset);
		float planeOffsetY = randomOffsetCurve.Evaluate(currentTime * 1.2f + randomTimeOffset + 3);
		float planeOffsetZ = randomOffsetCurve.Evaluate(currentTime * 1.2f + randomTimeOffset + 6);
		transform.Translate(new Vector3(planeOffsetX, planeOffsetY, planeOffsetZ) * 5f * Time.deltaTime);
	}

	public void SetTarget(Transform target)
	{
		currentDirection = Dir.None;
		currentTarget = target;
	}

	public override void Hit(Transform hitObject)
	{
		base.Hit(hitObject);
		PoolManager.main.Spawn(PoolManager.PoolObject.FxBigBoyMissileHit, transform.position, Quaternion.identity);
	}
}
