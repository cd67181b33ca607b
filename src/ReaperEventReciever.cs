/*
 * Animation-event relay: each public method calls the method of the same name on the assigned
 * HudWeaponReaper, so reaper must be set before any of these events fires.
 */
using UnityEngine;

public class ReaperEventReciever : MonoBehaviour
{

    public HudWeaponReaper reaper;

    public void WeaponReady()
    {

        reaper.WeaponReady();

    }

    public void EventClearBlood()
    {
        reaper.EventClearBlood();
    }


    public void EventCleanWeapon()
    {
        reaper.EventCleanWeapon();
    }

    public void LockWeapon()
    {

        reaper.LockWeapon();
    }

    public void UnlockWeapon()
    {

            reaper.UnlockWeapon();
    }
}
