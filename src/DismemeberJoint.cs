using System.Collections.Generic;
using UnityEngine;

// Token: 0x020003E1 RID: 993
[RequireComponent(typeof(Rigidbody))]
public class DismemeberJoint : MonoBehaviour
{
	// Token: 0x06001478 RID: 5240 RVA: 0x0009BA64 File Offset: 0x00099C64
	private void Awake()
	{
		if (visibleObject)
		{
			base.gameObject.AddComponent<CharacterJoint>();
			if (parentJoint != null)
			{
				base.GetComponent<CharacterJoint>().connectedBody = parentJoint.GetComponent<Rigidbody>();
				parentJoint.GetComponent<DismemeberJoint>().Connect(this);
			}
		}
		if (capToParent)
		{
			capToParent.gameObject.SetActive(false);
		}
		if (capToChild)
		{
			capToChild.gameObject.SetActive(false);
		}
	}

	// Token: 0x06001479 RID: 5241 RVA: 0x0009BAE3 File Offset: 0x00099CE3
	public void Connect(DismemeberJoint child)
	{
		connectedChildren.Add(child);
	}

	// Token: 0x0600147A RID: 5242 RVA: 0x0009BAF1 File Offset: 0x00099CF1
	private void FixedUpdate()
	{
		if (!debugTimedDismember)
		{
			return;
		}
		this.timed += Time.deltaTime;
		if (this.timed > 0.2f)
		{
			this.Dismember();
		}
	}

	// Token: 0x0600147B RID: 5243 RVA: 0x0009BB28 File Offset: 0x00099D28
	public void Dismember()
	{
		if (this.dismembered)
		{
			return;
		}
		this.dismembered = true;
		if (this.visibleObject != null)
		{
            GameObject gameObject = new GameObject();
			gameObject.AddComponent<MeshRenderer>();
			gameObject.AddComponent<MeshFilter>();
			Mesh mesh = new Mesh();
			this.visibleObject.BakeMesh(mesh);
			gameObject.GetComponent<MeshFilter>().mesh = mesh;
			gameObject.transform.position = this.visibleObject.transform.position;
			gameObject.transform.eulerAngles = this.visibleObject.transform.eulerAngles;
			if (this.capToParent)
			{
				this.capToParent.gameObject.SetActive(true);
				this.capToParent.SetParent(gameObject.transform, true);
			}
			if (this.parentJoint && this.parentJoint.capToChild)
			{
				this.parentJoint.capToChild.gameObject.SetActive(true);
			}
			if (this.capToChild)
			{
				this.capToChild.parent = gameObject.transform;
			}
			gameObject.GetComponent<MeshRenderer>().material = this.visibleObject.sharedMaterial;
			base.transform.GetComponent<CapsuleCollider>().enabled = false;
			this.visibleObject.enabled = false;
			gameObject.AddComponent<Rigidbody>();
			gameObject.AddComponent<MeshCollider>();
			gameObject.GetComponent<MeshCollider>().convex = true;
			gameObject.GetComponent<Rigidbody>().ResetCenterOfMass();
			gameObject.GetComponent<Rigidbody>().AddForce(base.transform.right * -15000f * Time.deltaTime);
			gameObject.layer = 18;
			gameObject.name = "NEW LIMB";
		}
	}

	// Token: 0x0600147C RID: 5244 RVA: 0x0009BD31 File Offset: 0x00099F31
	private void Update()
	{
		if (Input.GetKeyDown(this.debugSplitKey))
		{
			this.Dismember();
		}
	}

	// Token: 0x0600147D RID: 5245 RVA: 0x0009BD4A File Offset: 0x00099F4A
	private void OnDrawGizmos()
	{
		if (this.parentJoint)
		{
            Gizmos.DrawLine(transform.position, parentJoint.transform.position);
		}
	}

	// Token: 0x04001499 RID: 5273
	public KeyCode debugSplitKey;

	// Token: 0x0400149A RID: 5274
	public bool debugTimedDismember;

	// Token: 0x0400149B RID: 5275
	public DismemeberJoint parentJoint;

	// Token: 0x0400149C RID: 5276
	private bool dismembered;

	// Token: 0x0400149D RID: 5277
	public SkinnedMeshRenderer visibleObject;

	// Token: 0x0400149E RID: 5278
	private float timed;

	// Token: 0x0400149F RID: 5279
	public Transform capToParent;

	// Token: 0x040014A0 RID: 5280
	public Transform capToChild;

	// Token: 0x040014A1 RID: 5281
	[HideInInspector]
	public List<DismemeberJoint> connectedChildren = new List<DismemeberJoint>();
}
