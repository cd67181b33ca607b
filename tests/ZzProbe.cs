using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
public class ZzProbe : GameTest
{
    readonly ITestOutputHelper o;
    public ZzProbe(ITestOutputHelper o) { this.o = o; SceneManager.LoadScene(5); Engine.RunFrames(3); }
    [Fact]
    public void Crate()
    {
        PlayerController.main.SetPosition(new Vector3(-20, 1.1f, 0), 0f, false);
        Engine.RunSeconds(1f);
        var w = PlayerController.main.weaponManager;
        o.WriteLine("cur " + w.currentWeaponType + " " + (w.currentWeapon == null ? "null" : w.currentWeapon.name + " act " + w.currentWeapon.gameObject.activeInHierarchy));
        Engine.SetMouseButton(0, true);
        for (int i = 0; i < 10; i++) { Engine.Step(); var pc = PlayerController.main; var cw = w.currentWeapon; o.WriteLine("f " + i + " alive " + pc.vitalsComponent.IsAlive() + " busy " + pc.IsBusy() + " look " + pc.playerLookComponent.isLocked + " wl " + cw.weaponIsLocked + " hard " + pc.PlayerIsHardlocked() + " ui " + pc.uiLocked + " ui2 " + w.timeSinceUiInteraction + " pf " + InputController.main.GetPrimaryFire() + " enabled " + cw.gameObject.activeInHierarchy + " cd " + cw.currentFireCooldown + " t " + Time.timeScale + " " + cw.GetType().Name); }
        Engine.SetMouseButton(0, false);
        Engine.Step();
        o.WriteLine("destroyed " + GameObject.Find("Crate").GetComponent<Destructable>().destroyed);
    }
}
