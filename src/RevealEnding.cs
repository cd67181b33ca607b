/*
 * Each frame, shows the listed objects only while the B key is held.
 */
using UnityEngine;

public class RevealEnding : MonoBehaviour
{
    public GameObject[] activateOnSpace;

    private void Update()
    {
        foreach (var item in activateOnSpace)
        {
            item.SetActive(Input.GetKey(KeyCode.B));
        }
    }

}
