/*
 * Base pooled projectile. On enable it resets its per-shot state and rolls a jittered speed. Each
 * frame Update ages it and either times it out or calls Fly, which moves it along its local
 * forward axis, eases in a random spread and can home on the player. Collisions go through
 * ConfirmHit, which branches on the hit object's tag to damage enemies, destructables or the
 * player, or to bounce off walls, then calls Hit and may Kill. Subclasses change behaviour through
 * the virtual hooks.
 */
using UnityEngine;
using UnityEngine.Video;

public class Projectile : MonoBehaviour
{
    public int speed = 19;
    public int projectileDamage = 25;
    public float lifespan = 30f;
    public bool removeOnHit = true;
    private float speedMultiplySkill0 = 0.6f;
    private float speedMultiplySkill1 = 0.8f;
    private float speedMultiplySkill2 = 1f;
    private float speedMultiplySkill3 = 2f;
    public bool canTriggerSwitches;
    public Transform sender;
    public float speedJitter;
    [HideInInspector]
    public float currentLifespan;
    public float instanceSpeed;
    public bool destroyInstanceOnHit;
    public float randomFlySpread;
    /// <summary>
    /// Grows from 0 toward 1 after enable, so the random spread eases in instead of turning the
    /// projectile at full rate at once.
    /// </summary>
    private float randomFlySpreadMultiplier;
    private Vector3 randomFlySpreadVec;
    public int deflectCount;
    private int currentDeflects;
    public bool affectedByDifficulty;
    public float homingTrackSpeed;
    public bool spawnWallHitOnTarget;
    public bool dealsFireDamage;
    public bool passThroughEnemies;
    public bool ripperProjectile;
    public PoolManager.PoolObject wallHitFx = PoolManager.PoolObject.HitWall;
    public PoolManager.PoolObject ripperActivateFx;
    public bool debugCheckPlayerHit;
    public bool spawnEffectOnTimeout;
    /// <summary>
    /// Returns instanceSpeed unchanged for the player's own shots. Other shots are scaled by the
    /// player's currentSkill, so 19 at skill 0 gives 11.4; skills outside 0 to 3 leave the speed
    /// unscaled.
    /// </summary>
    public float AdjustSpeedOnSkill()
    {
        if (sender == PlayerController.main.transform)
        {
            return instanceSpeed;
        }
        switch (PlayerController.main.currentSkill)
        {
            case 0:
                return instanceSpeed * speedMultiplySkill0;
            case 1:
                return instanceSpeed * speedMultiplySkill1;
            case 2:
                return instanceSpeed * speedMultiplySkill2;
            case 3:
                return instanceSpeed * speedMultiplySkill3;
            default:
                break;
        }
        return instanceSpeed;
    }
    private void OnEnable()
    {
        if (PlayerController.main && PlayerController.main.GetComponent<Collider>() && GetComponent<Collider>())
        {
            Physics.IgnoreCollision(GetComponent<Collider>(), PlayerController.main.GetComponent<Collider>());
        }
        // Kill disables the collider, so a reused pooled instance must turn it back on.
        GetComponent<Collider>().enabled = true;
        currentLifespan = 0f;
        // PostEnable runs before instanceSpeed and the spread are rerolled below, so overrides see
        // the previous shot's values of those fields.
        PostEnable();
        instanceSpeed = speed + UnityEngine.Random.Range(-speedJitter, speedJitter);
        randomFlySpreadMultiplier = 0f;
        randomFlySpreadVec = new Vector3(UnityEngine.Random.Range(0f, randomFlySpread), UnityEngine.Random.Range(-randomFlySpread, randomFlySpread), UnityEngine.Random.Range(-randomFlySpread, randomFlySpread));
        currentDeflects = 0;
    }
    public virtual void PostEnable()
    { }
    private void Update()
    {
        currentLifespan += Time.deltaTime;
        // Once the lifespan is exceeded, Timeout runs instead of Fly.
        if (currentLifespan > lifespan)
        {
            Timeout();
        }
        else
        {
            Fly();
        }
    }
    public virtual void Timeout()
    {
        Kill(false);
    }
    public Vector3 GetSpeedVector()
    {
        return Vector3.forward * GetMultipliedSpeed() * Time.deltaTime;
    }
    /// <summary>
    /// Scales instanceSpeed by GameSkill.currentSkill when affectedByDifficulty is set; 19 at skill
    /// 3 becomes 34.2 units per second, and unknown skills keep the base speed.
    /// </summary>
    public float GetMultipliedSpeed()
    {
        float multipliedSpeed = instanceSpeed;
        if (affectedByDifficulty)
        {
            switch (GameSkill.currentSkill)
            {
                case 0:
                    multipliedSpeed *= 0.8f;
                    break;
                case 1:
                    multipliedSpeed *= 1f;
                    break;
                case 2:
                    multipliedSpeed *= 1.3f;
                    break;
                case 3:
                    multipliedSpeed *= 1.8f;
                    break;
                case 4:
                    multipliedSpeed *= 2f;
                    break;
            }
        }
        return multipliedSpeed;
    }
    public virtual void Fly()
    {
        // Checks the inspector speed, not instanceSpeed, so speed 0 keeps the projectile still
        // even with jitter.
        if (speed != 0)
        {
            var speedVector = GetSpeedVector();
            transform.Translate(speedVector);
            // Adds 3 per second, so the spread reaches full strength in about a third of a second
            // and then stops growing.
            if (randomFlySpreadMultiplier < 1.0)
                randomFlySpreadMultiplier += 3f * Time.deltaTime;
            if (randomFlySpread != 0f)
                transform.eulerAngles += randomFlySpreadVec * randomFlySpreadMultiplier * Time.deltaTime;
            // Homing always turns toward the player.
            if (GetHomingTrackSpeed() != 0f)
                Track();
        }
    }
    private float GetHomingTrackSpeed()
    {
        return homingTrackSpeed;
    }
    public void Track()
    {
        var rotation = Quaternion.LookRotation(PlayerController.main.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * GetHomingTrackSpeed());
    }
    public virtual void PostCreateHit(Transform hit, Vector3 normal)
    { }
    public virtual void OnCollisionEnter(Collision c)
    {
        if (c.transform == sender)
            return;
        ConfirmHit(c.transform, c.contacts[0].point, c.contacts[0].normal);
    }
    public virtual void PlayEnemyHitFx(Transform hitObject, Vector3 hitPoint)
    {
        PoolManager.main.Spawn(hitObject.GetComponent<AiVitals>().fxHit, hitPoint, Quaternion.identity);
    }
    /// <summary>
    /// Scales projectileDamage by difficulty and rounds it; 25 at skill 2 is 37.5, which RoundToInt
    /// takes to 38. The result is at least 1.
    /// </summary>
    public virtual int GetProjectileDamage()
    {
        float damage = projectileDamage;
        if (affectedByDifficulty)
        {
            switch (GameSkill.currentSkill)
            {
                case 0:
                    damage *= 0.8f;
                    break;
                case 1:
                    damage *= 1f;
                    break;
                case 2:
                    damage *= 1.5f;
                    break;
                case 3:
                    damage *= 2.3f;
                    break;
                case 4:
                    damage *= 6.66f;
                    break;
            }
        }
        int roundedDamage = Mathf.RoundToInt(damage);
        if (roundedDamage < 1)
        {
            roundedDamage = 1;
        }

        return roundedDamage;
    }
    public virtual void ConfirmHit(Transform hitObject, Vector3 hitPoint, Vector3 hitNormal)
    {
        var didHitEnemy = false;
        var doKillProjectile = false;
        // When an enemy's shot hits an enemy, it deals a sixth of the scaled damage, so 38 becomes
        // round(6.33) = 6.
        var damageDivider = 6;
        if (hitObject.tag == "Enemy")
        {
            // Returns before Hit or Kill, so the projectile keeps flying and has no effect on the
            // enemy.
            if (passThroughEnemies)
                return;
            didHitEnemy = true;
            // Spawns either the wall effect or the enemy's own hit effect, and skips the enemy
            // effect while the enemy is burning.
            if (spawnWallHitOnTarget)
                PoolManager.main.Spawn(wallHitFx, hitPoint, Quaternion.identity);
            else if (!hitObject.GetComponent<AiVitals>().isOnFire)
                PlayEnemyHitFx(hitObject, hitPoint);
            // Damage needs a sender, but HitEnemy below runs either way.
            if (sender != null)
            {
                if (dealsFireDamage)
                    hitObject.GetComponent<AiVitals>().TakeDamageFire(sender.tag == "Enemy" ? Mathf.RoundToInt(GetProjectileDamage() / (float)damageDivider) : GetProjectileDamage(), sender, transform.position);
                else
                    hitObject.GetComponent<AiVitals>().TakeDamage(sender.tag == "Enemy" ? Mathf.RoundToInt(GetProjectileDamage() / (float)damageDivider) : GetProjectileDamage(), sender, transform.position);
            }
            HitEnemy(hitObject.GetComponent<AiController>());
            doKillProjectile = true;
        }
        else if (hitObject.tag == "Destructable")
        {
            // Destructables take unscaled projectileDamage, and enemy shots count only if the
            // destructable opts in. This branch never marks the projectile for removal.
            if (sender != null && (sender.tag != "Enemy" || (sender.tag == "Enemy" && hitObject.GetComponent<Destructable>().takeDamageFromEnemyProjecitles)))
                hitObject.GetComponent<Destructable>().TakeDamage(projectileDamage, sender);
        }
        else if (hitObject.tag == "Player" && sender != PlayerController.main.transform)
        {
            // In a vehicle, the vehicle takes the damage and the projectile is deactivated
            // directly, which skips Hit, HitPlayer and Kill.
            if (PlayerController.main.currentVehicle != null)
            {
                PlayerController.main.currentVehicle.TakeDamage(GetProjectileDamage());
                PoolManager.main.Spawn(wallHitFx, transform.position, Quaternion.identity);
                gameObject.SetActive(false);
                return;
            }
            if (spawnWallHitOnTarget)
                PoolManager.main.Spawn(wallHitFx, hitPoint, Quaternion.identity);
            hitObject.GetComponent<PlayerController>().vitalsComponent.TakeDamage(GetProjectileDamage(), -1, transform);
            HitPlayer();
            if (!passThroughEnemies)
                doKillProjectile = true;
        }
        else if (hitObject.gameObject.layer != 18)
        {
            // With deflectCount 2, the shot reflects on its first two wall hits and is marked for
            // removal on the third. With deflectCount 0 it is marked on the first hit.
            doKillProjectile = currentDeflects >= deflectCount;
            var hitFx = PoolManager.main.Spawn(wallHitFx, hitPoint, Quaternion.identity);
            if (hitFx)
                hitFx.eulerAngles = Quaternion.LookRotation(hitNormal).eulerAngles;
            PostCreateHit(hitFx, hitNormal);
            if (!doKillProjectile)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.Reflect(transform.forward, hitNormal));
                currentDeflects++;
            }
        }
        // Hit runs for every branch that reaches this point, even when the projectile survives.
        Hit(hitObject);
        if (removeOnHit && doKillProjectile)
            Kill(didHitEnemy);
    }
    public virtual void Kill(bool didHitEnemy)
    {
        // The collider is disabled first so that no further contacts arrive.
        GetComponent<Collider>().enabled = false;
        // This effect spawns on every Kill, hits included, not only on timeouts.
        if (spawnEffectOnTimeout)
        {
            PoolManager.main.Spawn(wallHitFx, transform.position, Quaternion.identity);
        }
        // A ripper shot that is removed after hitting an enemy spawns its activation effect and
        // stays active with its collider off. Otherwise the object is destroyed or deactivated for
        // reuse.
        if (didHitEnemy && ripperProjectile)
        {
            if (ripperActivateFx != PoolManager.PoolObject.NONE)
                PoolManager.main.Spawn(ripperActivateFx, transform.position, Quaternion.identity);
        }
        else if (destroyInstanceOnHit)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }
    public virtual void Hit(Transform hitObject)
    { }
    public virtual void HitEnemy(AiController hitController)
    { }
    public virtual void HitPlayer()
    { }
}
