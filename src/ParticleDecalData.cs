/*
 * Plain data holder for a decal's position, size, rotation and colour.
 */
using UnityEngine;

public class ParticleDecalData  {

	public Vector3 position;
	public float size;
	public Vector3 rotation;
	public Color color;
}
