/*
 * Animation-event relay: each public method calls the method of the same name on the assigned
 * HudWeaponSsg, which must be set before events fire.
 */
using UnityEngine;

public class SsgEventReciever : MonoBehaviour
{

    public HudWeaponSsg ssg;

    public void WeaponReady()
    {

        ssg.WeaponReady();

    }

    public void EventClearBlood()
    {
        ssg.EventClearBlood();
    }


    public void EventCleanWeapon()
    {
        ssg.EventCleanWeapon();
    }

    public void LockWeapon()
    {

        ssg.LockWeapon();
    }

    public void UnlockWeapon()
    {

        ssg.UnlockWeapon();
    }
}
