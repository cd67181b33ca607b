/*
 * Keeps standard AiVitals behaviour under its own type name.
 */
using UnityEngine;

public class RipperVitals : AiVitals
{
}
