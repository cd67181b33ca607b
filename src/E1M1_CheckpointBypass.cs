/*
 * Component with no members, so adding it changes no behaviour by itself.
 */
using UnityEngine;

public class E1M1_CheckpointBypass : MonoBehaviour
{
}
