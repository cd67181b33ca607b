/*
 * Sways a chain of joints from the player's motion. Yaw comes from horizontal look acceleration
 * plus 5 times the strafe input. Roll comes from vertical look acceleration, minus half the fall
 * acceleration, plus half the jump force. Both are smoothed and then applied, tripled, to every
 * joint's local rotation.
 */
using UnityEngine;

public class ReaperFlameTrail : MonoBehaviour
{
    public Transform[]    joints;

    private float    xsway;
    private float    ysway;

	// Update is called once per frame
	void Update ()
    {
        float xx = PlayerController.main.playerLookComponent.lookAccellX;
        float yy = PlayerController.main.playerLookComponent.lookAccellY;
        xx += PlayerController.main.playerMoveComponent.input.x * 5f;
        yy -= (PlayerController.main.playerMoveComponent.fallAccell / 2f);
        yy += (PlayerController.main.playerMoveComponent.jumpForce / 2f);

        // A factor of 15 × deltaTime closes about a quarter of the gap per frame at 60 fps.
        xsway = Mathf.Lerp(xsway, xx, 15f * Time.deltaTime);
        ysway = Mathf.Lerp(ysway, yy, 15f * Time.deltaTime);

        for(int i = 0; i < joints.Length; i++)
        {
            joints[i].localEulerAngles = new Vector3(0f, xsway * 3f, -ysway * 3f);
        }
		
	}
}
