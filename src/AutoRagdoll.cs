/*
 * Turns the bones of a skinned mesh into a physics ragdoll by matching each bone in skr.bones
 * against the limbs array by name. Activate gives each matched bone a Rigidbody, a capsule
 * collider sized from its limb, an audio source and, when the limb has a parent, a CharacterJoint
 * to the parent bone. OnDrawGizmos previews the same capsules, scaled by scaleRef, for limbs
 * marked debugDraw. ApplyExplosionToRagdoll pushes only bones that already carry a Rigidbody, so
 * it acts on the ragdoll after Activate has run. GetRootPosition reports where the root limb's
 * bone is.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

// Token: 0x020003D9 RID: 985
public class AutoRagdoll : MonoBehaviour
{
	// Token: 0x06001464 RID: 5220 RVA: 0x0009AFD0 File Offset: 0x000991D0
	private AutoRagdoll.Limb FixScale(AutoRagdoll.Limb input, bool divide)
	{
		// Builds a new Limb so the scaling below never alters the serialized entry in limbs.
		AutoRagdoll.Limb limb = new AutoRagdoll.Limb();
		limb.jointName = input.jointName;
		limb.jointParent = input.jointParent;
		limb.isRoot = input.isRoot;
		limb.direction = input.direction;
		limb.radius = input.radius;
		limb.height = input.height;
		limb.center = input.center;
		limb.twistLimit = input.twistLimit;
		limb.disabled = input.disabled;
		limb.debugDraw = input.debugDraw;
		limb.spawnBloodDecalOnHit = input.spawnBloodDecalOnHit;
		// Sizes are scaled only when divide is false; with true the copy keeps its raw values.
		// With scaleRef 2 and radius 0.2, the gizmo draws 0.4 while Activate uses 0.2.
		if (!divide)
		{
			limb.radius *= scaleRef;
			limb.height *= scaleRef;
			limb.center *= scaleRef;
		}
		return limb;
	}

	// Token: 0x06001465 RID: 5221 RVA: 0x0009B098 File Offset: 0x00099298
	private void OnDrawGizmos()
	{
		foreach (Transform bone in skr.bones)
		{
			AutoRagdoll.Limb limb = null;
			// The inner loop does not stop at a match, so if several limbs share a jointName the
			// last one wins.
			foreach (AutoRagdoll.Limb candidate in limbs)
			{
				if (candidate.jointName == bone.name && candidate.debugDraw)
				{
					limb = FixScale(candidate, false);
				}
			}
			if (limb != null)
			{
				Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
				// Values 0, 1 and 2 map to the bone's right, up and forward axes, matching
				// CapsuleCollider.direction; any other value draws no spheres.
				if (limb.direction == 0)
				{
					// Each end sphere sits height/2 - radius from the centre, so height 0.5 and
					// radius 0.2 put the spheres 0.05 either side.
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) + bone.right * (limb.height / 2f - limb.radius), limb.radius);
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) - bone.right * (limb.height / 2f - limb.radius), limb.radius);
				}
				else if (limb.direction == 1)
				{
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) + bone.up * (limb.height / 2f - limb.radius), limb.radius);
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) - bone.up * (limb.height / 2f - limb.radius), limb.radius);
				}
				else if (limb.direction == 2)
				{
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) + bone.forward * (limb.height / 2f - limb.radius), limb.radius);
					Gizmos.DrawSphere(bone.TransformPoint(limb.center) - bone.forward * (limb.height / 2f - limb.radius), limb.radius);
				}
				// This centre line always runs along bone.right, whatever the limb's direction.
				Gizmos.DrawLine(bone.TransformPoint(limb.center) + bone.right * (limb.height / 2f - limb.radius), bone.TransformPoint(limb.center) - bone.right * (limb.height / 2f - limb.radius));
				if (!drawConnections)
				{
					continue;
				}
				foreach (Transform parentBone in skr.bones)
				{
					// The double negative means the names are equal; every bone with that name
					// gets a marker and line.
					if (!(parentBone.name != limb.jointParent))
					{
						Gizmos.color = Color.green;
						Gizmos.DrawSphere(parentBone.position, 0.05f);
						Gizmos.DrawLine(bone.TransformPoint(limb.center), parentBone.transform.position);
					}
				}
			}
		}
	}

	// Token: 0x06001466 RID: 5222 RVA: 0x0009B418 File Offset: 0x00099618
	public void Activate(AiVitals sender)
	{
		// The mixer is loaded on each call; FindMatchingGroups below takes element 0, so an
		// "Enemies" group must exist.
		AudioMixer audioMixer = Resources.Load("AM_Master") as AudioMixer;
		foreach (Transform bone in skr.bones)
		{
			AutoRagdoll.Limb limb = null;
			foreach (AutoRagdoll.Limb candidate in limbs)
			{
				// Disabled limbs are skipped here, and as in the gizmo loop the last matching limb
				// wins.
				if (candidate.jointName == bone.name && !candidate.disabled)
				{
					limb = FixScale(candidate, true);
				}
			}
			if (limb != null)
			{
				// A bone that already has a Rigidbody is only made non-kinematic. It gets no
				// AutoRagdollResponse, tag or layer, including a parent made kinematic at 784
				// earlier in this loop.
				if (bone.gameObject.GetComponent<Rigidbody>())
				{
					bone.gameObject.GetComponent<Rigidbody>().isKinematic = false;
				}
				else
				{
					bone.gameObject.AddComponent<Rigidbody>();
					bone.gameObject.AddComponent<AutoRagdollResponse>();
					bone.gameObject.GetComponent<AutoRagdollResponse>().connectedVitals = sender;
					bone.gameObject.GetComponent<AutoRagdollResponse>().ragdollReference = this;
					bone.gameObject.GetComponent<AutoRagdollResponse>().spawnBloodDecalOnHit = limb.spawnBloodDecalOnHit;
					bone.gameObject.tag = "EnemyRagdoll";
					bone.gameObject.layer = 18;
				}
				Rigidbody rb = bone.gameObject.GetComponent<Rigidbody>();
				// A collider and an AudioSource are added on every call, so calling Activate twice
				// stacks a second set.
				CapsuleCollider capsuleCollider = bone.gameObject.AddComponent<CapsuleCollider>();
				capsuleCollider.direction = limb.direction;
				capsuleCollider.radius = limb.radius;
				capsuleCollider.height = limb.height;
				capsuleCollider.center = limb.center;
				AudioSource audioSource = bone.gameObject.AddComponent<AudioSource>();
				audioSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Enemies")[0];
				audioSource.spatialBlend = 1f;
				rb.angularDrag = 20f;
				rb.mass = limbMass;
				// Root limbs and limbs with no parent name get no joint, so they move freely.
				if (!limb.isRoot && !string.IsNullOrEmpty(limb.jointParent))
				{
					CharacterJoint characterJoint = bone.gameObject.AddComponent<CharacterJoint>();
					characterJoint.enableProjection = true;
					foreach (Transform parentBone in skr.bones)
					{
						if (!(parentBone.name != limb.jointParent))
						{
							// A parent bone lacking a body gets a kinematic one so the joint can
							// anchor to it; if that parent has its own limb and comes later in
							// skr.bones, 749 frees it.
							if (parentBone.GetComponent<Rigidbody>() == null)
							{
								parentBone.gameObject.AddComponent<Rigidbody>();
								parentBone.GetComponent<Rigidbody>().isKinematic = true;
							}
							characterJoint.connectedBody = parentBone.GetComponent<Rigidbody>();
							characterJoint.enableProjection = true;
							characterJoint.enablePreprocessing = false;
							characterJoint.swingAxis = new Vector3(0f, 1f, 0f);
							// Twist runs symmetrically from -twistLimit to +twistLimit (-10 to 10
							// by default); both swing limits are fixed at 30 degrees.
							SoftJointLimit lowTwistLimit = default(SoftJointLimit);
							lowTwistLimit.bounciness = 0f;
							lowTwistLimit.limit = -limb.twistLimit;
							characterJoint.lowTwistLimit = lowTwistLimit;
							lowTwistLimit = default(SoftJointLimit);
							lowTwistLimit.bounciness = 0f;
							lowTwistLimit.limit = limb.twistLimit;
							characterJoint.highTwistLimit = lowTwistLimit;
							lowTwistLimit = default(SoftJointLimit);
							lowTwistLimit.bounciness = 0f;
							lowTwistLimit.limit = 30f;
							characterJoint.swing1Limit = lowTwistLimit;
							lowTwistLimit = default(SoftJointLimit);
							lowTwistLimit.bounciness = 0f;
							lowTwistLimit.limit = 30f;
							characterJoint.swing2Limit = lowTwistLimit;
						}
					}
				}
			}
		}
	}

	// Token: 0x06001467 RID: 5223 RVA: 0x0009B828 File Offset: 0x00099A28
	public void ApplyExplosionToRagdoll(float force, Vector3 pos, float radius)
	{
		// Bones without a Rigidbody are ignored.
		foreach (Transform bone in skr.bones)
		{
			Rigidbody rb = bone.GetComponent<Rigidbody>();
			if (rb)
			{
				rb.AddExplosionForce(force, pos, radius);
			}
		}
	}

	// Token: 0x06001468 RID: 5224 RVA: 0x0009B88C File Offset: 0x00099A8C
	public Vector3 GetRootPosition()
	{
		foreach (Transform bone in skr.bones)
		{
			foreach (AutoRagdoll.Limb limb in limbs)
			{
				// Returns the first root in skr.bones order; Vector3.zero when none exists cannot
				// be told apart from a root at the origin.
				if (limb.jointName == bone.name && limb.isRoot)
				{
					return bone.transform.position;
				}
			}
		}
		return Vector3.zero;
	}

	// Token: 0x0400147A RID: 5242
	public SkinnedMeshRenderer skr;

	// Token: 0x0400147B RID: 5243
	public float scaleRef = 1f;

	// Token: 0x0400147C RID: 5244
	public float limbMass = 15f;

	// Token: 0x0400147D RID: 5245
	public bool drawConnections;

	// Token: 0x0400147E RID: 5246
	public AutoRagdoll.Limb[] limbs;

	// Token: 0x020003DA RID: 986
	[Serializable]
	public class Limb
	{
		// Token: 0x0400147F RID: 5247
		public string jointName;

		// Token: 0x04001480 RID: 5248
		public string jointParent;

		// Token: 0x04001481 RID: 5249
		public bool spawnBloodDecalOnHit;

		// Token: 0x04001482 RID: 5250
		public bool isRoot;

		// Token: 0x04001483 RID: 5251
		public int direction;

		// Token: 0x04001484 RID: 5252
		public float radius = 0.2f;

		// Token: 0x04001485 RID: 5253
		public float height = 0.5f;

		// Token: 0x04001486 RID: 5254
		public Vector3 center;

		// Token: 0x04001487 RID: 5255
		public float twistLimit = 10f;

		// Token: 0x04001488 RID: 5256
		public bool disabled;

		// Token: 0x04001489 RID: 5257
		public bool debugDraw;
	}
}
