/*
 * Animator state behaviour base that holds the Monster its subclasses act on.
 */
using UnityEngine;

public class MonsterAnimationState : StateMachineBehaviour
{
	public Monster monster;
}
