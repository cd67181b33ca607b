/*
 * Holds the transforms for one tileset, grouped by role: floor, wall, ceiling, prop painter sets
 * and collider stubs. It also holds tile sizes, sticker materials and an automap material, and has
 * no behavior of its own.
 */
using UnityEngine;

public class TileGroup : MonoBehaviour {

	public Transform stub;

	public Transform[] floor;
	public Transform[] wall;
	public Transform[] ceiling;

	public Transform[] propPainterAircon;
	public Transform[] propPainterSign;
	public Transform[] propPainterLamp;

	public Vector3 propPainterDefaultRotation;

	public Transform[] colliderStubs;

	public float tilesetSize = 4;
	public float tileOffsetAmount = 16;

	/// <summary>
	/// Starts as an empty array rather than null.
	/// </summary>
	public Material[] stickers = new Material[0];

	public Material sharedAutomapMaterial;
}
