/*
 * Sets the Animator's RandomSpeed float once at start to a random value between lowRandom and
 * highRandom.
 */
using UnityEngine;

public class AnimRandomSpeed : MonoBehaviour
{
    public float lowRandom = 1.0f;
    public float highRandom = 1.4f;

    void Start()
    {
        GetComponent<Animator>().SetFloat("RandomSpeed", Random.Range(lowRandom, highRandom));
    }
}
