// Token: 0x020003DF RID: 991
public class DaddyVitals : AiVitals
{
}
