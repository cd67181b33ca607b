using UnityEngine;

// Token: 0x020002ED RID: 749
public class Actor : MonoBehaviour
{
    // Token: 0x06001460 RID: 5216 RVA: 0x000B6F04 File Offset: 0x000B5104
    public int GetSpawnId()
    {
        return Mathf.RoundToInt(base.transform.position.x * 5000f + base.transform.position.y * 5000f + base.transform.position.z * 5000f);
    }

    // Token: 0x06001461 RID: 5217 RVA: 0x00095285 File Offset: 0x00093485
    public int GetActorState()
    {
        return this.actorState;
    }

    // Token: 0x06001462 RID: 5218 RVA: 0x0009528D File Offset: 0x0009348D
    public virtual void SetState(int state)
    {
        this.actorState = state;
    }

    // Token: 0x06001463 RID: 5219 RVA: 0x00095296 File Offset: 0x00093496
    public virtual void ReloadStateFromSave(int state)
    {
        this.actorState = state;
        if (this.actorCanBeReloaded)
        {
            this.ActorReloaded();
        }
    }

    // Token: 0x06001464 RID: 5220 RVA: 0x000952AD File Offset: 0x000934AD
    public virtual void ActorReloaded()
    {
        if (!string.IsNullOrEmpty(this.debugReloadPrompt))
        {
            UiController.main.uiPrompt.AddToUpperStack("ACTORRELOAD: " + this.debugReloadPrompt);
        }
    }

    // Token: 0x04001B11 RID: 6929
    public string debugReloadPrompt = "";

    // Token: 0x04001B12 RID: 6930
    public int actorWorldIndex = -1;

    // Token: 0x04001B13 RID: 6931
    public bool actorCanBeReloaded = true;

    // Token: 0x04001B14 RID: 6932
    private int actorState;
}
