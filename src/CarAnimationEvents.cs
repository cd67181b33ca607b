/*
 * Public hooks, named for animation events, that forward each call to the linked PlayerVehicle by
 * setting its flags or calling its finalize and enable methods.
 */
using UnityEngine;

public class CarAnimationEvents : MonoBehaviour
{
    public PlayerVehicle vehicle;

    public void ExitRoofFinalized()
    {
        vehicle.DeactivateVehicleFinalized();
    }
    public void ActivateAnimComplete()
    {
        vehicle.activateAnimInPlay = false;
    }
    public void StopTakingDamage()
    {
        vehicle.canTakeDamage = false;
    }
    public void StartTakingDamage()
    {
        vehicle.canTakeDamage = true;
    }
    public void DisableInteractive()
    {

    }
    public void EnableInteractive()
    {
        vehicle.EnableInteractives();
    }
}
