/*
 * Deactivates every object in disableGameObject and then activates every object in
 * enableGameObject, so an object listed in both ends up active. It does not call the base
 * Activate.
 */
using UnityEngine;

public class TriggerGotoSection3_E1M8 : TriggerAction
{
    public GameObject[] disableGameObject;
    public GameObject[] enableGameObject;

    #region Public Methods
    public override void Activate()
    {
        foreach(GameObject g in disableGameObject)
        {
            g.SetActive(false);
        }

        foreach (GameObject g in enableGameObject)
        {
            g.SetActive(true);
        }
    }

    #endregion
}
