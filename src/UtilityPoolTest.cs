/*
 * Pressing F spawns the pot smash effect from the pool at this object's position and rotation.
 */
#pragma warning disable
using UnityEngine;

public class UtilityPoolTest : MonoBehaviour
{
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F))
        {
            Pooling.fx.SpawnFx(Pooling.Fx.FxPotSmash, transform.position, transform.rotation);
        }
    }
}
