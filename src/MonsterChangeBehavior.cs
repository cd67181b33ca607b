/*
 * An animator state behaviour that can stop or start the monster's navigation when the state is
 * entered or left. It can also make the monster track its target on each state update.
 */
using UnityEngine;

public class MonsterChangeBehavior : MonsterAnimationState
{
	public enum StateChangeMonsterBehavior
	{
		Unchanged,
		StopAgent,
		StartAgent
	}

	public StateChangeMonsterBehavior setOnEnter;
	public StateChangeMonsterBehavior setOnExit;
	public bool trackTargetOnUpdate;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SetStates(setOnEnter);
	}

	// OnStateUpdate is called right after Animator.OnAnimatorMove()
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (trackTargetOnUpdate)
		{
			monster.TrackTarget();
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SetStates(setOnExit);
	}

	private void SetStates(StateChangeMonsterBehavior checkSet)
	{
		// Unchanged matches no case and leaves navigation as it is.
		switch (checkSet)
		{
			case StateChangeMonsterBehavior.StopAgent:
				monster.SetNavActive(false);
				break;
			case StateChangeMonsterBehavior.StartAgent:
				monster.SetNavActive(true);
				break;
		}
	}
}
