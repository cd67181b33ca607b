/*
 * Holds the main camera's post-processing volume and swaps its profile between a base profile and
 * overrides. Awake keeps the newest instance as main and destroys the GameObject of the previous
 * one. SetDOF uses a coroutine to switch depth of field on with a given focal length for one
 * frame, then leaves it enabled or disabled as asked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessingManager : MonoBehaviour
{
	public static PostProcessingManager main;

	public PostProcessVolume mainCamera_PP;

	public PostProcessProfile mainCamera_BaseProfile;

	public float defaultTempreture = -3f;

	public float defaultSaturation = 1f;

	private void Awake()
	{
		if (main == null)
		{
			main = this;
			return;
		}
		Object.Destroy(main.gameObject);
		main = this;
	}

	public void ApplySettings(bool useAo, bool useBloom, int caIntensity, int vigIntensity)
	{
	}

	public void RestorePostProcess_MainCamera()
	{
		mainCamera_PP.profile = mainCamera_BaseProfile;
	}

	public void OverridePostProcess_MainCamera(PostProcessProfile profile)
	{
		mainCamera_PP.profile = profile;
	}

	private void Start()
	{
	}

	public float GetSaturation()
	{
		return 0f;
	}

	public void SetSaturation(float setTo)
	{
	}

	public float GetTempreture()
	{
		return 0f;
	}

	public void SetTempreture(float setTo)
	{
	}

	public void SetDOF(float focalLength, bool postSetEnabled)
	{
		StartCoroutine(SetDofTimed(focalLength, postSetEnabled));
	}

	/// <summary>
	/// Edits the DepthOfField settings of whatever profile the volume holds at the time of the
	/// call. yield return null waits one frame before enabled is set to postSetEnabled.
	/// </summary>
	private IEnumerator SetDofTimed(float focalLength, bool postSetEnabled)
	{
		DepthOfField dof;
		mainCamera_PP.profile.TryGetSettings(out dof);
		dof.enabled.value = true;
		dof.focalLength.value = focalLength;
		yield return null;
		dof.enabled.value = postSetEnabled;
	}

	public float GetPixelationBlockCount()
	{
		return 640f;
	}
}
