// Token: 0x0200034C RID: 844
public class AiAnimationBigBoyBoom : AiAnimationState
{
}
