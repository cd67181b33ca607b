/*
 * Gives each enabled decal a random size, a spin about its up axis and a tiny vertical offset.
 */
using UnityEngine;

public class DecalRandomStartTransform : MonoBehaviour
{
    private Vector3 startScale;

    private void Awake()
    {
        // Scaling from this Awake value keeps repeated enables from compounding the size.
        startScale = base.transform.localScale;
    }

    private void OnEnable()
    {
        float scaleFactor = Random.Range(0.8f, 1.2f);
        base.transform.localScale = startScale * scaleFactor;
        base.transform.Rotate(Vector3.up * (float)Random.Range(0, 360));
        base.transform.Translate(Vector3.up * Random.Range(-0.01f, 0.01f));
    }
}
