/*
 * On Awake, when doOverride is set, assigns the chosen sign type to every listed neon sign.
 */
using UnityEngine;

public class UtilitySetBillboard : MonoBehaviour
{
    public bool doOverride;
    public MasterNeonSign.SignType type;
    public MasterNeonSign[] signs;

    void Awake()
    {
        if (!doOverride)
            return;

        foreach (MasterNeonSign sign in signs)
        {
            sign.signAd = type;
        }
    }
}
