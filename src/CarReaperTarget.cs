/*
 * Places a ground marker straight below this object along its local down axis, scales it with
 * distance from the player's camera and shows that distance as text.
 */
using UnityEngine;

public class CarReaperTarget : MonoBehaviour
{
    public Transform target;
    public TextMesh targetTextDisplay;
    public LayerMask traceMask;

    void Update()
    {
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(new Ray()
        {
            origin = this.transform.position,
            direction = -this.transform.up
        }, out hit, 1000.0f, traceMask))
        {
            // Hits closer than 14.5 units are pushed down to 14.5; with no hit within 1000 units
            // the marker sits 50 units below.
            if ((hit.point - transform.position).magnitude < 14.5f)
                target.position = transform.position - transform.up * 14.5f;
            else
                target.position = hit.point;
        }
        else
            target.position = transform.position - transform.up * 50;

        // Scale grows by 0.03 per unit, so a marker 100 units away gets scale 3.
        float factor = (target.position - PlayerController.main.cameraTransform.position).magnitude * 0.03f;
        target.localScale = new Vector3(factor, factor, factor);
        targetTextDisplay.text = (target.position - PlayerController.main.cameraTransform.position).magnitude.ToString();
    }
}
