using UnityEngine;

// Token: 0x020001DA RID: 474
public class AiEventReceiver : MonoBehaviour
{
    // Token: 0x06000DEA RID: 3562 RVA: 0x00074999 File Offset: 0x00072B99
    private void Awake()
    {
        if (this.overrideController != null)
        {
            this.cont = this.overrideController;
            return;
        }
        this.cont = base.GetComponent<AiController>();
    }

    // Token: 0x06000DEB RID: 3563 RVA: 0x000749C1 File Offset: 0x00072BC1
    public void EventStartTracking()
    {
        if (this.cont)
        {
            this.cont.combat.trackingTarget = true;
        }
    }

    // Token: 0x06000DEC RID: 3564 RVA: 0x000749E1 File Offset: 0x00072BE1
    public void EventStopTracking()
    {
        if (this.cont)
        {
            this.cont.combat.trackingTarget = false;
        }
    }

    // Token: 0x06000DED RID: 3565 RVA: 0x00074A01 File Offset: 0x00072C01
    public void EventAttack(int getInt)
    {
        if (this.cont)
        {
            this.cont.combat.FinalizeAttack(getInt);
        }
    }

    // Token: 0x06000DEE RID: 3566 RVA: 0x00074A21 File Offset: 0x00072C21
    public void EventMelee()
    {
        if (this.cont)
        {
            this.cont.combat.FinalizeMelee();
        }
    }

    // Token: 0x06000DEF RID: 3567 RVA: 0x00074A40 File Offset: 0x00072C40
    public void EventPlaySoundGroup(int group)
    {
        AiController.AiSoundGroupType type = (AiController.AiSoundGroupType)group;
        if (this.cont)
        {
            this.cont.PlaySoundGroup(type);
        }
    }

    // Token: 0x06000DF0 RID: 3568 RVA: 0x00074A6C File Offset: 0x00072C6C
    public void EventStomp(float shakeCamera)
    {
        if (this.cont)
        {
            this.cont.Stomp(shakeCamera);
        }
    }

    // Token: 0x06000DF1 RID: 3569 RVA: 0x00074A87 File Offset: 0x00072C87
    public void EventGrizzlerFlame()
    {
        if (this.cont)
        {
            this.cont.GetComponent<GrizzlerCombat>().ActivateFlamethrower();
        }
    }

