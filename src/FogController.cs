using UnityEngine;

public class FogController : MonoBehaviour
{
    public static FogController main;

    public float targetEnd = 80f;
    public float currentEnd = 80f;
    public float blendSpeed = 1f;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        currentEnd = Mathf.Lerp(currentEnd, targetEnd, blendSpeed * Time.deltaTime);
    }
}
