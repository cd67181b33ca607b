/*
 * Checks key presses each frame against each configured key sequence. When a sequence is
 * completed, it calls the method named in that entry by name through Invoke. The Cheat_ methods
 * are those targets, and they change state on PlayerController.main and show prompts on
 * UiController.main.
 */
using UnityEngine;

public class PlayerCheatManager : MonoBehaviour {

	[System.Serializable]
	public class Cheat
	{
		/// <summary>
		/// index is the position of the next expected key. The sequence needs at least one key, or
		/// the lookup in Update fails.
		/// </summary>
		public KeyCode[] sequence = new KeyCode[0];
		public int index;
		public string callFunction;
	}

	public Cheat[] cheats;

	void Update()
	{
		foreach(Cheat c in cheats)
		{
			// A wrong key resets the index to 0 and is not counted as a new first key. For the
			// sequence A,B, pressing A then C then B does not complete it.
			if(Input.GetKeyDown(c.sequence[c.index]))
    		{
        		if(++c.index == c.sequence.Length)
        		{
            		c.index = 0;
					// Invoke looks up callFunction by name on this component, so the string must
					// match one of the methods here.
					Invoke(c.callFunction, 0f);
        		}
			}
    		else if(Input.anyKeyDown)
        		c.index = 0;
		}
	}

	public void Cheat_Msg()
	{
		Debug.Log("Ima cheater");
	}

	public void Cheat_UnlimitedAmmo()
	{
		UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("UNLIMITED AMMO ACTIVATED", 3f);
		PlayerController.main.cheatUnlimitedAmmo = true;
		PlayerController.main.inventory.MaxOutAllAmmo();
	}
	public void Cheat_MicroMissileFastLoad()
	{
		UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("MICRO MISSILES UNLOCKED!", 3f);
		PlayerController.main.debugQuickMicroMissiles = true;
	}
	public void Cheat_InstantKill()
	{
		// Sends 99999 damage through the player's normal damage path.
		PlayerController.main.vitalsComponent.TakeDamage(99999, 0, null);
	}
	public void Cheat_GiveAll()
	{
		UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("RECHARGE", 3f);
		PlayerController.main.inventory.MaxOutAllAmmo();
		PlayerController.main.inventory.weaponUnlocked_Boomer = true;
		PlayerController.main.inventory.weaponUnlocked_Magnums = true;
		PlayerController.main.inventory.weaponUnlocked_Waster = true;
		PlayerController.main.inventory.weaponUnlocked_Uzis = true;
		PlayerController.main.inventory.weaponUnlocked_Reaper = true;
		PlayerController.main.inventory.weaponUnlocked_Launcher = true;
		PlayerController.main.inventory.hasBlueKey = true;
		PlayerController.main.inventory.hasGreenKey = true;
		PlayerController.main.inventory.hasRedKey = true;
	}
}
