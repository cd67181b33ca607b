/*
 * Implements a clickable car-menu object. Toggling it animates an Animator bool and claims or
 * releases the menu controller's focus, which the menu camera uses to frame the object. Any
 * attached UI appears 0.3 seconds after the object gains focus.
 */
using System.Collections;
using UnityEngine;

public class CarMenuInteractable : MonoBehaviour
{
	public GameObject uiToggle;

	public Transform cameraLockPosition;

	public Animator anim;

	public bool togglable = true;

	private bool isActive;

	private void OnMouseDown()
	{
		// A click does something only when togglable is true. Once an object with UI is active,
		// clicking it again does nothing, so it can be closed only through ForceExit.
		if ((togglable && uiToggle == null) || (togglable && !isActive))
		{
			Interact();
		}
	}

	public virtual void Interact()
	{
		if (togglable)
		{
			Toggle();
		}
	}

	public virtual void Toggle()
	{
		isActive = !isActive;
		SetTo(isActive);
	}

	public virtual void SetTo(bool setTo)
	{
		if (anim)
		{
			anim.SetBool("Active", setTo);
		}
		if (setTo)
		{
			CarMenuController.main.currentInteractive = this;
		}
		else
		{
			// Deactivating always clears the controller's focus, even when another interactable
			// currently holds it.
			CarMenuController.main.currentInteractive = null;
		}
		if (uiToggle && setTo)
		{
			StartCoroutine(DelayActivateUi());
		}
		else if (uiToggle)
		{
			uiToggle.SetActive(value: false);
		}
	}

	private IEnumerator DelayActivateUi()
	{
		yield return new WaitForSeconds(0.3f);
		// If focus moved elsewhere during the 0.3-second wait, the UI stays hidden.
		if (CarMenuController.main.currentInteractive == this)
		{
			uiToggle.SetActive(value: true);
		}
	}

	public virtual void ForceExit()
	{
		isActive = false;
		SetTo(isActive);
	}
}
