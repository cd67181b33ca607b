/*
 * Keeps level-side scripts: a jukebox that gives each track its own muted AudioSource and plays
 * one intro on Start, static tables that convert between level names, display names, build indexes
 * and episode slots, a tech chip table keyed by level name, an Actor that stores spire kills as
 * state 10, 15 or 20 and rebuilds the scene from that state, and a light driven by a curve. The
 * level tables are parallel arrays, so position i in each must describe the same level.
 */
using UnityEngine;

public class JukeboxController : MonoBehaviour
{
	[System.Serializable]
	public class Track
	{
		public TrackId trackId;
		
		public AudioClip intro;
		public AudioClip loop;
		public AudioClip end;

		[HideInInspector] public AudioSource attachedSource;
	}

	public enum TrackId
	{
		T01,
		T02,
		T03,
		T04,
		T05,
		T06,
		T07,
		T08,
		T09,
		T10,
		T11,
		T12,
		T13,
		T14,
		T15
	}

	public Track[] tracks;

	/// <summary>
	/// Linear scan that returns the first track whose trackId matches, so a later duplicate id is
	/// never returned; returns null when nothing matches.
	/// </summary>
	public Track GetTrack( TrackId id )
	{
		foreach( Track t in tracks )
		{
			if( t.trackId == id )
			{
				return t;
			}
		}

		return null;
	}

	/// <summary>
	/// InitTracks must run first because PlayTrack uses the attachedSource that InitTracks assigns.
	/// </summary>
	void Start()
	{
		InitTracks();
		PlayTrack( TrackId.T12 );
	}

	/// <summary>
	/// Adds one muted AudioSource per track to this GameObject, and none of them plays on awake, so
	/// a track is silent until PlayTrack raises its volume.
	/// </summary>
	void InitTracks()
	{
		foreach( Track t in tracks )
		{
			AudioSource newSource = gameObject.AddComponent<AudioSource>();
			newSource.volume = 0.0f;
			newSource.playOnAwake = false;
			t.attachedSource = newSource;
		}
	}

	/// <summary>
	/// Plays only the track's intro clip at full volume on that track's own source and leaves the
	/// other sources untouched.
	/// </summary>
	public void PlayTrack( TrackId t )
	{
		Track track = GetTrack( t );
		track.attachedSource.clip = track.intro;
		track.attachedSource.volume = 1.0f;
		track.attachedSource.Play();
	}
}

public class LevelData : MonoBehaviour
{
	public static string versionNum = "15550";

	//Match up episode names with build indexes
	public static string[] e1_names = new string[] { "syn", "docks", "alley", "openseason", "plaza", "tower", "rooftops", "train" };
	public static string[] e1_nicenames = new string[] { "Syn", "Emergence", "Battle Alley", "Open Season", "Dead Plaza", "Ascension", "Rooftops", "Artifact-Zero" };
	/// <summary>
	/// Build index of each e1 level, aligned by position with e1_names: entry 2 is 7, so build
	/// index 7 resolves to "alley".
	/// </summary>
	public static int[] e1_sceneid = new int[] { 5, 2, 7, 3, 6, 8, 13, 12 };
	public static int[] e1_cassette_sceneid = new int[] { 9, 10, 11, 14, 18, 17, 15, 16 };

	public static string[] e2_names = new string[] { "sewers", "factory", "refinery", "outskirts", "canyon", "hive", "district", "scrapyard1" };
	public static string[] e2_nicenames = new string[] { "Sewers", "Droid Factory", "Toxic Refinery", "Outskirts", "Canyon", "Hive", "Outer Districts", "Maw" };
	public static int[] e2_sceneid = new int[8];
	public static int[] e2_cassette_sceneid = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

	public static string[] e3_names = new string[] { "scrapyard2", "ruins", "starport", "takeoff", "vector4", "offices", "mainframe", "showdown" };
	public static string[] e3_nicenames = new string[] { "Scrapyard", "Ruined District", "Starport", "Take Off", "Vector-4", "Teratek", "Mainframe", "Showdown" };
	public static int[] e3_sceneid = new int[8];
	public static int[] e3_cassette_sceneid = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

	public static string[] e4_names = new string[] { "airoom", "jummparena", "", "", "", "", "", "" };
	public static string[] e4_nicenames = new string[] { "AI Test Room", "Grapple/Car Test", "", "", "", "", "", "" };
	public static int[] e4_sceneid = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

