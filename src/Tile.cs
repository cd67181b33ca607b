/*
 * An empty MonoBehaviour with no fields or behavior, usable only as a type attached to objects.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
}
