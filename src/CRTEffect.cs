/*
 * Declares an empty Unity component whose event methods also run outside Play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CRTEffect : MonoBehaviour
{
}