	//Selected level
	public static int selectedLevelBuildIndex = -1;

	//Match up cassette level names with titles from the start screen
	public static string[] e1_cassettenicenames = new string[] { "Tower Horde", "Wall of Death", "Room of Doom", "Boom Town", "Azalp Daed", "Fishbowl Horde", "Rings", "Rocket Jump Arena" };

	/// <summary>
	/// Searches e1, e2, e3 and e4 in that order, and the first match wins; for 7 it finds
	/// e1_sceneid[2] and returns "alley". Returns an empty string when no table has the index.
	/// </summary>
	public static string GetLevelNameFromIndex(int index)
	{
		for (int i = 0; i < e1_sceneid.Length; ++i)
		{
			if (e1_sceneid[i] == index)
			{
				return e1_names[i];
			}
		}
		for (int i = 0; i < e2_sceneid.Length; ++i)
		{
			if (e2_sceneid[i] == index)
			{
				return e2_names[i];
			}
		}
		for (int i = 0; i < e3_sceneid.Length; ++i)
		{
			if (e3_sceneid[i] == index)
			{
				return e3_names[i];
			}
		}
		for (int i = 0; i < e4_sceneid.Length; ++i)
		{
			if (e4_sceneid[i] == index)
			{
				return e4_names[i];
			}
		}

		return "";
	}

	/// <summary>
	/// Same scan, but it returns the display name, so 13 gives "Rooftops".
	/// </summary>
	public static string GetLevelNiceNameFromIndex(int index)
	{
		for (int i = 0; i < e1_sceneid.Length; ++i)
		{
			if (e1_sceneid[i] == index)
			{
				return e1_nicenames[i];
			}
		}
		for (int i = 0; i < e2_sceneid.Length; ++i)
		{
			if (e2_sceneid[i] == index)
			{
				return e2_nicenames[i];
			}
		}
		for (int i = 0; i < e3_sceneid.Length; ++i)
		{
			if (e3_sceneid[i] == index)
			{
				return e3_nicenames[i];
			}
		}
		for (int i = 0; i < e4_sceneid.Length; ++i)
		{
			if (e4_sceneid[i] == index)
			{
				return e4_nicenames[i];
			}
		}

		return "";
	}

