/*
 * Uses MadmanMotion's movement unchanged, under its own type name.
 */
using UnityEngine;

public class OverseerMotion : MadmanMotion
{
}
