/*
 * Builds a menu from serialized Menu data. Navigate picks a menu by index, destroys the old
 * buttons and creates one prefabButton per MenuButton, passing each its data and this system
 * through GmsButton.Instance. currentMenu and previousMenu are shared state, and previousMenu is
 * recomputed from the menu's navigateBack name on every Navigate. GoBack, also fired by the escape
 * key each frame, returns to previousMenu. Backing out of menu 0 removes the buttons, spawns
 * spawnOnExit if one is set, and then either unpauses the player or destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuSystem : MonoBehaviour
{
    #region PROPERTIES
    [System.Serializable]
    public class MenuButton
    {
        public string text;
        public ButtonType type;
        public string navigateOnPress; // determines where we move to
        public string[] toggleNames; // if its a toggle button, specifies possible actions
        public string attachedPref; // is this button attached to a setting?
        public Transform spawnMenu; // is this button ALSO used to spawn a menu?
        public float sliderMax = 1.0f;

    }

    [System.Serializable]
    public class Menu
    {
        public string menuName;
        public MenuButton[] buttons;
        public string navigateBack;
        public bool fatMenu;
    }

    public Menu[] menus;
    public bool instanceOnEnable;
    public Transform spawnOnExit;
    /// <summary>
    /// Index of the menu GoBack returns to. It comes from navigateBack and is 0 when that name
    /// matches no menu.
    /// </summary>
    int previousMenu;
    int currentMenu;



    public Transform prefabButton;
    /// <summary>
    /// Live button instances for the current menu. Cleanup destroys them and Navigate refills the
    /// array with one entry per MenuButton.
    /// </summary>
    public Transform[] buttons;

    public bool isMain;
    #endregion

    #region FUNCTIONS
    public void OnEnable()
    {
        if (instanceOnEnable)
        {
            Begin();
        }
    }

    void Cleanup()
    {
        if (buttons.Length == 0) return;

        foreach (Transform t in buttons)
        {
            Destroy(t.gameObject);
        }

        buttons = new Transform[0];
    }

    public void Begin()
    {
        Navigate(0);
    }

    /// <summary>
    /// Linear search by menuName, so when names are duplicated the first match wins.
    /// </summary>
    public int ReturnButtonIndex(string n)
    {
        // returns 0 if couldnt find results or if its going to the main
        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i].menuName == n)
            {
                return i;
            }
        }

        return 0;
    }

    public enum ButtonType
    {
        Stub,
        Navigate,
        Slider,
        Toggle,
        IntSlider,
        SpawnMenu,
        RevertOptions,
        ReturnToMain
    }

    public void Navigate(int navigateTo)
    {
        // the int will navigate us and select the relevant menu to draw
        currentMenu = navigateTo;
        previousMenu = ReturnButtonIndex(menus[currentMenu].navigateBack);

        // Must run before the array is replaced, because Cleanup finds the old button objects
        // through that array.
        Cleanup();

        // spawn gameobjects to cover the buttons
        buttons = new Transform[menus[currentMenu].buttons.Length];
        Transform newButton = null;

        for (int i = 0; i < menus[currentMenu].buttons.Length; i++)
        {
            // create button and text
            newButton = Instantiate(prefabButton, Vector3.zero, Quaternion.identity);
            newButton.SetParent(transform, false);
            // Buttons step down 50 units each, and menus with more than 8 buttons start 370
            // higher. Example: with 10 buttons, button 0 sits at y = 370 and button 9 at y = 370 -
            // 450 = -80.
            newButton.localPosition = Vector3.zero - new Vector3(0, (i * 50) - ((menus[currentMenu].buttons.Length > 8) ? 370 : 0), 0);
            newButton.GetComponent<GmsButton>().Instance(menus[currentMenu].buttons[i], this);
            if (menus[currentMenu].fatMenu)
            {
                newButton.GetComponent<GmsButton>().MakeFat();
            }

            buttons[i] = newButton;
        }
    }

    #endregion

    #region UPDATES AND CLOSE COMMANDS
    private void Update()
    {
        DetectKeystroke();
    }

    public void GoBack()
    {
        if (currentMenu != 0)
        {
            Navigate(previousMenu);

        }
        else
        {
            Cleanup();
            SpawnOnExit();
            
            // The main menu stays alive and only unpauses the player. Any other menu, or the main
            // one when no player exists, destroys itself.
            if (isMain && PlayerController.main != null)
                PlayerController.main.Unpause();
            else
                Destroy(gameObject);
        }
    }

    // Checks for escape key input to go back
    void DetectKeystroke()
    {
        if (InputController.main.GetEscape()) GoBack();
    }

    /// <summary>
    /// Replaces this menu with an instance of m under the same parent and at the same position,
    /// then destroys its own buttons and itself.
    /// </summary>
    public void SpawnMenu(Transform m)
    {
        Transform newButton = Instantiate(m, Vector3.zero, Quaternion.identity);
        newButton.SetParent(transform.parent, false);
        newButton.position = transform.position;
        Cleanup();
        Destroy(this.gameObject);
    }

    void SpawnOnExit()
    {
        if (spawnOnExit == null) return;
        Transform newButton = Instantiate(spawnOnExit, Vector3.zero, Quaternion.identity);
        newButton.SetParent(transform.parent, false);
        newButton.position = transform.position;
    }
    #endregion
}
