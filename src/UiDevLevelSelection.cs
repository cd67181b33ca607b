/*
 * Holds a level build index and a set of starting weapon and ammo toggles. Each is written by its
 * own one-line setter so UI controls can bind to them. menu holds a UiMenu reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiDevLevelSelection : MonoBehaviour
{
    public int levelIndex;

    bool startWaster;
    bool startSsg;
    bool startAr;
    bool startMinigun;
    bool startLauncher;
    bool startingAmmo;

    public UiMenu menu;

    public void SetLevelIndex(int ind)
    {
        levelIndex = ind;
    }

    public void SetStartingWeaponWaster(bool setTo)
    {
        startWaster = setTo;
    }
    public void SetStartingWeaponSsg(bool setTo)
    {
        startSsg = setTo;
    }
    public void SetStartingWeaponAr(bool setTo)
    {
        startAr = setTo;
    }
    public void SetStartingWeaponMinigun(bool setTo)
    {
        startMinigun = setTo;
    }
    public void SetStartingWeaponLauncher(bool setTo)
    {
        startLauncher = setTo;
    }
    public void SetStartingAllAmmo(bool setTo)
    {
        startingAmmo = setTo;
    }

    public void StartGameDev()
    {

    }
}
