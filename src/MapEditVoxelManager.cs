/*
 * Keeps a list of voxels whose neighbours sit 4 units apart and builds up to six face tiles around
 * each one from a tile manifest. A face is skipped where it touches another voxel. Every edit
 * (add, remove, repaint) changes the list or a voxel's indices and then rebuilds all tiles.
 * Because of that, spawnedTiles and tileIndex share one face order: up, down, forward, back, left,
 * right.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditVoxelManager : MonoBehaviour
{
	[System.Serializable]
	public class Voxel
	{
		public Vector3 position;
		/// <summary>
		/// One manifest index per face, in the same order as spawnedTiles.
		/// </summary>
		public int[] tileIndex;
		public List<Transform> spawnedTiles = new List<Transform>();
	}

	public Transform tile;
	public List<Voxel> voxels = new List<Voxel>();

	public Transform[] tileManifest;

	public void GenerateTiles()
	{
		foreach (Voxel v in voxels)
		{
			// Clear existing tiles.
			if (v.spawnedTiles.Count > 0)
			{
				foreach (Transform t in v.spawnedTiles)
				{
					if (t)
					{
						Destroy(t.gameObject);
					}
				}
				v.spawnedTiles.Clear();
			}

			// Instantiate tiles, if needed.
			if (!TileOccupied(v.position, new Vector3(0, 4, 0))) {
				// Each face sits 2 units from the centre, half the neighbour spacing.
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[0]], v.position + new Vector3(0, 2, 0), Quaternion.Euler(new Vector3(0, 0, 0))));
			}
			else
			{
				// A null keeps the slot so list positions stay aligned with tileIndex.
				v.spawnedTiles.Add(null);
			}

			if (!TileOccupied(v.position, new Vector3(0, -4, 0)))
			{
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[1]], v.position + new Vector3(0, -2, 0), Quaternion.Euler(new Vector3(0, 0, 180))));
			}
			else
			{
				v.spawnedTiles.Add(null);
			}

			if (!TileOccupied(v.position, new Vector3(0, 0, 4)))
			{
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[2]], v.position + new Vector3(0, 0, 2), Quaternion.Euler(new Vector3(90, 0, 0))));
			}
			else
			{
				v.spawnedTiles.Add(null);
			}

			if (!TileOccupied(v.position, new Vector3(0, 0, -4)))
			{
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[3]], v.position + new Vector3(0, 0, -2), Quaternion.Euler(new Vector3(-90, 0, 0))));
			}
			else
			{
				v.spawnedTiles.Add(null);
			}

			if (!TileOccupied(v.position, new Vector3(-4, 0, 0)))
			{
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[4]], v.position + new Vector3(-2, 0, 0), Quaternion.Euler(new Vector3(-90, 0, 90))));
			}
			else
			{
				v.spawnedTiles.Add(null);
			}

			if (!TileOccupied(v.position, new Vector3(4, 0, 0)))
			{
				v.spawnedTiles.Add(Instantiate(tileManifest[v.tileIndex[5]], v.position + new Vector3(2, 0, 0), Quaternion.Euler(new Vector3(90, 0, -90))));
			}
			else
			{
				v.spawnedTiles.Add(null);
			}

			// Links each spawned tile back to its voxel so clicks on the tile can edit it.
			for (int i = 0; i < v.spawnedTiles.Count; i++)
			{
				if (v.spawnedTiles[i])
				{
					v.spawnedTiles[i].GetComponent<MapEditorTile>().voxel = v;
				}
			}
		}
	}

	public bool TileOccupied(Vector3 pos, Vector3 offset)
	{
		// A linear scan over all voxels, so a full rebuild grows with the square of the voxel
		// count.
		for (int i = 0; i < voxels.Count; i++)
		{
			if (voxels[i].position == pos + offset) { return true; }
		}
		return false;
	}

	private void Start()
	{
		GenerateTiles();
	}

	public void AddVoxel(Vector3 pos, int referenceTile)
	{
		int reference = referenceTile;
		Voxel v = new Voxel();
		v.position = pos;
		// All six faces start with the same index, e.g. AddVoxel(p, 3) gives {3,3,3,3,3,3}.
		v.tileIndex = new int[] { reference, reference, reference, reference, reference, reference };
		voxels.Add(v);
		GenerateTiles();
	}

	public void RemoveVoxel(Voxel v)
	{
		foreach (Transform t in v.spawnedTiles)
		{
			if (t)
			{
				Destroy(t.gameObject);
			}
		}

		voxels.Remove(v);
		GenerateTiles();
	}

	public void ChangeTileIndex(Voxel v, Transform tile, int index)
	{
		// Finds the face slot holding this tile. If none matches, the indices stay as they were,
		// but the rebuild still runs.
		for (int i = 0; i < v.spawnedTiles.Count; i++)
		{
			if (v.spawnedTiles[i] == tile)
			{
				v.tileIndex[i] = index;
				break;
			}
		}
		GenerateTiles();
	}

	public int GetTileIndex(Voxel v, Transform tile)
	{
		for (int i = 0; i < v.spawnedTiles.Count; i++)
		{
			if (v.spawnedTiles[i] == tile)
			{
				return v.tileIndex[i];
			}
		}

		// Returns 0 when the tile is not one of this voxel's faces.
		return 0;
	}


}
