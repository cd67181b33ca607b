/*
 * Launches the dying unit forward. DeathThrust disables navigation and starts a forward flight at
 * 20 units per second while keeping the combat's thrust effect playing. Any collision during the
 * thrust spawns a rocket explosion and destroys the object.
 */
using UnityEngine;
public class RocketJunkieVitals : AiVitals
{
    private bool doThrust;

    private bool doDeadSpin;

    private float deadSpinAccell;

    public GameObject deadSpinFx;

    private void FixedUpdate()
    {
        if (doThrust)
        {
            base.transform.Translate(Vector3.forward * 20f * Time.deltaTime);
            // The thrust effect restarts whenever it has stopped, so it keeps playing through the
            // flight.
            if (!cont.combat.GetComponent<RocketJunkieCombat>().fxThrust.isPlaying)
            {
                cont.combat.GetComponent<RocketJunkieCombat>().fxThrust.Play(true);
            }
        }

        if (doDeadSpin)
        {
            deadSpinAccell = Mathf.Clamp(deadSpinAccell + 15f * Time.deltaTime, 0f, 300f);
            base.transform.Rotate(Vector3.up * deadSpinAccell * Time.deltaTime);
            if (deadSpinAccell > 20f && !deadSpinFx.activeSelf)
            {
                deadSpinFx.SetActive(true);
            }
        }
    }

    public void DeathThrust()
    {
        cont.agent.enabled = false;
        doThrust = true;
    }

    public void OnCollisionEnter()
    {
        if (doThrust)
        {
            PoolManager.main.Spawn(PoolManager.PoolObject.FxLauncherRocketExplode, base.transform.position, Quaternion.identity);
            Object.Destroy(base.gameObject);
        }
    }
}
