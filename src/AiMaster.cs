using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// Token: 0x02000391 RID: 913
public class AiMaster : MonoBehaviour
{
    // Token: 0x060016D8 RID: 5848 RVA: 0x000BED70 File Offset: 0x000BCF70
    private void Awake()
    {
        AiMaster.main = this;
    }

    // Token: 0x060016D9 RID: 5849 RVA: 0x000C4CB3 File Offset: 0x000C2EB3
    public void AddAi(AiController c)
    {
        this.allAi.Add(c);
    }

    // Token: 0x060016DA RID: 5850 RVA: 0x000C4CC1 File Offset: 0x000C2EC1
    public void RemoveAi(AiController c)
    {
        this.allAi.Remove(c);
    }

    // Token: 0x060016DB RID: 5851 RVA: 0x000C4CD0 File Offset: 0x000C2ED0
    public int GetControllerCountByTag(int specialTag)
    {
        int count = 0;
        using (List<AiController>.Enumerator enumerator = this.allAi.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.specialTag == specialTag && enumerator.Current.vitals.isAlive)
                {
                    count++;
                }
            }
        }
        Debug.Log("AiMaster: Checking tag " + specialTag.ToString() + " -- count is " + count.ToString());
        return count;
    }

    // Token: 0x060016DC RID: 5852 RVA: 0x000C4D4C File Offset: 0x000C2F4C
    public int GetAliveAi()
    {
        int aliveCount = 0;
        foreach (AiController aiController in this.allAi)
        {
            if (aiController.vitals.isAlive)
            {
                aliveCount++;
            }
        }
        return aliveCount;
    }

    // Token: 0x060016DD RID: 5853 RVA: 0x000C4DA4 File Offset: 0x000C2FA4
    public void ClearAiByTag(int st)
    {
        using (List<AiController>.Enumerator enumerator = this.allAi.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.specialTag == st)
                {
                    enumerator.Current.gameObject.SetActive(false);
                }
            }
        }
    }

    // Token: 0x060016DE RID: 5854 RVA: 0x000C4E08 File Offset: 0x000C3008
    public AudioClip GetRagdollSound()
    {
        return this.ragdollSounds[UnityEngine.Random.Range(0, this.ragdollSounds.Length)];
    }

    // Token: 0x060016DF RID: 5855 RVA: 0x000C4E20 File Offset: 0x000C3020
    public Transform ApplyElectrocution(SkinnedMeshRenderer meshRenderer, Transform appliedTransform)
    {
        Transform fx = UnityEngine.Object.Instantiate<Transform>(this.fxModifierElectrocute, Vector3.zero, Quaternion.identity);
        ParticleSystem.ShapeModule shape = fx.GetComponent<ParticleSystem>().shape;
        shape.enabled = true;
        shape.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
        shape.skinnedMeshRenderer = meshRenderer;
        fx.parent = appliedTransform;
        fx.localPosition = Vector3.zero;
        fx.localEulerAngles = Vector3.zero;
        fx.localScale = appliedTransform.localScale;
        return fx;
    }

    // Token: 0x060016E0 RID: 5856 RVA: 0x00002B3F File Offset: 0x00000D3F
    private void FixedUpdate()
    {
    }
    public bool debugNoTarget;

    // Token: 0x04001CF1 RID: 7409
    public static AiMaster main;

    // Token: 0x04001CF2 RID: 7410
    public LayerMask maskCanSeePlayer;

    // Token: 0x04001CF3 RID: 7411
    public LayerMask maskCanShootPlayer;

    // Token: 0x04001CF4 RID: 7412
    public LayerMask maskWakeEnemyOnFire;

    // Token: 0x04001CF5 RID: 7413
    public LayerMask maskGoreSprayPoints;

    // Token: 0x04001CF6 RID: 7414
    public LayerMask maskNavMesh;

    // Token: 0x04001CF7 RID: 7415
    public LayerMask maskExplosiveDamage;

    // Token: 0x04001CF8 RID: 7416
    public Transform fxModifierElectrocute;

    // Token: 0x04001CF9 RID: 7417
    public Transform fxGoreStreamerJoint;

    // Token: 0x04001CFA RID: 7418
    public Transform damageNumberPrefab;

    // Token: 0x04001CFB RID: 7419
    public AudioMixer ragdollAudioMixer;

    // Token: 0x04001CFC RID: 7420
    public AudioClip[] ragdollSounds;

    // Token: 0x04001CFD RID: 7421
    private float timeToDistanceCheck;

    // Token: 0x04001CFE RID: 7422
    public List<AiController> allAi = new List<AiController>();

    // Token: 0x04001CFF RID: 7423
    private int currentBatch;
}
