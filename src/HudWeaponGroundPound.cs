/*
 * Weapon with no members of its own beyond HudWeapon's.
 */
using UnityEngine;

public class HudWeaponGroundPound : HudWeapon
{

}
