/*
 * Rebuilds a two-column debug readout every frame. Update clears both Text fields, then each
 * NewEntry adds a label on the left and its value on the right, each with a newline, so rows line
 * up. All values after the level time come from PlayerController.main's move component, which must
 * exist every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDebugger : MonoBehaviour
{
    public Text debugInfoLeft;
    public Text debugInfoRight;

    /// <summary>
    /// Appends one row to both columns; order of calls sets row order.
    /// </summary>
    void NewEntry(string l, string r)
    {
        string lCopy = debugInfoLeft.text;
        string rCopy = debugInfoRight.text;

        lCopy += l + "\n";
        rCopy += r + "\n";

        debugInfoLeft.text = lCopy;
        debugInfoRight.text = rCopy;
    }

    private void Update()
    {
        debugInfoLeft.text = "";
        debugInfoRight.text = "";

        NewEntry("Level time", Time.timeSinceLevelLoad.ToString());
        NewEntry("PlayerMove Fall Accell", PlayerController.main.playerMoveComponent.fallAccell.ToString());
        NewEntry("PlayerMove Move", PlayerController.main.playerMoveComponent.move.ToString());
        string wscopy = "Nothing";
        // The wall-run state is compared as text: "1" shows Left, "2" shows Right, and anything
        // else shows Nothing.
        if (PlayerController.main.playerMoveComponent.wallRunState.ToString() == "1") {
            wscopy = "Left";
        }
        else if (PlayerController.main.playerMoveComponent.wallRunState.ToString() == "2") {
            wscopy = "Right";
        }
        NewEntry("PlayerMove Wallrun State", PlayerController.main.playerMoveComponent.wallRunState.ToString() + " - " + wscopy);
        NewEntry("PlayerMove Wallrun Velocity", PlayerController.main.playerMoveComponent.wallRunVelocity.ToString());
        NewEntry("PlayerMove Chainsaw Grace", PlayerController.main.playerMoveComponent.chainsawGrace.ToString());
    }


}
