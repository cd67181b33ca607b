using UnityEngine;

public class UiShowResolution : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<UnityEngine.UI.Text>().text = Screen.width.ToString() + "x" + Screen.height.ToString();
    }

}
