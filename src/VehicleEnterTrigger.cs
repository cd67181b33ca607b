/*
 * Entering the vehicle through this trigger starts it from the chosen door and hides the prompt.
 */
using UnityEngine;

public class VehicleEnterTrigger : Interactive
{

    public PlayerVehicle vehicle;
    public bool driverDoor;

    public override void UseInteractive()
    {
        base.UseInteractive();
        vehicle.ActivateVehicle(driverDoor);
        UiController.main.SetShowVehiclePrompt(false);
        StopUsing();
    }
}
