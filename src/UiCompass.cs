/*
 * Draws a scrolling compass strip with one marker per objective from
 * PlayerController.main.currentObjectiveMarker, and hides the whole compass when that list is
 * empty. Each marker's position comes from the angle between the player's facing and the direction
 * to the marker, flattened to the XZ plane.
 */
using UnityEngine;
using UnityEngine.UI;

//Maintains the refresh of the on-screen compass.
public class UiCompass : MonoBehaviour
{
    public RawImage compassImage;
    public Image[] compassMarkers;
    public Text compassObjectiveText;
    public Text automapText;
    public GameObject uiCompass;
    private float compassUnit;

    private void Update()
    {
        uiCompass.SetActive((PlayerController.main.currentObjectiveMarker.Count > 0));
        if (!uiCompass.activeSelf)
        {
            return;
        }
        // Yaw divided by 360 scrolls the strip texture; for example, facing 90° offsets the uv x
        // by 0.25.
        compassImage.uvRect = new Rect(PlayerController.main.transform.localEulerAngles.y / 360f, 0, 1f, 1f);
        for (int i = 0; i < compassMarkers.Length; i++)
        {
            // Objectives beyond compassMarkers.Length are not drawn.
            if(i < PlayerController.main.currentObjectiveMarker.Count)
            {
                compassMarkers[i].gameObject.SetActive(true);
                compassMarkers[i].rectTransform.anchoredPosition = GetPosOnCompass(PlayerController.main.currentObjectiveMarker[i]);
            }
            else
            {
                compassMarkers[i].gameObject.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        
    }

    private void Start()
    {
        //Width / 360 is one degree, based on a range of 360 degrees.
        compassUnit = compassImage.rectTransform.rect.width / 360f;
    }

    private Vector2 GetPosOnCompass(ObjectiveMarker marker)
    {
        // playerForward holds the player's XZ position and playerPos holds its XZ facing, which is
        // how the angle below uses them.
        Vector2 playerForward = new Vector2(PlayerController.main.transform.position.x, PlayerController.main.transform.position.z);
        Vector2 playerPos = new Vector2(PlayerController.main.transform.forward.x, PlayerController.main.transform.forward.z);
        float angle = Vector2.SignedAngle(marker.position - playerForward, playerPos);     
        // Wider angles, including objectives behind the player, stop at ±84°. Example: a 720-pixel
        // strip gives a compassUnit of 2, so 30° places the marker 60 pixels from its anchor.
        angle = Mathf.Clamp(angle, -84f, 84f);
        return new Vector2(compassUnit * angle, 0f);
    }
}
