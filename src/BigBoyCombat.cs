using UnityEngine;
public class BigBoyCombat : AiCombat
{
    private float predictionAmount = 0.02f;

    private bool missileAttack;

    public LayerMask maskBlockedByEnemies;

    public AiController[] supportedAi = new AiController[5];

    public LineRenderer[] supportedAiTrails;

    public Transform shieldBotPosition;

    private float supportAbilityRange = 15f;

    public bool FiringObstructedByMonsters()
    {
        Vector3 vector = cont.awareness.currentTarget.position - cont.headVector.position;
        float magnitude = vector.magnitude;
        return Physics.SphereCast(new Ray(cont.headVector.position, vector / magnitude), 0.5f, magnitude, maskBlockedByEnemies);
    }

    public override bool StartFire()
    {
        if (!cont.vitals.isAlive)
        {
            return false;
        }

        if (Random.Range(0f, 1f) > 0.7f && CanActivateSupportAbility())
        {
            trackingTarget = true;
            cont.anim.SetTrigger("SupportDrone");
            return true;
        }

        if (fireTriggers.Length == 0 || IsFiringObstructed() || PowerFistObstruct() || (attackChance != 1.0 && Random.Range(0f, 1f) > attackChance))
        {
            return false;
        }

        if (playFireFxOnState)
        {
            for (int i = 0; i < fireFx.Length; i++)
            {
                fireFx[i].Play(true);
            }
        }

        int trigger = GetTrigger();
        trackingTarget = true;
        if (overrideSoundGroupFire.Length != 0 && trigger < overrideSoundGroupFire.Length)
        {
            cont.PlaySoundGroup(overrideSoundGroupFire[trigger]);
        }
        else
        {
            cont.PlaySoundGroup(AiController.AiSoundGroupType.Fire);
        }

        cont.anim.SetTrigger(fireTriggers[trigger]);
        lastFireTrigger = trigger;
        return true;
    }

    public override void FixedUpdateCombat()
    {
        UpdateTrails();
        if (trackingTarget)
        {
            Quaternion to = Quaternion.LookRotation(cont.awareness.currentTarget.position + PlayerController.main.playerMoveComponent.control.velocity * predictionAmount - base.transform.position);
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * trackLookSpeed);
            base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
            PostFixedUpdateCombat();
        }
    }

    public override void Fire(Transform target, Transform sender, int fireIndex, int attackInt)
    {
        for (int i = 0; i < fireCount; i++)
        {
            Transform[] array = projectileFirePoints;
            foreach (Transform transform in array)
            {
                Transform transform2 = PoolManager.main.Spawn(projectilePrefab, transform.position, transform.rotation);
                transform2.GetComponent<Projectile>().sender = sender;
                if ((bool)target && trackTargetOnUse && (bool)target && trackTargetOnUse)
                {
                    Vector3 velocity = PlayerController.main.playerMoveComponent.control.velocity;
                    transform2.LookAt(target.position + velocity * predictionAmount);
                }

                if (spread != 0f)
                {
                    float x = Random.Range(0f - spread, spread);
                    float y = Random.Range(0f - spread, spread);
                    float z = Random.Range(0f - spread, spread);
                    transform2.eulerAngles += new Vector3(x, y, z);
                }
            }
        }
    }

    public void MissileFire(Transform target, Transform sender, int fireIndex)
    {
        for (int i = 0; i < 3; i++)
        {
            float x = Random.Range(-1f, 1f);
            float z = Random.Range(-1f, 1f);
            Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, base.transform.position + new Vector3(x, 1f, z), Quaternion.identity);
            transform.GetComponent<Projectile>().sender = sender;
            transform.GetComponent<JackedBruteMiniMissile>().SetTarget(cont.awareness.currentTarget);
        }
    }

    public override void End()
    {
        cont.vitals.ResetPainTriggers();
        base.End();
    }

    public bool CanActivateSupportAbility()
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] != null && !supportedAi[i].vitals.isAlive)
            {
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                return false;
            }
        }

        Collider[] array = Physics.OverlapSphere(base.transform.position, supportAbilityRange);
        int num = 0;
        int num2 = 0;
        while (num < array.Length)
        {
            AiController component = array[num].GetComponent<AiController>();
            if (!component || !component.vitals.isAlive || component == cont || (bool)component.combat.GetComponent<BigBoyCombat>())
            {
                num++;
                continue;
            }

            num2++;
            num++;
        }

        return num2 > 2;
    }

    public void ActivateSupportAbility()
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] != null && !supportedAi[i].vitals.isAlive)
            {
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                return;
            }
        }

        Collider[] array = Physics.OverlapSphere(base.transform.position, supportAbilityRange);
        int num = 0;
        while (num < array.Length)
        {
            AiController component = array[num].GetComponent<AiController>();
            if (!component || !component.vitals.isAlive || component == cont || (bool)component.combat.GetComponent<BigBoyCombat>())
            {
                num++;
                continue;
            }

            for (int j = 0; j < supportedAi.Length; j++)
            {
                if (supportedAi[j] == null)
                {
                    AiController component2 = array[num].GetComponent<AiController>();
                    supportedAi[j] = component2;
                    component2.vitals.SetProtected(cont);
                    break;
                }
            }

            num++;
        }
    }

    public void RemoveProtected(AiController c)
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] == c)
            {
                supportedAi[i] = null;
                break;
            }
        }
    }

    private void UpdateTrails()
    {
        bool flag = false;
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] != null && Vector3.Distance(base.transform.position, supportedAi[i].transform.position) > supportAbilityRange)
            {
                supportedAi[i].vitals.SetProtected(null);
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                flag = true;
                supportedAiTrails[i].SetPosition(0, shieldBotPosition.position);
                supportedAiTrails[i].SetPosition(1, supportedAi[i].headVector.position);
            }
            else
            {
                supportedAiTrails[i].SetPosition(0, base.transform.position);
                supportedAiTrails[i].SetPosition(1, base.transform.position);
            }
        }

        shieldBotPosition.localPosition = Vector3.Lerp(shieldBotPosition.localPosition, new Vector3(0f, flag ? 3.757f : 2f, 0f), 2f * Time.deltaTime);
        float num = (flag ? 1f : 0f);
        shieldBotPosition.localScale = Vector3.Lerp(shieldBotPosition.localScale, new Vector3(num, num, num), 2f * Time.deltaTime);
    }
}
