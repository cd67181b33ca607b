/*
 * Holds the player's upgrade chips, weapon upgrade levels and per-level completion values, and
 * keeps them in PlayerPrefs. Start loads saved values only when the chips key exists, so a first
 * run keeps the field defaults of 3 chips and Blaster level 2. Each upgrade method spends chips,
 * raises one weapon level up to 3 and saves at once, as GrantChip does. SaveProgression writes all
 * twenty values together, and LoadProgression reads the same keys back.
 */
using UnityEngine;

public class PlayerProgression : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged and are not destroyed.
	/// </summary>
	public static PlayerProgression main;

	public int chips = 3;

	public int weaponLevel_Blaster = 2;

	public int weaponLevel_Waster;

	public int weaponLevel_Ssg;

	public int weaponLevel_Raptor;

	public int weaponLevel_Reaper;

	public int weaponLevel_Launcher;

	/// <summary>
	/// Telefragger, Sonic and Ion levels are saved and loaded like the others but have no upgrade
	/// method in this class.
	/// </summary>
	public int weaponLevel_Telefragger;

	public int weaponLevel_Sonic;

	public int weaponLevel_Ion;

	/// <summary>
	/// Completion values for 1_01 to 1_10 are saved and loaded here but assigned nowhere in this
	/// class.
	/// </summary>
	public int levelComplete_1_01;

	public int levelComplete_1_02;

	public int levelComplete_1_03;

	public int levelComplete_1_04;

	public int levelComplete_1_05;

	public int levelComplete_1_06;

	public int levelComplete_1_07;

	public int levelComplete_1_08;

	public int levelComplete_1_09;

	public int levelComplete_1_10;

	private void Awake()
	{
		if (main != null)
		{
			return;
		}
		main = this;
	}

	private void Start()
	{
		if (PlayerPrefs.HasKey("progression_chips"))
		{
			LoadProgression();
		}
	}

	public void UpgradeBlaster()
	{
		// Cost is 1 chip at level 1 and 2 at any other level. From 0, reaching 1 costs 2, reaching
		// 2 costs 1 more and reaching 3 costs 2 more. At level 3 the clamp holds the level at 3
		// while 2 chips are still subtracted. Nothing here compares chips with the cost, so the
		// caller decides whether an upgrade is allowed. The other Upgrade methods follow the same
		// rule.
		chips -= ((weaponLevel_Blaster == 1) ? 1 : 2);
		weaponLevel_Blaster = Mathf.Clamp(weaponLevel_Blaster + 1, 0, 3);
		SaveProgression();
	}

	public void UpgradeWaster()
	{
		chips -= ((weaponLevel_Waster == 1) ? 1 : 2);
		weaponLevel_Waster = Mathf.Clamp(weaponLevel_Waster + 1, 0, 3);
		SaveProgression();
	}

	public void UpgradeSsg()
	{
		chips -= ((weaponLevel_Ssg == 1) ? 1 : 2);
		weaponLevel_Ssg = Mathf.Clamp(weaponLevel_Ssg + 1, 0, 3);
		SaveProgression();
	}

	public void UpgradeRaptor()
	{
		chips -= ((weaponLevel_Raptor == 1) ? 1 : 2);
		weaponLevel_Raptor = Mathf.Clamp(weaponLevel_Raptor + 1, 0, 3);
		SaveProgression();
	}

	public void UpgradeReaper()
	{
		chips -= ((weaponLevel_Reaper == 1) ? 1 : 2);
		weaponLevel_Reaper = Mathf.Clamp(weaponLevel_Reaper + 1, 0, 3);
		SaveProgression();
	}

	public void UpgradeLauncher()
	{
		chips -= ((weaponLevel_Launcher == 1) ? 1 : 2);
		weaponLevel_Launcher = Mathf.Clamp(weaponLevel_Launcher + 1, 0, 3);
		SaveProgression();
	}

	public void GrantChip()
	{
		// Saved immediately, so a granted chip persists even if nothing else is saved afterwards.
		chips++;
		SaveProgression();
	}

	public void SaveProgression()
	{
		// Key names must match those in LoadProgression exactly, or that value loads as 0.
		PlayerPrefs.SetInt("progression_chips", chips);
		PlayerPrefs.SetInt("progression_weaponlevel_blaster", weaponLevel_Blaster);
		PlayerPrefs.SetInt("progression_weaponlevel_waster", weaponLevel_Waster);
		PlayerPrefs.SetInt("progression_weaponlevel_ssg", weaponLevel_Ssg);
		PlayerPrefs.SetInt("progression_weaponlevel_raptor", weaponLevel_Raptor);
		PlayerPrefs.SetInt("progression_weaponlevel_reaper", weaponLevel_Reaper);
		PlayerPrefs.SetInt("progression_weaponlevel_launcher", weaponLevel_Launcher);
		PlayerPrefs.SetInt("progression_weaponlevel_telefragger", weaponLevel_Telefragger);
		PlayerPrefs.SetInt("progression_weaponlevel_sonic", weaponLevel_Sonic);
		PlayerPrefs.SetInt("progression_weaponlevel_ion", weaponLevel_Ion);
		PlayerPrefs.SetInt("progression_levelcomplete_1_01", levelComplete_1_01);
		PlayerPrefs.SetInt("progression_levelcomplete_1_02", levelComplete_1_02);
		PlayerPrefs.SetInt("progression_levelcomplete_1_03", levelComplete_1_03);
		PlayerPrefs.SetInt("progression_levelcomplete_1_04", levelComplete_1_04);
		PlayerPrefs.SetInt("progression_levelcomplete_1_05", levelComplete_1_05);
		PlayerPrefs.SetInt("progression_levelcomplete_1_06", levelComplete_1_06);
		PlayerPrefs.SetInt("progression_levelcomplete_1_07", levelComplete_1_07);
		PlayerPrefs.SetInt("progression_levelcomplete_1_08", levelComplete_1_08);
		PlayerPrefs.SetInt("progression_levelcomplete_1_09", levelComplete_1_09);
		PlayerPrefs.SetInt("progression_levelcomplete_1_10", levelComplete_1_10);
		// Save writes the values to storage now rather than when Unity shuts down.
		PlayerPrefs.Save();
	}

	public void LoadProgression()
	{
		// GetInt returns 0 for a missing key, so if the chips key exists but another key does not,
		// that value loads as 0, not its field default.
		chips = PlayerPrefs.GetInt("progression_chips");
		weaponLevel_Blaster = PlayerPrefs.GetInt("progression_weaponlevel_blaster");
		weaponLevel_Waster = PlayerPrefs.GetInt("progression_weaponlevel_waster");
		weaponLevel_Ssg = PlayerPrefs.GetInt("progression_weaponlevel_ssg");
		weaponLevel_Raptor = PlayerPrefs.GetInt("progression_weaponlevel_raptor");
		weaponLevel_Reaper = PlayerPrefs.GetInt("progression_weaponlevel_reaper");
		weaponLevel_Launcher = PlayerPrefs.GetInt("progression_weaponlevel_launcher");
		weaponLevel_Telefragger = PlayerPrefs.GetInt("progression_weaponlevel_telefragger");
		weaponLevel_Sonic = PlayerPrefs.GetInt("progression_weaponlevel_sonic");
		weaponLevel_Ion = PlayerPrefs.GetInt("progression_weaponlevel_ion");
		levelComplete_1_01 = PlayerPrefs.GetInt("progression_levelcomplete_1_01");
		levelComplete_1_02 = PlayerPrefs.GetInt("progression_levelcomplete_1_02");
		levelComplete_1_03 = PlayerPrefs.GetInt("progression_levelcomplete_1_03");
		levelComplete_1_04 = PlayerPrefs.GetInt("progression_levelcomplete_1_04");
		levelComplete_1_05 = PlayerPrefs.GetInt("progression_levelcomplete_1_05");
		levelComplete_1_06 = PlayerPrefs.GetInt("progression_levelcomplete_1_06");
		levelComplete_1_07 = PlayerPrefs.GetInt("progression_levelcomplete_1_07");
		levelComplete_1_08 = PlayerPrefs.GetInt("progression_levelcomplete_1_08");
		levelComplete_1_09 = PlayerPrefs.GetInt("progression_levelcomplete_1_09");
		levelComplete_1_10 = PlayerPrefs.GetInt("progression_levelcomplete_1_10");
	}
}
