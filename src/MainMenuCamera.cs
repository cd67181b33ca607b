/*
 * Eases the menu camera toward whichever preset transform was last chosen, and switches
 * post-processing by enabling exactly one profile object. Awake starts at preset 0, and SetCamera
 * changes the target by index.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
    public static MainMenuCamera main;

    public Transform[] cameraTransforms;

    private Transform currentCamera;

    public GameObject[] ppProfiles;

    public Transform mainCameraTransform;

    float trackSpeed = 8;

    public void Awake()
    {
        main = this;
        currentCamera = cameraTransforms[0];
    }

    public void SetCamera(int index)
    {
        currentCamera = cameraTransforms[index];
    }

    public void SetPostProcessingProfile(int profile)
    {
        for(int i = 0; i < ppProfiles.Length; i++)
        {
            // An out-of-range profile index disables every profile.
            if(i == profile)
            {
                ppProfiles[i].SetActive(true);
            }
            else
            {
                ppProfiles[i].SetActive(false);
            }
        }
    }

    void Update()
    {
        // The blend factor is 8 × deltaTime: at 60 fps about 13% of the remaining gap closes each
        // frame, and Lerp clamps the factor to 1, so it snaps when frames take longer than 0.125
        // s.
        mainCameraTransform.position = ((Vector3.Lerp(mainCameraTransform.position, currentCamera.transform.position, trackSpeed * Time.deltaTime)));
    // Each Euler axis uses LerpAngle, so it turns the short way across 0/360.
    mainCameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCameraTransform.eulerAngles.x, currentCamera.transform.eulerAngles.x, trackSpeed  * Time.deltaTime), Mathf.LerpAngle(mainCameraTransform.eulerAngles.y, currentCamera.transform.eulerAngles.y, trackSpeed  * Time.deltaTime), Mathf.LerpAngle(mainCameraTransform.eulerAngles.z, currentCamera.transform.eulerAngles.z, trackSpeed  * Time.deltaTime));
    }


}
