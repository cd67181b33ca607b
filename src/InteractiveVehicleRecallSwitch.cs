/*
 * A reusable switch that destroys every object tagged PlayerCar, spawns a fresh vehicle at the
 * spawn point and plays its recall animation. After nine seconds it returns to the unpressed look
 * and state 0. Its reload override only sets state 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveVehicleRecallSwitch : InteractiveSwitch
{
    public Transform vehiclePrefab;

    public Transform vehicleSpawnLocation;

    public override void ActorReloaded()
    {
        SetState(0);
    }

    public override void UseInteractive()
    {
        // The inherited press saves state 1 and fires the linked triggers, and ResetTimed later
        // puts the state back to 0.
        base.UseInteractive();

        anim.Play("Rig|press");

        RecallVehicle();

        lightObject.gameObject.SetActive(false);

        StartCoroutine(ResetTimed());
    }

    IEnumerator ResetTimed()
    {
        yield return new WaitForSeconds(9f);

        anim.Play("Rig|base");

        SetState(0);

        lightObject.gameObject.SetActive(true);

        StopUsing();
    }

    public void RecallVehicle()
    {
        foreach(GameObject existingVehicle in GameObject.FindGameObjectsWithTag("PlayerCar"))
        {
            Destroy(existingVehicle);
        }

        Transform objUse = Instantiate(vehiclePrefab, vehicleSpawnLocation.position, vehicleSpawnLocation.rotation);

        objUse.GetComponent<PlayerVehicle>().PlayRecallAnimation();
    }
}
