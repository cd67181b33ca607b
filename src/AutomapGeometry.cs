/*
 * Reveals an automap mesh vertex by vertex. Every vertex starts black. Each physics step turns
 * white any vertex within 20 units of the player's position raised 5000 units, or every vertex
 * once the automap is revealed. The results array mirrors this as 0/1 flags per vertex.
 * LoadFromCheckpoint restores those flags, and it needs the colors array that Init builds in
 * Start.
 */
using UnityEngine;

public class AutomapGeometry : MonoBehaviour
{
	public static AutomapGeometry main;

	public MeshFilter automapGeo;

	public int[] results;

	private Vector3[] verts;

	private Color[] colors;

	private void Awake()
	{
		main = this;
	}

	public void LoadFromCheckpoint()
	{
		// Takes the checkpoint array itself as results. Indices beyond the vertex count are kept
		// but get no colour. The mesh shows the restored colours at the next FixedUpdate, which
		// pushes them.
		results = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_automapFilled;
		for (int i = 0; i < results.Length; i++)
		{
			if (results[i] == 1)
			{
				if (i < colors.Length)
				{
					colors[i] = Color.white;
				}
			}
			else if (i < colors.Length)
			{
				colors[i] = Color.black;
			}
		}
	}

	private void Start()
	{
		if (automapGeo == null)
		{
			automapGeo = GetComponent<MeshFilter>();
		}
		Init();
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < verts.Length; i++)
		{
			// Each vertex is converted to world space before the distance test, so moving or
			// scaling this object moves the revealed area with it.
			if (PlayerController.main.automapRevealed || (base.transform.TransformPoint(verts[i]) - (PlayerController.main.transform.position + new Vector3(0f, 5000f, 0f))).magnitude < 20f)
			{
				colors[i] = Color.white;
				if (i < results.Length)
				{
					results[i] = 1;
				}
			}
		}
		UpdateColours();
	}

	/// <summary>
	/// Every vertex starts unrevealed: black in colour and 0 in results. The colours are then
	/// pushed to the mesh immediately.
	/// </summary>
	private void Init()
	{
		verts = automapGeo.mesh.vertices;
		colors = new Color[automapGeo.mesh.vertices.Length];
		results = new int[verts.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = Color.black;
		}
		UpdateColours();
	}

	private void UpdateColours()
	{
		// The whole colour array is pushed every physics step, even when no vertex has changed.
		automapGeo.mesh.colors = colors;
	}
}
