/*
 * Swaps tabs on click. Every deactivate object is hidden first, so activate still ends up shown
 * even if it is also listed there.
 */
using UnityEngine;

public class MenuChangeTab : MonoBehaviour
{
    public GameObject[] deactivate;
    public GameObject activate;

    public void Clicked()
    {
        foreach(GameObject g in deactivate)
        {
            g.SetActive(false);
        }
        activate.SetActive(true);
    }
}
