/*
 * When enabled, this puts the player into flying cinematic mode. It shrinks the character
 * controller to a near point, enters cinematic UI and hides weapons. EndFly reverses this: it
 * restores height 2, radius 0.5 and a zero center, exits cinematic UI and equips the magnums.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrailerCameraFlythrough : MonoBehaviour
{
    private void OnEnable()
    {
        // Zero height with radius 0.02 leaves an almost point-sized capsule. Its center is raised
        // by half a unit.
        PlayerController.main.playerMoveComponent.control.height = 0.0f;
        PlayerController.main.playerMoveComponent.control.radius = 0.02f;
        PlayerController.main.playerMoveComponent.control.center = new Vector3(0f, 0.5f, 0f);
        UiController.main.EnterCinematic();
        PlayerController.main.weaponManager.HideAllWeapons();
        PlayerController.main.isFlying = true;
    }

    public void EndFly()
    {
        PlayerController.main.playerMoveComponent.control.height = 2.0f;
        PlayerController.main.playerMoveComponent.control.radius = 0.5f;
        PlayerController.main.playerMoveComponent.control.center = Vector3.zero;
        UiController.main.ExitCinematic();
        PlayerController.main.weaponManager.ForceEquipMagnums();
        PlayerController.main.isFlying = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
