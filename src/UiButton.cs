/*
 * Plays the menu's move sound whenever this element becomes selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiButton : MonoBehaviour, ISelectHandler
{
    public void OnSelect(BaseEventData eventData) {
        UiMenuController.main.PlaySelectMoveSound();
    }
}
