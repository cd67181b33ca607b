/*
 * Extends TurboUi_Button with four sprite fields for the next, complete, locked and base states;
 * the class itself does nothing with them.
 */
using UnityEngine;

public class UiCar_ButtonWorld : TurboUi_Button
{
	public Sprite stateNext;

	public Sprite stateComplete;

	public Sprite stateLocked;

	public Sprite stateBase;
}
