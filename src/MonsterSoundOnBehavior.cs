/*
 * An animator state behaviour that plays one random clip through the monster's audio source on
 * entering the state and another on leaving. An empty list plays nothing.
 */
using UnityEngine;

public class MonsterSoundOnBehavior : MonsterAnimationState
{

	public AudioClip[] soundOnEnter;
	public AudioClip[] soundOnExit;
		
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(soundOnEnter.Length == 0) { return; }
		monster.audioSource.PlayOneShot(soundOnEnter[Random.Range(0, soundOnEnter.Length)]);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (soundOnExit.Length == 0) { return; }
		monster.audioSource.PlayOneShot(soundOnExit[Random.Range(0, soundOnExit.Length)]);
	}
}
