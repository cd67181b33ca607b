/*
 * Tilts and shifts the first-person weapon model each frame to follow the player's view and
 * movement. Look acceleration feeds two sway angles that decay back toward zero. The local
 * position is offset from the rest position captured in Start by jump, fall, landing impact and
 * sideways movement values read from the player's movement component.
 */
using UnityEngine;

public class HudWeaponSway : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several instances exist it holds whichever woke last.
	/// </summary>
	public static HudWeaponSway main;

	private float swayX;

	private float swayY;

	private Vector3 startPos;
	private float horizontalMoveSway;

	private void Awake()
	{
		main = this;
	}

	private void Start()
	{
		startPos = base.transform.localPosition;
		// When TechChip_IsActive(7) reports true the object deactivates itself, so Update never
		// runs.
		if (UserPersistentData.upd.TechChip_IsActive(7))
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
		if (!PlayerController.main.IsBusy())
		{
			swayX -= 20f * PlayerController.main.playerLookComponent.lookAccellX * Time.deltaTime;
			float x = PlayerController.main.playerLookComponent.rotateTransY.localEulerAngles.x;
			// Euler pitch wraps to 0–360, so this allows vertical sway only when looking down less
			// than 68° or up less than 78° from level.
			if ((x > 0f && x < 68f) || x > 282f)
			{
				swayY -= 20f * PlayerController.main.playerLookComponent.lookAccellY * Time.deltaTime;
			}
		}
		// Exponential decay toward rest: at 60 fps (deltaTime ≈ 0.0167) each frame removes about a
		// quarter of the remaining sway.
		swayX -= swayX * 15f * Time.deltaTime;
		swayY -= swayY * 15f * Time.deltaTime;
		base.transform.localEulerAngles = new Vector3(swayY, 0f - swayX, 0f);
		var jumpOffset = PlayerController.main.playerMoveComponent.jumpForce / 260f;
		// A jumpCount of 2 triples the lift, so a second jump raises the weapon three times as
		// far.
		if (PlayerController.main.playerMoveComponent.jumpCount == 2)
		{
			jumpOffset *= 3f;
		}
		float fallOffset = PlayerController.main.playerMoveComponent.fallAccell / 200f;
		jumpOffset = Mathf.Clamp(jumpOffset, -100f, 600f);
		fallOffset = Mathf.Clamp(fallOffset, -0.06f, 0.06f);
		horizontalMoveSway = Mathf.Lerp(horizontalMoveSway, (PlayerController.main.playerMoveComponent.isCrouching) ? 0f : ((0f - PlayerController.main.playerMoveComponent.lerpSway) / 1024f), 6f * Time.deltaTime);
		// Y eases toward the jump/fall target; groundImpact is then subtracted on top as a
		// per-frame downward kick.
		base.transform.localPosition = new Vector3(startPos.x + horizontalMoveSway, Mathf.Lerp(base.transform.localPosition.y, startPos.y - jumpOffset + fallOffset, 6f * Time.deltaTime) - PlayerController.main.playerMoveComponent.groundImpact * 1.8f * Time.deltaTime, startPos.z);
	}
}
