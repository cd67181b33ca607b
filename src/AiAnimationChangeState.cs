using UnityEngine;

// Token: 0x020003CE RID: 974
public class AiAnimationChangeState : AiAnimationState
{
	// Token: 0x06001443 RID: 5187 RVA: 0x00008884 File Offset: 0x00006A84
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	// Token: 0x06001444 RID: 5188 RVA: 0x00008884 File Offset: 0x00006A84
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	// Token: 0x06001445 RID: 5189 RVA: 0x0009949C File Offset: 0x0009769C
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName(stateOnExitValidState))
		{
			return;
		}
		if (resetAllVitalsStates)
		{
			cont.vitals.ResetAllTriggers();
		}
		if (cont.behavior.currentModule != null)
		{
			cont.behavior.currentModule.End();
		}
		if (cont.vitals.isFlinching)
		{
			cont.vitals.isFlinching = false;
		}
		cont.behavior.NextState(currentStateType);
	}

	// Token: 0x0400146C RID: 5228
	public AiBehavior.AiState currentStateType;

	// Token: 0x0400146D RID: 5229
	public string stateOnExitValidState = "chase";

	// Token: 0x0400146E RID: 5230
	public bool resetAllVitalsStates;
}
