/*
 * Declares an empty component class with no fields or behaviour.
 */
#pragma warning disable
using UnityEngine;

public class GroundPoundEventReciever : MonoBehaviour {
}
