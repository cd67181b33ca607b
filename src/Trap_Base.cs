/*
 * Moves trap geometry over time: TrapDoor slides by an offset on each activation, and
 * TrapPillarMover moves to set heights in one or two steps, with sounds at the start and end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapDoor : Trap
{
	public Vector3 offset;

	public float timeToOffset = 0.35f;

	AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	public override void Activate ()
	{
		base.Activate ();
		audioSource.Play();
		StartCoroutine( Offset() );
	}

	IEnumerator Offset()
	{
		Vector3 startPos = transform.position;
		Vector3 endPos = transform.position + offset;
		float t = 0.0f;

		// t grows by deltaTime / timeToOffset each frame, so the default 0.35 s takes about 21
		// frames at 60 fps; the last assignment lands exactly on endPos.
		while (t < 1.0f)
		{
			transform.position = Vector3.Lerp( startPos, endPos, t );
			t += Time.deltaTime / timeToOffset;
			yield return null;
		}

		transform.position = endPos;
	}
}

public class TrapPillarMover : TriggerAction
{
	public bool hasTwoStates = true;
	public float moveTime = 1.0f;
	public float firstStateHeight;
	public float secondaryStateHeight;

	float currentTime = 0;
	float startHeight;
	float targetHeight;
	bool isMoving;
	int currentState;

	Vector3 pos;

	public AudioClip moverSoundStart;
	public AudioClip moverSoundLoop;
	public AudioClip moverSoundEnd;
	
	AudioSource audioSource;

	void Awake()
	{
		pos = transform.localPosition;
		audioSource = GetComponent<AudioSource>();
	}

	public override void Activate()
	{
		// Without two states only the first activation moves; with two, the second activation uses
		// secondaryStateHeight and later calls return early.
		if ((currentState != 0 && !hasTwoStates) || currentState > 1)
		{
			return;
		}

		base.Activate ();
		currentTime = 0;
		startHeight = transform.localPosition.y;
		targetHeight = currentState == 0 ? firstStateHeight : secondaryStateHeight;
		++currentState;

		audioSource.PlayOneShot( moverSoundStart );
		audioSource.PlayOneShot( moverSoundLoop );

		isMoving = true;
	}

	void FixedUpdate()
	{
		if (!isMoving)
		{
			return;
		}

		currentTime += Time.deltaTime / moveTime;
		transform.localPosition = Vector3.Lerp( new Vector3(pos.x, startHeight, pos.z), new Vector3(pos.x, targetHeight, pos.z), currentTime );

		// Stopping the source cuts the loop sound before the end sound plays.
		if( currentTime > 1.0f )
		{
			audioSource.Stop();
			audioSource.PlayOneShot( moverSoundEnd );
			isMoving = false;
		}
	}
}
