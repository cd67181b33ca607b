/*
 * Activate does nothing here; it is virtual so derived traps supply the behaviour.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

    #region Public Methods

    public virtual void Activate()
    {
        //What the trap does
    }

    #endregion
}
