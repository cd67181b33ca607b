/*
 * Animation-event relay for a HudWeapon, plus a few player-level actions. Weapon events are
 * forwarded to weapon, and sound cues are played from soundCues through the weapon's audio source.
 * Locking and unlocking player movement also changes the depth of field.
 */
using UnityEngine;

public class WeaponEventReciever : MonoBehaviour
{

    public HudWeapon weapon;

    public AudioClip[]    soundCues;

    public void WeaponReady()
    {
        // Only WeaponReady checks weapon for null; the other forwarders require it to be assigned.
        if(weapon)
            weapon.WeaponReady();
    }

    public void EventPlaySoundCue(int cue)
    {
        // cue must be a valid index into soundCues.
        weapon.audioSource.PlayOneShot(soundCues[cue]);
    }

    public void EventClearBlood()
    {
        weapon.EventClearBlood();
    }


    public void EventCleanWeapon()
    {
        weapon.EventCleanWeapon();
    }

    public void LockWeapon()
    {

        weapon.LockWeapon();
    }

    public void UnlockWeapon()
    {

        weapon.UnlockWeapon();
    }

    public void LockPlayerMovement()
    {

        PlayerController.main.playerMoveComponent.LockPlayer();
        // Locking sets depth of field with 0 and true; unlocking sets it with 5 and false.
        PostProcessingManager.main.SetDOF(0f, true);
    }

    public void UnlockPlayerMovement()
    {

        PlayerController.main.playerMoveComponent.FreePlayer();
        PostProcessingManager.main.SetDOF(5f, false);
    }

    public void SelectLastWeapon()
    {

       // The SelectLastWeapon event ends micro missiles on the weapon manager.
       PlayerController.main.weaponManager.EndMicroMissiles();

    }

    public void EventStartSmoke()
    {
        weapon.StartSmoke();
    }

    public void EventStopSmoke()
    {
        weapon.StopSmoke();
    }
}
