/*
 * Inspector holder for the pieces a stretched billboard can be built from. These are six piece
 * types with a prefab each, four offset materials and a texture. At runtime it only draws gizmos:
 * a unit cube at the object and a blue half-size cube two units to its left.
 */
using UnityEngine;

public class UtilityStretchBillboard : MonoBehaviour
{
    public enum StretchBillboardType
    {
        Cap1 = 0,
        Cap2 = 1,
        Straight = 2,
        Inward = 3,
        Outward1 = 4,
        Outward2 = 5
    }

    /// <summary>
    /// Defaults to a single entry with the value Cap1.
    /// </summary>
    public StretchBillboardType[] billboardTypes = new StretchBillboardType[1];

    public Transform prefabCap1;
    public Transform prefabCap2;
    public Transform prefabStraight;
    public Transform prefabBendOutward1;
    public Transform prefabBendOutward2;
    public Transform prefabBendInward;

    public Material materialOffset0;
    public Material materialOffset1;
    public Material materialOffset2;
    public Material materialOffset3;

    [HideInInspector]
    public Texture2D billboardTexture;

    public void OnDrawGizmos()
    {
        // Drawn before the colour is set, so this cube takes whatever gizmo colour is currently
        // set.
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(transform.position - transform.right * 2, new Vector3(.5f, .5f, .5f));
    }
}
