/*
 * Empty component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;

public class UtilityCopyAiValues : MonoBehaviour
{
}
