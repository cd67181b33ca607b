using UnityEngine;

// Token: 0x020003D6 RID: 982
public class ArenaController : TriggerAction
{
}
