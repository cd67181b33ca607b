/*
 * Moves the object each frame by an offset read from three animation curves at a scaled running
 * time and added to the position captured in Awake, in local or world space. It can also carry the
 * player: when the player is inside a box around the object, above it and with a low jumpForce,
 * the player's controller is moved by the change in offset since the last frame, and its fall
 * speed, jump count and dash are reset. With zeroOnCameraUndocked set, either player flag snaps
 * the local position to zero and pauses the curves.
 */
using UnityEngine;

public class WigglePosition : MonoBehaviour {
    public AnimationCurve wiggleX;
    public AnimationCurve wiggleY;
    public AnimationCurve wiggleZ;

    public float positionMultiply = 1;
    public float timeMultiply = 1;

    float t;
    Vector3 startPos;

    public bool doLocal;
    public bool zeroOnCameraUndocked;

    Vector3 lastVec;

    public bool movePlayer;
    public Vector3 attachPlayerBounds;
    public Vector3 attachPlayerBoundsCenter;

    void Awake() {
        if (doLocal) {
            startPos = transform.localPosition;
        }
        else {
            startPos = transform.position;
        }
    }

    void OnDrawGizmosSelected() {
        if (movePlayer == false) {
            return;
        }
        
        Gizmos.DrawCube(attachPlayerBoundsCenter + transform.position , attachPlayerBounds);
    }

    void Update() {
        if (zeroOnCameraUndocked) {
            if (PlayerController.main.cameraUndocked || PlayerController.main.e1m8_trainSectionEnded) {
                transform.localPosition = Vector3.zero;
                return;
            }
        }

        // Scaling the step rather than the curves speeds up playback; with timeMultiply 2 a curve
        // one second long plays out in half a second.
        t += Time.deltaTime * timeMultiply;

        Vector3 position = new Vector3(wiggleX.Evaluate(t), wiggleY.Evaluate(t), wiggleZ.Evaluate(t)) * positionMultiply;

        if (doLocal) {
            transform.localPosition = startPos + position;
        }
        else {
            transform.position = startPos + position;
        }

        // wiggle player
        if (movePlayer && lastVec!=Vector3.zero) {
            if(InBounds()) {
                if (PlayerController.main.transform.position.y > transform.position.y) {
                    if (PlayerController.main.playerMoveComponent.jumpForce <= 0.2f) {
                        // Moving by the difference in offset carries the player exactly as far as
                        // the platform moved this frame; an offset going from (0,0.1,0) to
                        // (0,0.3,0) lifts the player 0.2.
                        PlayerController.main.playerMoveComponent.control.Move(position - lastVec);
                        PlayerController.main.playerMoveComponent.ResetFallSpeed();
                        PlayerController.main.playerMoveComponent.ResetJumpCount();
                        PlayerController.main.playerMoveComponent.dashPercent = 1;
                    }
                }
            }
        }

        // Kept for the next frame's difference; while it equals zero, as on the first frame, the
        // player is not carried.
        lastVec = position;
    }

    bool InBounds() {
        Bounds bounds = new Bounds();
        // The box is axis-aligned and follows the object's world position, so its rotation is
        // ignored.
        bounds.center = attachPlayerBoundsCenter + transform.position;
        bounds.size = attachPlayerBounds;
        return bounds.Contains(PlayerController.main.transform.position);
    }
}
