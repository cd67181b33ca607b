/*
 * Animation-event target: EventRaptorPop calls HeadPop on the HudWeaponRaptor on the same object.
 */
using UnityEngine;

public class RaptorEventReciever : MonoBehaviour
{

    public void EventRaptorPop()
    {
        GetComponent<HudWeaponRaptor>().HeadPop();
    }
}
