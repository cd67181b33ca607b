/*
 * One page of a menu built from GameObjects. Navigate hides this page, shows
 * navigationPoints[goTo] and selects its default button. NavigateBack, also called on escape,
 * shows navigateBackwards; with none set, a main menu page returns to the splash. The start and
 * load buttons load a scene and switch UiMenuController to its loading view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UiMenu : MonoBehaviour
{
    public Button selectOnEnable;

    public GameObject[] navigationPoints;

    public GameObject navigateBackwards;

    public bool isMainMenu;

    private void Update()
    {
        if (InputController.main.GetEscape())
        {
            NavigateBack();
        }
    }

    public void LoadGame()
    {
        
    }

    /// <summary>
    /// Selection is cleared first, then set again. GetComponentInChildren checks the object itself
    /// first, so this is normally selectOnEnable's own button.
    /// </summary>
    public void SetButtonSelected()
    {
        EventSystem.current.SetSelectedGameObject(null);
        if (selectOnEnable)
            EventSystem.current.SetSelectedGameObject(selectOnEnable.GetComponentInChildren<Button>().gameObject, null);

    }

    void OnEnable()
    {
        SetButtonSelected();
    }

    public void Navigate(int goTo)
    {
        UiMenuController.main.PlaySelectActivateSound();

        // The method keeps running after this object is deactivated, so the target page is still
        // shown.
        gameObject.SetActive(false);
        navigationPoints[goTo].SetActive(true);
        // The target must carry a UiMenu component, or this call fails.
        navigationPoints[goTo].GetComponent<UiMenu>().SetButtonSelected();
    }

    public void NavigateBack()
    {
        UiMenuController.main.PlaySelectBackSound();

        gameObject.SetActive(false);
        if (navigateBackwards != null)
        {
            navigateBackwards.SetActive(true);
        }
        else
        {
            // A page with no back target that is not the main menu just hides itself.
            if (isMainMenu)
            {
                UiMenuController.main.GotoSplash();
            }
        }
    }

    public void ButtonExit()
    {
        Application.Quit();
    }

    public void ButtonInvalid()
    {
        UiMenuController.main.PlaySelectInvalidSound();
    }

    public void ButtonStartGame(int skill)
    {
        // Skill is stored before the load, so the next scene can read it.
        GameSkill.currentSkill = skill;
        // The scene load finishes on the next frame, so SetLoading still runs this frame.
        SceneManager.LoadScene(1);
        UiMenuController.main.SetLoading();
        gameObject.SetActive(false);
    }

    public void ButtonLoadLevel(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        UiMenuController.main.SetLoading();
        gameObject.SetActive(false);
    }
}
