using UnityEngine;

// Token: 0x0200069A RID: 1690
public class ReboundCars : MonoBehaviour
{
    // Token: 0x06002904 RID: 10500 RVA: 0x0015F1ED File Offset: 0x0015D3ED
    private void Start()
    {
        this.startPos = base.transform.localPosition;
    }

    // Token: 0x06002905 RID: 10501 RVA: 0x0015F200 File Offset: 0x0015D400
    private void FixedUpdate()
    {
        if (base.transform.localPosition.z < -1200f)
        {
            base.transform.localPosition = this.startPos;
        }
    }

    // Token: 0x040033AE RID: 13230
    private Vector3 startPos;
}
