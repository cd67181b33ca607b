/*
 * Exit confirmation. On enable it shows a random message with a keyboard prompt. Y quits. Any
 * other key spawns spawnOnReverse in this object's place under the same parent, then destroys this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiExitMessage : MonoBehaviour
{
    public Text baseText;
    public string[] exitMessages;
    public Transform spawnOnReverse;

    public void OnEnable()
    {
        // The int Random.Range excludes its maximum, so the index runs from 0 to Length - 1;
        // exitMessages must not be empty.
        baseText.text = exitMessages[Random.Range(0, exitMessages.Length)] + "\n" + "\n" + "(PRESS Y TO LEAVE)";
    }

    void Update()
    {
        // Y is checked first because pressing Y also sets Input.anyKeyDown.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Application.Quit();
            return;
        }

        if (Input.anyKeyDown)
            Revert();
    }

    void Revert()
    {
        Transform createdExit = Instantiate(spawnOnReverse, Vector3.zero, Quaternion.identity);
        // Parenting with worldPositionStays false keeps the prefab's local layout; the position is
        // then copied over.
        createdExit.SetParent(this.transform.parent, false);
        createdExit.position = this.transform.position;

        Destroy(this.gameObject);
    }

}
