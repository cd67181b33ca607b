using UnityEngine;

// Token: 0x020003CD RID: 973
public class AiAnimationState : StateMachineBehaviour
{
	// Token: 0x0400146B RID: 5227
	public AiController cont;
}
