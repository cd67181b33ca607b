/*
 * A StateMachineBehaviour subclass with no members, so attaching it to animator states adds no
 * behaviour.
 */
using UnityEngine;

public class PlayerNetworkAnimation : StateMachineBehaviour
{
}
