/*
 * Empty component; it declares no members and does nothing when attached.
 */
using UnityEngine;

public class UtilityFixMaterials : MonoBehaviour {


}
