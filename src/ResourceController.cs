using System;
using UnityEngine;

// Token: 0x020006C6 RID: 1734
public class ResourceController : MonoBehaviour
{
    // Token: 0x06002A9D RID: 10909 RVA: 0x00168BE4 File Offset: 0x00166DE4
    private void Awake()
    {
        ResourceController.main = this;
    }

    // Token: 0x06002A9E RID: 10910 RVA: 0x00168BEC File Offset: 0x00166DEC
    public Transform GetAi(AiSpawner.Type t)
    {
        foreach (ResourceController.AiResource aiResource in this.resourcesAi)
        {
            if (aiResource.type == t)
            {
                return aiResource.transform;
            }
        }
        return null;
    }

    // Token: 0x06002A9F RID: 10911 RVA: 0x00168C40 File Offset: 0x00166E40
    public Transform GetItem(ItemSpawner.Type t)
    {
        foreach (ResourceController.ItemResource itemResource in this.resourcesItems)
        {
            if (itemResource.type == t)
            {
                return itemResource.transform;
            }
        }
        return null;
    }

    // Token: 0x04003482 RID: 13442
    public static ResourceController main;

    // Token: 0x04003483 RID: 13443
    public ResourceController.AiResource[] resourcesAi;

    // Token: 0x04003484 RID: 13444
    public ResourceController.ItemResource[] resourcesItems;

    // Token: 0x020006C7 RID: 1735
    [Serializable]
    public class AiResource
    {
        // Token: 0x04003485 RID: 13445
        public AiSpawner.Type type;

        // Token: 0x04003486 RID: 13446
        public Transform transform;
    }

    // Token: 0x020006C8 RID: 1736
    [Serializable]
    public class ItemResource
    {
        // Token: 0x04003487 RID: 13447
        public ItemSpawner.Type type;

        // Token: 0x04003488 RID: 13448
        public Transform transform;
    }
}
