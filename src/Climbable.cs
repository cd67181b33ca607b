/*
 * Turns a trigger volume into a ladder. A player entering on foot is handed to the movement
 * component's climb mode and snapped to the ladder's horizontal centre, then nudged one unit along
 * its forward axis. While this is the player's current climbable, vertical input moves them at 10
 * units per second between the box collider's bottom and top. A random step sound plays every 0.2
 * seconds of movement. ExitClimbable starts a 0.2-second lockout so the player is not pulled
 * straight back on.
 */
using System;
using UnityEngine;

public class Climbable : MonoBehaviour {

    float exitLadderCooldown;
    float ladderClimbSoundCooldown = 0.2f;
    public AudioClip[] ladderClimbSounds;

	void OnTriggerEnter(Collider other)
	{
        if(exitLadderCooldown > 0)
            return;

        if(other.tag != "Player")
			return;

		if(PlayerController.main.currentVehicle != null)
			return;

		PlayerController.main.playerMoveComponent.EnterClimbable(this);
		PlayerController.main.transform.position = new Vector3(transform.position.x, PlayerController.main.transform.position.y, transform.position.z);
		PlayerController.main.transform.position += transform.forward;
	}

	public void ExitClimbable()
	{
		exitLadderCooldown = 0.2f;
	}

	bool InUse()
	{
		if(PlayerController.main.playerMoveComponent.currentClimbable == this)
			return true;
		return false;
	}

    void FixedUpdate()
    {
        if (exitLadderCooldown > 0)
            exitLadderCooldown -= Time.deltaTime;
    }

	public void Update () 
	{
		if(!InUse())
			return;

        // Limits use only size.y around the transform position and ignore the collider centre and
        // scale. For example, height 4 at y 10 gives limits of 8 and 12.
        float upY = transform.position.y + GetComponent<BoxCollider>().size.y / 2;
        float downY = transform.position.y - GetComponent<BoxCollider>().size.y / 2;

		if(InputController.main.GetInputVerticalAxis() > 0 && PlayerController.main.transform.position.y < upY)
		{
            ladderClimbSoundCooldown -= Time.deltaTime;
			PlayerController.main.transform.localPosition += new Vector3(0, 10*Time.deltaTime, 0); 
        }
		else if(InputController.main.GetInputVerticalAxis() < 0 && PlayerController.main.transform.position.y > downY)
		{
            ladderClimbSoundCooldown -= Time.deltaTime;
			PlayerController.main.transform.localPosition -= new Vector3(0, 10*Time.deltaTime, 0);
        }

        if (ladderClimbSoundCooldown < 0)
        {
            ladderClimbSoundCooldown = 0.2f;
            PlayerController.main.playerMoveComponent.audioSource.PlayOneShot(ladderClimbSounds[UnityEngine.Random.Range(0, ladderClimbSounds.Length)]);
        }

    }
}
