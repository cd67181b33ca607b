/*
 * Replaces the material in slot index on meshRenderer, or on skinnedMeshRenderer when meshRenderer
 * is unset. Renderer.materials returns an array copy, so the edited array is assigned back.
 */
using UnityEngine;

public class TriggerSetMaterial : TriggerAction
{
	public MeshRenderer meshRenderer;
	public SkinnedMeshRenderer skinnedMeshRenderer;
	public Material setTo;
	public int index;

	public override void Activate()
	{
		base.Activate();

		Material[] materials = new Material[0];

		if (meshRenderer != null)
		{
			materials = meshRenderer.materials;
		}
		else if (skinnedMeshRenderer != null)
		{
			materials = skinnedMeshRenderer.materials;
		}

		// index must be below the renderer's material count. With neither renderer set, the array
		// is empty and this line throws.
		materials[index] = setTo;

		// have to manually set, does not work otherwise
		if (meshRenderer != null)
		{
			Debug.Log("Setting materials on mesh renderer");
			meshRenderer.materials = materials;
		}
		else if (skinnedMeshRenderer != null)
		{
			Debug.Log("Setting materials on skinned mesh renderer");
			skinnedMeshRenderer.materials = materials;
		}
	}
}
