/*
 * Turns keyboard state from Unity's Input class into game actions. Most actions look up their key
 * by action name through GameSettings.main on every call, and a few read fixed keys. Methods built
 * on GetKey report an action on every frame its key stays held. Those built on GetKeyDown report
 * only the first frame of a press, and GetKeyUp only the frame of release. One instance registers
 * itself as the static main in Awake so that other code can reach it, and the controller queries
 * return false as written.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static InputController main;

    void Awake()
    {
        {
            // Only the first instance to wake becomes main; later instances leave main unchanged,
            // so callers keep reaching the first one.
            if (main == null)
            {
                main = this;
            }
        }
    }

    bool xboxJustUsedInteractive;
    bool xboxPrimaryFireUp;
    bool xboxPadDownPressed;
    bool xboxPadUpPressed;
    bool xboxPadRightPressed;
    bool xboxPadLeftPressed;

    public bool IsUsingController()
    {
        return false;
    }

    /// <summary>
    /// Gives 1 when only moveright is held and -1 when only moveleft is held. When neither or both
    /// are held the two steps cancel to 0.
    /// </summary>
    public float GetInputHorizontalAxis()
    {
        float axis = 0;
        if (Input.GetKey(GameSettings.main.GetBinding("moveright")))
        {
            axis += 1;
        }

        if (Input.GetKey(GameSettings.main.GetBinding("moveleft")))
        {
            axis -= 1;
        }
        return axis;
    }

    /// <summary>
    /// Uses the same scheme on the forward and backward bindings: forward alone gives 1, backward
    /// alone gives -1, and both together give 0.
    /// </summary>
    public float GetInputVerticalAxis()
    {
        float axis = 0;
        if (Input.GetKey(GameSettings.main.GetBinding("moveforward")))
        {
            axis += 1;
        }

        if (Input.GetKey(GameSettings.main.GetBinding("movebackward")))
        {
            axis -= 1;
        }
        return axis;
    }


    public bool GetInputCrouch()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("chainsaw")));
    }

    public bool GetInputWalkToggle()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("walktoggle")));
    }

    public bool GetInputUse()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("use")));
    }

    public bool GetInputUseHeld()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("use")));
    }

    public bool GetInputJump()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("jump")));
    }

    public bool GetInputJumpHeld()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("jump")));
    }

    public bool GetPrimaryFire()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("primaryfire")));
    }

    public bool GetPrimaryFireReleased()
    {
        return (Input.GetKeyUp(GameSettings.main.GetBinding("primaryfire")));
    }

    public bool GetAltFire()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("secondaryfire")));
    }

    public bool GetCleanWeapon()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("swapweapon")));
    }

    public bool GetAltFireHeld()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("secondaryfire")));
    }

    /// <summary>
    /// GetRun and GetDash read the same dash binding. This one is true on every frame the key is
    /// held, while GetDash is true only on the frame it goes down.
    /// </summary>
    public bool GetRun()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("dash")));
    }

    /// <summary>
    /// Escape, chat, enter and grapple read fixed key codes rather than GameSettings bindings, so
    /// changing bindings does not affect them.
    /// </summary>
    public bool GetEscape()
    {
        return (Input.GetKeyDown(KeyCode.Escape));
    }

    public bool GetOpenChat()
    {
        return (Input.GetKeyDown(KeyCode.T));
    }

    public bool GetUseHeroTime()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("herotime")));
    }

    public bool GetEnter()
    {
        return (Input.GetKeyDown(KeyCode.Return));
    }

    public bool GetMicroMissile()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("micromissiles")));
    }

    public bool GetDash()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("dash")));
    }

    public bool GetWeaponWheel()
    {
        return (Input.GetKey(GameSettings.main.GetBinding("weaponwheel")));
    }

    public bool GetAutomap()
    {
        return (Input.GetKeyDown(GameSettings.main.GetBinding("automap")));
    }

    public bool GetGrapple()
    {
        return (Input.GetKey(KeyCode.E));
    }

    /// <summary>
    /// Reads the first joystick button directly rather than through a named binding.
    /// </summary>
    public bool GetUiNavigateClick()
    {
        return (Input.GetKeyDown(KeyCode.JoystickButton0));
    }

    public bool OnXboxPadDown()
    {
        return false;
    }

    public bool OnXboxPadUp()
    {
        return false;
    }

    public bool OnXboxPadRight()
    {
        return false;
    }

    public bool OnXboxPadLeft()
    {
        return false;
    }
}
