using UnityEngine;

// Token: 0x020003D7 RID: 983
public class ArenaSpawner : MonoBehaviour
{
}