    // Token: 0x06000DF2 RID: 3570 RVA: 0x00074AA7 File Offset: 0x00072CA7
    public void EventLeaperElectricAttack()
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.AbilityLeaperElectricRing, base.transform.position, Quaternion.identity);
    }

    // Token: 0x06000DF3 RID: 3571 RVA: 0x00074AC0 File Offset: 0x00072CC0
    public void EventSlothStomp()
    {
        if (this.cont)
        {
            this.cont.Stomp(4f);
        }
    }

    // Token: 0x06000DF4 RID: 3572 RVA: 0x00074ADB File Offset: 0x00072CDB
    public void EventPop()
    {
        if (this.cont)
        {
            this.cont.GetComponent<GangsterMechVitals>().Pop();
        }
    }

    // Token: 0x06000DF5 RID: 3573 RVA: 0x00074AFB File Offset: 0x00072CFB
    public void EventExplode()
    {
        if (this.cont)
        {
            this.cont.GetComponent<GangsterMechVitals>().Explode();
        }
    }

    // Token: 0x06000DF6 RID: 3574 RVA: 0x00074B1B File Offset: 0x00072D1B
    public void EventEnableCollision()
    {
        if (this.cont)
        {
            this.cont.SetCollisionActive(true);
        }
    }

    // Token: 0x06000DF7 RID: 3575 RVA: 0x00074B32 File Offset: 0x00072D32
    public void EventDisableCollision()
    {
        if (this.cont)
        {
            this.cont.SetCollisionActive(false);
        }
    }

    // Token: 0x06000DF8 RID: 3576 RVA: 0x00074B4A File Offset: 0x00072D4A
    public void EventStartBeamCharge()
    {
        if (this.cont.GetComponent<RipperCombat>())
        {
            this.cont.GetComponent<RipperCombat>().StartBeamCharge();
            return;
        }
        this.cont.GetComponent<MuttonCombat>().StartBeamCharge();
    }

    // Token: 0x06000DF9 RID: 3577 RVA: 0x00074B7A File Offset: 0x00072D7A
    public void EventStartBeam()
    {
        if (this.cont.GetComponent<RipperCombat>())
        {
            this.cont.GetComponent<RipperCombat>().StartBeam();
            return;
        }
        this.cont.GetComponent<MuttonCombat>().StartBeam();
    }

    // Token: 0x06000DFA RID: 3578 RVA: 0x00074BAA File Offset: 0x00072DAA
    public void EventStopBeam()
    {
        if (this.cont.GetComponent<RipperCombat>())
        {
            this.cont.GetComponent<RipperCombat>().StopBeam();
            return;
        }
        this.cont.GetComponent<MuttonCombat>().StopBeam();
    }

    // Token: 0x06000DFB RID: 3579 RVA: 0x00074BDA File Offset: 0x00072DDA
    public void EventRipperCharge()
    {
        if (this.cont)
        {
            this.cont.GetComponent<RipperCombat>().ChargeShotStart();
        }
    }

    // Token: 0x06000DFC RID: 3580 RVA: 0x00074BF9 File Offset: 0x00072DF9
    public void EventThrust(float amount)
    {
        if (this.cont)
        {
            this.cont.GetComponent<AiThruster>().Thrust(amount);
        }
    }

    // Token: 0x06000DFD RID: 3581 RVA: 0x00074C19 File Offset: 0x00072E19
    public void EventEndThrustForced()
    {
        if (this.cont)
        {
            this.cont.GetComponent<AiThruster>().EndThrustForced();
        }
    }

    // Token: 0x06000DFE RID: 3582 RVA: 0x00074C39 File Offset: 0x00072E39
    public void EventEndThrustTracking()
    {
        if (this.cont)
        {
            this.cont.GetComponent<AiThruster>().EndThrustTracking();
        }
    }

    // Token: 0x06000DFF RID: 3583 RVA: 0x00074C59 File Offset: 0x00072E59
    public void EventLassieJump(float amount)
    {
        if (this.cont)
        {
            this.cont.GetComponent<LassieCombat>().Thrust(amount);
        }
    }

    // Token: 0x06000E00 RID: 3584 RVA: 0x00074C79 File Offset: 0x00072E79
    public void EventLassieSuicideRun()
    {
        if (this.cont)
        {
            this.cont.GetComponent<LassieVitals>().BeginSuicideRun();
        }
    }

    // Token: 0x06000E01 RID: 3585 RVA: 0x00074C99 File Offset: 0x00072E99
    public void EventRocketJunkieThrust(float amount)
    {
        if (this.cont)
        {
            this.cont.GetComponent<RocketJunkieCombat>().Thrust(amount);
        }
    }

    // Token: 0x06000E02 RID: 3586 RVA: 0x00074CB9 File Offset: 0x00072EB9
    public void EventHeadshotThrust()
    {
        if (this.cont)
        {
            this.cont.GetComponent<RocketJunkieCombat>().Thrust(100f);
        }
    }

    // Token: 0x06000E03 RID: 3587 RVA: 0x00074CD9 File Offset: 0x00072ED9
    public void EventStarAttack()
    {
        if (this.cont)
        {
            this.cont.GetComponent<ShadowStarAttack>().Fire();
        }
    }

    // Token: 0x06000E04 RID: 3588 RVA: 0x00074CF9 File Offset: 0x00072EF9
    public void EventClopsDropGuns()
    {
        if (this.cont)
        {
            this.cont.PlaySoundGroup(AiController.AiSoundGroupType.FireAlt);
        }
    }

    // Token: 0x06000E05 RID: 3589 RVA: 0x00074D10 File Offset: 0x00072F10
    public void EventInstantGib()
    {
        if (this.cont)
        {
            this.cont.vitals.Gib();
        }
    }

    // Token: 0x06000E06 RID: 3590 RVA: 0x00074AA7 File Offset: 0x00072CA7
    public void EventClopsLegPop()
    {
    }

    // Token: 0x06000E07 RID: 3591 RVA: 0x00074AA7 File Offset: 0x00072CA7
    public void EventClopsArmPop()
    {
    }

    // Token: 0x06000E08 RID: 3592 RVA: 0x00074D2F File Offset: 0x00072F2F
    public void MuttonFireMissileLeft()
    {
        if (this.cont)
        {
            this.cont.GetComponent<MuttonCombat>().MuttonMissileFireLeft();
        }
    }

    // Token: 0x06000E09 RID: 3593 RVA: 0x00074D4F File Offset: 0x00072F4F
    public void MuttonFireMissileRight()
    {
        if (this.cont)
        {
            this.cont.GetComponent<MuttonCombat>().MuttonMissileFireRight();
        }
    }

    // Token: 0x06000E0A RID: 3594 RVA: 0x00074D6F File Offset: 0x00072F6F
    public void EventThugShotgunCharge()
    {
        foreach (ParticleSystem particleSystem in this.particleSystems)
        {
            particleSystem.Play(true);
        }
    }

    // Token: 0x06000E0B RID: 3595 RVA: 0x00074D9D File Offset: 0x00072F9D
    public void EventTitanSupportDrone()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<BigBoyCombat>().ActivateSupportAbility();
        }
    }

    // Token: 0x06000E0C RID: 3596 RVA: 0x00074D3A File Offset: 0x00072F3A
    public void EventDaddyFireGrenade()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<DaddyCombat>().FireGrenade();
        }
    }

    // Token: 0x06000E0D RID: 3597 RVA: 0x00074AA7 File Offset: 0x00072CA7
    public void EventThugShotgunnerShieldActivate()
    {
    }

    // Token: 0x06000E0E RID: 3598 RVA: 0x00074DC1 File Offset: 0x00072FC1
    public void EventSynMechSpawnBot()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<SynMechCombat>().SpawnSpiderbot();
        }
    }

    // Token: 0x06000E0F RID: 3599 RVA: 0x00074DE5 File Offset: 0x00072FE5
    public void EventSynMechFireLaser()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<SynMechCombat>().FireLaser();
        }
    }

    // Token: 0x06000E10 RID: 3600 RVA: 0x00074E09 File Offset: 0x00073009
    public void EventSplitFireBeam()
    {
        this.particleSystems[0].Play();
        this.particleSystems[1].Play();
    }

    // Token: 0x06000E11 RID: 3601 RVA: 0x00074E27 File Offset: 0x00073027
    public void EventPlayParticleSystem(int getInt)
    {
        this.particleSystems[getInt].Play();
    }

    // Token: 0x06000E12 RID: 3602 RVA: 0x00074E61 File Offset: 0x00073061
    public void EventWake()
    {
        if (this.cont)
        {
            this.cont.awareness.AllowSearch();
        }
    }

    // Token: 0x06000E13 RID: 3603 RVA: 0x00074E7B File Offset: 0x0007307B
    public void EventStopElectro()
    {
        if (this.cont)
        {
            this.cont.vitals.StopElectro();
        }
    }

    // Token: 0x06000E14 RID: 3604 RVA: 0x00074E9B File Offset: 0x0007309B
    public void EventActivateShield()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<SynMechCombat>().EventActivateShield();
        }
    }

    // Token: 0x06000E15 RID: 3605 RVA: 0x00074EBF File Offset: 0x000730BF
    public void EventDeactivateShield()
    {
        if (this.cont)
        {
            this.cont.combat.GetComponent<SynMechCombat>().EventDeactivateShield();
        }
    }

    // Token: 0x04000C3A RID: 3130
    private AiController cont;

    // Token: 0x04000C3B RID: 3131
    public AiController overrideController;

    // Token: 0x04000C3C RID: 3132
    public float[] floats;

    // Token: 0x04000C3D RID: 3133
    public ParticleSystem[] particleSystems;

    // Token: 0x04000C3E RID: 3134
    public AudioSource[] audioSources;
}
