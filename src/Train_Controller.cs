/*
 * Drives a level through ordered phases. TrainController stores the current Phase, mirrors it into
 * the actor state, crossfades the highway and train audio by phase, and switches every
 * TrainGeoRebound group off before enabling the group for that phase. Each TrainGeoRebound jumps
 * back by an offset once it is far enough ahead of the player on z, re-rolls its optional building
 * variants, and can keep kill walls up for one cycle. Its isActive flag decides what each jump
 * shows, so a gradual phase change shows up at a group's next jump.
 */
using UnityEngine;

public class TrainController : Actor
{
	public static TrainController main;

	public AudioSource audioHighway;
	public AudioSource audioTrain;

	public GameObject[] parentGameObjects;

	public TrainGeoRebound[] reboundGeoBeginningTunnel;
	public TrainGeoRebound[] reboundGeoHighwayPre;
	public TrainGeoRebound[] reboundGeoHighway;
	public TrainGeoRebound[] reboundGeoHighwayJumpDown;
	public TrainGeoRebound[] reboundGeoReconnection;
	public TrainGeoRebound[] reboundGeoDoubleTrain;
	public TrainGeoRebound[] reboundGeoSingleTrain;
	public TrainGeoRebound[] reboundGeoEndSection;

	public enum Phase
	{
		BeginningTunnel,
		HighwayPre,
		Highway,
		HighwayJumpDown,
		Reconnection,
		DoubleTrain,
		SingleTrain,
		EndSection,
		IntroCine
	}

	public Phase currentPhase;

	/// <summary>
	/// The parents are switched on before the first SetPhase, which applies the inspector's
	/// currentPhase instantly.
	/// </summary>
	void Awake()
	{
		main = this;
		foreach (GameObject go in parentGameObjects)
		{
			go.SetActive( true );
		}

		SetPhase (currentPhase, true);
	}

	/// <summary>
	/// A lerp factor of 4 * deltaTime closes a fixed share of the gap each step: at a 0.02 s step
	/// that is 8%, so a volume of 1 heading to 0 reads 0.92. EndSection and IntroCine fall through
	/// to the last branch, which fades both sources out.
	/// </summary>
	void FixedUpdate()
	{
		if (currentPhase == Phase.BeginningTunnel || currentPhase == Phase.DoubleTrain || currentPhase == Phase.Reconnection || currentPhase == Phase.SingleTrain)
		{
			audioHighway.volume = Mathf.Lerp( audioHighway.volume, 0.0f, 4.0f * Time.deltaTime );
			audioTrain.volume = Mathf.Lerp( audioTrain.volume, 1.0f, 4.0f * Time.deltaTime );
		}
		else if (currentPhase == Phase.Highway || currentPhase == Phase.HighwayJumpDown || currentPhase == Phase.HighwayPre)
		{
			audioHighway.volume = Mathf.Lerp( audioHighway.volume, 1.0f, 4.0f * Time.deltaTime );
			audioTrain.volume = Mathf.Lerp( audioTrain.volume, 0.0f, 4.0f * Time.deltaTime );
		}
		else
		{
			audioHighway.volume = Mathf.Lerp( audioHighway.volume, 0.0f, 4.0f * Time.deltaTime );
			audioTrain.volume = Mathf.Lerp( audioTrain.volume, 0.0f, 4.0f * Time.deltaTime );
		}
	}

	/// <summary>
	/// IntroCine is the last enum value, so it jumps instantly to BeginningTunnel. Other phases
	/// step forward in declaration order with a gradual switch, so EndSection plus one is
	/// IntroCine.
	/// </summary>
	public void AdvancePhase()
	{
		if (currentPhase == Phase.IntroCine)
		{
			currentPhase = Phase.BeginningTunnel;
			SetPhase (currentPhase, true);
		}
		else
		{
			Debug.Log ("Advancing Phase");
			currentPhase = (Phase)( ((int)currentPhase) + 1);
			SetPhase (currentPhase, false);
		}
	}

	public void DevancePhase()
	{
		currentPhase = (Phase)( ((int)currentPhase) - 1);
		Debug.Log ("Devancing Phase");
		SetPhase (currentPhase, false);
	}

	/// <summary>
	/// Rebuilds the phase from the actor state, which SetPhase stores as the Phase's integer value,
	/// and applies it instantly.
	/// </summary>
	public override void ActorReloaded ()
	{
		base.ActorReloaded ();
		SetPhase ((Phase)GetActorState (), true);
	}

