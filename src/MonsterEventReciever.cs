/*
 * Relays animation events to monster methods. Fire points A and B map to indices 0 and 1, and the
 * brute's left and right air attacks map to points 0 and 1.
 */
using UnityEngine;

public class MonsterEventReciever : MonoBehaviour
{
	public Monster monster;
	public JackedBrute jackedBrute;

	public void EventAttack()
	{
		monster.FinalizeAttack(0);
	}

	public void EventAttackPointA()
	{
		monster.FinalizeAttack(0);
	}

	public void EventAttackPointB()
	{
		monster.FinalizeAttack(1);
	}

	public void EventMelee()
	{
		monster.MeleeTarget();
	}

	public void EventSoundMelee()
	{

	}

	public void EventSoundFire()
	{

	}

	public void EventJackedBruteAirAttackLeft()
	{
		jackedBrute.AirAttack(0);
	}

	public void EventJackedBruteAirAttackRight()
	{
		jackedBrute.AirAttack(1);
	}

}
