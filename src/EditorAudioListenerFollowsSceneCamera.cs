/*
 * Runs in edit mode too, moving this object to the currently rendering camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorAudioListenerFollowsSceneCamera : MonoBehaviour
{
    void Update ()
    {
        if (Camera.current)
        {
            this.transform.position = Camera.current.transform.position;
        }
    }
}
