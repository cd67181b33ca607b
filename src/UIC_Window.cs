/*
 * Base window that shows or hides a main object and an optional overlay.
 */
using UnityEngine;

public class UIC_Window : MonoBehaviour
{
    public GameObject baseWindow;
    public GameObject baseOverlay;

    public GameObject[] activateOnDeactivate;

    /// <summary>
    /// Also activates every object in activateOnDeactivate before hiding the window and overlay.
    /// </summary>
    public void DeactivateMenu()
    {
        foreach (GameObject activateMenu in activateOnDeactivate)
        {
            activateMenu.SetActive(true);
        }

        baseWindow.SetActive(false);

        if (baseOverlay)
            baseOverlay.SetActive(false);
    }

    /// <summary>
    /// Hides only the window, leaving the overlay on for the window that subclasses open in its
    /// place.
    /// </summary>
    public void DeactivateMenu_KeepOverlay()
    {
        baseWindow.SetActive(false);
    }

    public void ActivateMenu()
    {
        baseWindow.SetActive(true);

        if (baseOverlay)
            baseOverlay.SetActive(true);
    }
}
