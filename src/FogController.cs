/*
 * Publishes the most recently awakened instance statically, alongside a fog end distance.
 */
using UnityEngine;

public class FogController : MonoBehaviour
{
    public static FogController main;

    public float targetEnd = 80f;

    void Awake()
    {
        main = this;
    }
}