	/// <summary>
	/// Returns 0 to 3 for the first table that contains the index, so 12 gives 0; returns -1 if
	/// none does.
	/// </summary>
	public static int GetEpisodeIndexFromBuildIndex(int index)
	{
		for (int i = 0; i < e1_sceneid.Length; ++i)
		{
			if (e1_sceneid[i] == index)
			{
				return 0;
			}
		}
		for (int i = 0; i < e2_sceneid.Length; ++i)
		{
			if (e2_sceneid[i] == index)
			{
				return 1;
			}
		}
		for (int i = 0; i < e3_sceneid.Length; ++i)
		{
			if (e3_sceneid[i] == index)
			{
				return 2;
			}
		}
		for (int i = 0; i < e4_sceneid.Length; ++i)
		{
			if (e4_sceneid[i] == index)
			{
				return 3;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns only the position within the matching table, so it pairs with
	/// GetEpisodeIndexFromBuildIndex, which scans in the same order; 12 gives 7.
	/// </summary>
	public static int GetLevelIndexFromBuildIndex(int index)
	{
		for (int i = 0; i < e1_sceneid.Length; ++i)
		{
			if (e1_sceneid[i] == index)
			{
				return i;
			}
		}
		for (int i = 0; i < e2_sceneid.Length; ++i)
		{
			if (e2_sceneid[i] == index)
			{
				return i;
			}
		}
		for (int i = 0; i < e3_sceneid.Length; ++i)
		{
			if (e3_sceneid[i] == index)
			{
				return i;
			}
		}
		for (int i = 0; i < e4_sceneid.Length; ++i)
		{
			if (e4_sceneid[i] == index)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns a build index: "tower" is e1 position 5, so the result is e1_sceneid[5], which is 8.
	/// </summary>
	public static int GetLevelIndexFromName(string n)
	{
		for (int i = 0; i < e1_names.Length; ++i)
		{
			if (e1_names[i] == n)
			{
				return e1_sceneid[i];
			}
		}
		for (int i = 0; i < e2_names.Length; ++i)
		{
			if (e2_names[i] == n)
			{
				return e2_sceneid[i];
			}
		}
		for (int i = 0; i < e3_names.Length; ++i)
		{
			if (e3_names[i] == n)
			{
				return e3_sceneid[i];
			}
		}
		for (int i = 0; i < e4_names.Length; ++i)
		{
			if (e4_names[i] == n)
			{
				return e4_sceneid[i];
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the position within the table, so "tower" gives 5.
	/// </summary>
	public static int GetLevelNumberFromName(string n)
	{
		for (int i = 0; i < e1_names.Length; ++i)
		{
			if (e1_names[i] == n)
			{
				return i;
			}
		}
		for (int i = 0; i < e2_names.Length; ++i)
		{
			if (e2_names[i] == n)
			{
				return i;
			}
		}
		for (int i = 0; i < e3_names.Length; ++i)
		{
			if (e3_names[i] == n)
			{
				return i;
			}
		}
		for (int i = 0; i < e4_names.Length; ++i)
		{
			if (e4_names[i] == n)
			{
				return i;
			}
		}

		return -1;
	}

	public static int GetEpisodeIndexFromName(string n)
	{
		for (int i = 0; i < e1_names.Length; ++i)
		{
			if (e1_names[i] == n)
			{
				return 0;
			}
		}
		for (int i = 0; i < e2_names.Length; ++i)
		{
			if (e2_names[i] == n)
			{
				return 1;
			}
		}
		for (int i = 0; i < e3_names.Length; ++i)
		{
			if (e3_names[i] == n)
			{
				return 2;
			}
		}
		for (int i = 0; i < e4_names.Length; ++i)
		{
			if (e4_names[i] == n)
			{
				return 3;
			}
		}

		return -1;
	}

	/// <summary>
	/// Same as GetLevelIndexFromName, except that "init" returns build index 1 before any table is
	/// searched.
	/// </summary>
	public static int GetLevelNumber(string name)
	{
		if (name == "init")
		{
			return 1;
		}

		for( int i = 0; i < e1_names.Length; ++i )
		{
			if( e1_names[i] == name )
			{
				return e1_sceneid[i];
			}
		}

		for( int i = 0; i < e2_names.Length; ++i )
		{
			if( e2_names[i] == name )
			{
				return e2_sceneid[i];
			}
		}

		for( int i = 0; i < e3_names.Length; ++i )
		{
			if( e3_names[i] == name )
			{
				return e3_sceneid[i];
			}
		}

		for( int i = 0; i < e4_names.Length; ++i )
		{
			if( e4_names[i] == name )
			{
				return e4_sceneid[i];
			}
		}

		return -1;
	}
}

public class TechChipData : MonoBehaviour
{
	/// <summary>
	/// The first eight slots hold the e1 names in e1 order, and tchip_name and tchip_desc line up
	/// with them by position.
	/// </summary>
	public static string[] tchip_level = new string[24] {
		"syn",
		"docks",
		"alley",
		"openseason",
		"plaza",
		"tower",
		"rooftops",
		"train",
		"","","","","","","","",
		"","","","","","","",""
	};
	public static string[] tchip_name = new string[24] {
		"Size DOES Matter",
		"I Must Kill",
		"Insta-gib",
		"Flower Power",
		"Lowgrav",
		"Confetti Party",
		"Unlimited Ammo",
		"Chainsaw Only",
		"","","","","","","","",
		"","","","","","","",""
	};
	public static string[] tchip_desc = new string[24] {
		"Big head mode",
		"Health goes down over time, and is only replenished by killing",
		"Shooting enemies once kills them instantly",
		"All gore replaced with flowers",
		"Low Gravity",
		"Headshots explode into confetti",
		"Never run out...",
		"Cheggs only mode",
		"","","","","","","","",
		"","","","","","","",""
	};

	/// <summary>
	/// The loop bound is a fixed 24, so tchip_level must keep at least 24 entries; "plaza" gives 4,
	/// which is "Lowgrav".
	/// </summary>
	public static int GetIndexFromName( string n )
	{
		for (int i = 0; i < 24; ++i)
		{
			if (n == tchip_level[i])
			{
				return i;
			}
		}

		return -1;
	}
}

/// <summary>
/// State 10 means the cinema tether is down, 15 means the club tether is down, and 20 means both
/// are; SpireDestroyed writes these states and Checkin reads them.
/// </summary>
public class Level_OpenSeason_Spires : Actor
{
	public static Level_OpenSeason_Spires main;

	public DestructableSpire spireClub;
	public DestructableSpire spireCine;

	public GameObject tenticle1;
	public GameObject tenticle2;

	public enum SpireLocation
	{
		Club,
		Cinema
	}

	public AudioSource tetherDeathSound;

	public GameObject lockdownDoor;

	public TriggerSequencedActivator sequencedActivatorDestroyedClubTether;
	public TriggerSequencedActivator sequencedActivatorDestroyedCinemaTether;
	public TriggerSequencedActivator sequencedActivatorDestroyedBothTethers;

	public TriggerAction objectiveMarkerCinema;
	public TriggerAction objectiveMarkerClub;
	public TriggerAction objectiveMarkerBank;

	void Awake()
	{
		main = this;
	}

	void Start()
	{
		Checkin();
	}

	/// <summary>
	/// Calls Checkin after the base reload, so the scene layout follows whatever state
	/// GetActorState then reports.
	/// </summary>
	public override void ActorReloaded ()
	{
		base.ActorReloaded ();
		Checkin();
	}

	/// <summary>
	/// Apart from the door it only deactivates objects: the door is forced on, states 10 and 15
	/// hide the first tentacle and the fallen spire, and state 20 hides both tentacles and the
	/// door.
	/// </summary>
	void Checkin()
	{
		lockdownDoor.SetActive( true );

		switch( GetActorState() )
		{
		case 10:
			tenticle1.SetActive( false );
			spireCine.gameObject.SetActive( false );
			break;
		case 15:
			tenticle1.SetActive( false );
			spireClub.gameObject.SetActive( false );
			break;
		case 20:
			tenticle1.SetActive( false );
			tenticle2.SetActive( false );
			lockdownDoor.SetActive( false );
			break;
		}
	}

	public void SpireDeathSound()
	{
		tetherDeathSound.Play();
	}

	/// <summary>
	/// If the other spire is already down, both-tethers fires, the second cinematic plays, the bank
	/// marker shows and the state becomes 20. Otherwise the first cinematic plays, the marker for
	/// the remaining spire shows and the state becomes 10 or 15.
	/// </summary>
	public void SpireDestroyed( SpireLocation location )
	{
		if( location == SpireLocation.Cinema )
		{
			if( GetActorState() == 15 )
			{
				sequencedActivatorDestroyedBothTethers.Activate();
				sequencedActivatorDestroyedCinemaTether.Activate();
				CinematicsManager.main.PlayCinematic( "tenticle2" );
				objectiveMarkerBank.Activate();
				SetState( 20 );
			}
			else
			{
				sequencedActivatorDestroyedCinemaTether.Activate();
				CinematicsManager.main.PlayCinematic( "tenticle1" );
				objectiveMarkerClub.Activate();
				SetState( 10 );
			}
		}
		else if( location == SpireLocation.Club )
		{
			if( GetActorState() == 10 )
			{
				sequencedActivatorDestroyedBothTethers.Activate();
				sequencedActivatorDestroyedClubTether.Activate();
				CinematicsManager.main.PlayCinematic( "tenticle2" );
				objectiveMarkerBank.Activate();
				SetState( 20 );
			}
			else
			{
				sequencedActivatorDestroyedClubTether.Activate();
				CinematicsManager.main.PlayCinematic( "tenticle1" );
				objectiveMarkerCinema.Activate();
				SetState( 15 );
			}
		}
	}
}

public class LightAnimate : MonoBehaviour
{
	public float startIntensity = 80;

	public Light useLight;
	public AnimationCurve animCurve;

	float t = 0;

	/// <summary>
	/// Falls back to the Light on this GameObject only when none was assigned.
	/// </summary>
	void Awake()
	{
		if (useLight == null)
		{
			useLight = GetComponent<Light>();
		}
	}

	/// <summary>
	/// Resetting here makes each enable replay the curve from its start.
	/// </summary>
	void OnEnable()
	{
		t = 0;
	}

	void Update()
	{
		t += Time.deltaTime;
		// With the default 80, a curve value of 0.5 gives intensity 40.
		useLight.intensity = startIntensity * animCurve.Evaluate (t);
	}
}
