/*
 * Holds a single public isReady flag, false by default, with no behaviour.
 */
using UnityEngine;

public class UtilityCleanup : MonoBehaviour
{
    public bool isReady = false;
}