	/// <summary>
	/// Every group is cleared first, so only the current phase's group ends up active; IntroCine
	/// has no case, so all groups stay off.
	/// </summary>
	public void SetPhase( Phase p, bool isInstant )
	{
		currentPhase = p;
		SetState ((int)p);

		foreach( TrainGeoRebound r in reboundGeoBeginningTunnel )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoHighwayPre )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoHighway )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoHighwayJumpDown )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoReconnection )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoDoubleTrain )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoSingleTrain )
		{
			r.SetIsActive( false, isInstant );
		}

		foreach( TrainGeoRebound r in reboundGeoEndSection )
		{
			r.SetIsActive( false, isInstant );
		}

		switch( currentPhase )
		{
		case Phase.BeginningTunnel:
			foreach( TrainGeoRebound r in reboundGeoBeginningTunnel )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.HighwayPre:
			foreach( TrainGeoRebound r in reboundGeoHighwayPre )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.Highway:
			foreach( TrainGeoRebound r in reboundGeoHighway )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.HighwayJumpDown:
			foreach( TrainGeoRebound r in reboundGeoHighwayJumpDown )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.Reconnection:
			foreach( TrainGeoRebound r in reboundGeoReconnection )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.DoubleTrain:
			foreach( TrainGeoRebound r in reboundGeoDoubleTrain )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.SingleTrain:
			foreach( TrainGeoRebound r in reboundGeoSingleTrain )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		case Phase.EndSection:
			foreach( TrainGeoRebound r in reboundGeoEndSection )
			{
				r.SetIsActive( true, isInstant );
			}
			break;
		}
	}
}

public class TrainGeoRebound : Actor
{
	public float ifAboveZ = 100;
	public float rubberbandOffset = -76;

	public bool isActive = true;

	public GameObject[] killWallsActivated;
	bool killWallsAreActivated;
	int killWallCount;

	public Transform rubberbandTransform;

	public GameObject[] geoRenderers;

	public GameObject[] randomizeBuildingGeo1;
	public GameObject[] randomizeBuildingGeo2;

	Vector3 startPos;

	public Transform[] randomBuildingRotators;

	/// <summary>
	/// Ignored while inactive. A count of 1 means the next rebound drops it to 0 and shows the
	/// walls, and the rebound after that drops it to -1 and hides them.
	/// </summary>
	public void ActivateKillWalls()
	{
		if (!isActive)
			return;

		killWallsAreActivated = true;
		killWallCount = 1;
	}

	/// <summary>
	/// Clears the countdown and hides the walls, so a reload starts without them.
	/// </summary>
	public override void ActorReloaded ()
	{
		killWallsAreActivated = false;

		killWallCount = 0;

		foreach( GameObject go in killWallsActivated )
		{
			go.SetActive( false );
		}

		base.ActorReloaded ();
	}

	void Start()
	{
		// startPos is the rebound anchor used when no rubberbandTransform is set.
		startPos = transform.position;

		foreach (GameObject go in geoRenderers) {
			go.SetActive (isActive);
		}
	}

	/// <summary>
	/// Hides every variant in each group, then shows one chosen by integer Random.Range (upper
	/// bound exclusive) with a whole-degree roll about z. The second group is indexed too, so both
	/// groups need entries.
	/// </summary>
	void RandomizeBuildingGeo()
	{
		foreach (GameObject go in randomizeBuildingGeo1)
		{
			go.SetActive( false );
		}
		
		int newIndex = Random.Range (0, randomizeBuildingGeo1.Length);
		randomizeBuildingGeo1[newIndex].SetActive (isActive);
		
		randomizeBuildingGeo1[newIndex].transform.localEulerAngles = new Vector3 (-90, 0, Random.Range (0, 360));
		
		foreach (GameObject go in randomizeBuildingGeo2)
		{
			go.SetActive( false );
		}
		
		newIndex = Random.Range (0, randomizeBuildingGeo2.Length);
		randomizeBuildingGeo2[newIndex].SetActive (isActive);
		
		randomizeBuildingGeo2[newIndex].transform.localEulerAngles = new Vector3 (-90, 0, Random.Range (0, 360));

		foreach (Transform t in randomBuildingRotators)
		{
			t.gameObject.SetActive( isActive );
			t.transform.localEulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
		}
	}

	void Update()
	{
		// With the defaults, once this object is more than 100 ahead of the player it moves 76
		// back along z from its anchor.
		if (transform.position.z > PlayerController.main.transform.position.z + ifAboveZ)
		{
			if (rubberbandTransform)
			{
				transform.position = rubberbandTransform.position + new Vector3 (0, 0, rubberbandOffset);
			}
			else
			{
				transform.position = startPos + new Vector3( 0, 0, rubberbandOffset );
			}

			if( randomizeBuildingGeo1.Length > 0 )
				RandomizeBuildingGeo();

			foreach( GameObject go in geoRenderers )
			{
				go.SetActive( isActive );
			}

			if( killWallsAreActivated )
			{
				killWallCount--;
				if (killWallCount < 0)
				{
					killWallsAreActivated = false;
				}
				foreach( GameObject go in killWallsActivated )
				{
					go.SetActive( killWallsAreActivated );
				}
			}
		}
	}

	/// <summary>
	/// A non-instant call only changes isActive, which Update applies at the next rebound; an
	/// instant call switches all geometry now, every building variant included.
	/// </summary>
	public void SetIsActive( bool setTo, bool doInstant )
	{
		isActive = setTo;
		if( doInstant )
		{
			foreach( GameObject go in geoRenderers )
			{
				if( go && go != null )
				go.SetActive( setTo );
			}

			foreach( GameObject go in randomizeBuildingGeo1 )
			{
				if( go && go != null )
				go.SetActive( setTo );
			}
			
			foreach( GameObject go in randomizeBuildingGeo2 )
			{
				if( go && go != null )
				go.SetActive( setTo );
			}

			foreach( Transform t in randomBuildingRotators )
			{
				if( t && t != null )
				t.gameObject.SetActive( setTo );
			}
		}
	}
}
