using UnityEngine;

// Token: 0x02000359 RID: 857
public class AiGrizzlerHead : MonoBehaviour
{
    // Token: 0x06001578 RID: 5496 RVA: 0x00002B3F File Offset: 0x00000D3F
    private void Start()
    {
    }

    // Token: 0x06001579 RID: 5497 RVA: 0x00002B3F File Offset: 0x00000D3F
    private void Update()
    {
    }
}
