/*
 * Keeps the player's health and armour, splits each hit between them, refills them from pickups,
 * and runs the death sequence across the player, audio, UI and cursor when health reaches zero.
 * Every change is pushed to UiController's vitals display with a flash colour chosen by the cause.
 * SetSaveData copies both values into the checkpoint record. LoadFromSaveData restores them and,
 * if the player had been dead, reverts the death screen, audio snapshot and transition.
 */
using UnityEngine;

public class Vitals : MonoBehaviour
{
    public int currentHealth = 100;
    public int currentArmor;

    // Share of each hit that armour takes while it lasts; health takes the rest
    public float armorShare = 0.5f;

    public bool godMode;

    [HideInInspector]
    public Vector3 respawnPoint;

    public bool IsAlive()
    {
        return currentHealth > 0;
    }

    public void TakeDamage(int amount, int damageType, Transform sender)
    {
        // Damage is ignored when already dead, when this component's godMode is set, or when the
        // player's godmode powerup is active.
        if (!IsAlive() || godMode || PlayerController.main.playerPowerupComponent.powerupGodmode)
            return;

        // Armour absorbs the rounded share but never more than it holds. For example, 30 damage at
        // share 0.5 with 10 armour gives round(15) = 15, clamped to 10, so armour drops to 0 and
        // health loses 20.
        int armorDamage = Mathf.Clamp(Mathf.RoundToInt(amount * armorShare), 0, currentArmor);
        currentArmor -= armorDamage;
        currentHealth -= amount - armorDamage;

        UiController.main.uiVitals.UpdateHealth(currentHealth, UiVitals.FlashType.Red);
        UiController.main.uiVitals.UpdateArmor(currentArmor, UiVitals.FlashType.None);

        if (sender != null)
        {
            Vector3 dir = sender.position - transform.position;
            // The signed angle in degrees, in the horizontal plane, from the facing direction to
            // the sender lets the mugshot react to where the hit came from. A null sender skips
            // this.
            UiController.main.uiMugshot.TakeDamage(Vector2.SignedAngle(new Vector2(transform.forward.x, transform.forward.z), new Vector2(dir.x, dir.z)));
        }

        if (currentHealth <= 0)
        {
            Death();
        }
        else if (currentHealth < 20)
        {
            UiController.main.uiVitals.LowHealthWarning();
        }
    }

    // iMustKill chip: drains health only, armour does not help
    public void TakeDamage_TechChip_iMustKill(int amount, int damageType, Transform sender)
    {
        if (!IsAlive() || godMode || PlayerController.main.playerPowerupComponent.powerupGodmode)
            return;

        currentHealth -= amount;
        UiController.main.uiVitals.UpdateHealth(currentHealth, UiVitals.FlashType.None);

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void GiveHealth(int amount, bool canOverpower)
    {
        if (!IsAlive())
            return;

        // At or above the cap nothing is added, so with canOverpower false, health of 150 stays
        // 150. The display still flashes.
        int max = canOverpower ? 200 : 100;
        if (currentHealth < max)
            currentHealth = Mathf.Clamp(currentHealth + amount, 0, max);

        UiController.main.uiVitals.UpdateHealth(currentHealth, UiVitals.FlashType.Blue);
    }

    public void GiveArmor(int amount, bool canGoOverHundred)
    {
        if (!IsAlive())
            return;

        int max = canGoOverHundred ? 200 : 100;
        if (currentArmor < max)
            currentArmor = Mathf.Clamp(currentArmor + amount, 0, max);

        UiController.main.uiVitals.UpdateArmor(currentArmor, UiVitals.FlashType.Green);
    }

    // Kills outright, god mode or not
    public void Kill(int deathType)
    {
        // This path skips the godMode checks and only refuses an already dead player, so Death
        // runs once.
        if (!IsAlive())
            return;

        currentHealth = 0;
        UiController.main.uiVitals.UpdateHealth(currentHealth, UiVitals.FlashType.Red);
        Death();
    }

    public void KillWall()
    {
        Kill(0);
    }

    public void KillWallShark()
    {
        // The shark death is flagged only for a living player, before Kill runs the normal death.
        if (IsAlive())
            UiController.main.SetSharkDeath();
        Kill(0);
    }

    void Death()
    {
        PlayerController.main.weaponManager.HideAllWeapons();
        if (PlayerController.main.audioMixerSnapshotDead != null)
            PlayerController.main.audioMixerSnapshotDead.TransitionTo(0.2f);
        PlayerController.main.DeathTransition();

        UiController.main.uiVitals.HideAll();
        UiController.main.DeathScreen();

        // The cassette death buttons are shown only when a CassetteController exists.
        if (CassetteController.main != null)
            PlayerController.main.CassetteShowDeathButtons();

        // Unlocks and shows the cursor so the death screen can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void SetSaveData()
    {
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_health = currentHealth;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_armor = currentArmor;
    }

    public void LoadFromSaveData()
    {
        // This must be read before the health is overwritten, since afterwards IsAlive reflects
        // the saved value.
        bool wasDead = !IsAlive();

        currentHealth = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_health;
        currentArmor = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_armor;

        UiController.main.uiVitals.UpdateHealth(currentHealth, UiVitals.FlashType.None);
        UiController.main.uiVitals.UpdateArmor(currentArmor, UiVitals.FlashType.None);

        if (wasDead)
        {
            UiController.main.DeathScreenRevert();
            if (PlayerController.main.audioMixerSnapshotMain != null)
                PlayerController.main.RevertAudioSnapshot();
            PlayerController.main.RevertTransition();
        }
    }
}
