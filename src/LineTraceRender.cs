/*
 * Stops this object's particle system once anything blocks the straight line from it to the
 * player's camera. Nothing here restarts it.
 */
using UnityEngine;

public class LineTraceRender : MonoBehaviour
{
    ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

        void FixedUpdate()
    {
        if(Physics.Linecast(transform.position, PlayerController.main.cameraTransform.position))
        {
            ps.Stop();
        }
    }
}
