/*
 * Empty MonoBehaviour with no fields or methods; it adds only a component type to its object.
 */
using UnityEngine;

public class ReaperPod : MonoBehaviour
{



}
