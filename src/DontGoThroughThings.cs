/*
 * Catches a rigidbody that moves so far in one physics step that it could skip past a collider.
 * Each FixedUpdate compares the rigidbody's position with the one recorded on the previous step.
 * If it moved further than its smallest bounds extent, a raycast along that path looks for
 * anything it crossed. A solid hit pulls the body back to just before the hit point, and a trigger
 * hit can be forwarded as an OnTriggerEnter message.
 */
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour
{
    public bool sendTriggerMessage = false;
    public LayerMask layerMask = -1;
    public float skinWidth = 0.1f; //probably doesn't need to be changed

    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    private Vector3 previousPosition;
    private Rigidbody myRigidbody;
    private Collider myCollider;
    //initialize values
    void Start()
    {
        Reset();
    }

    void Reset()
    {
        myRigidbody = GetComponent<Rigidbody>();
        myCollider = GetComponent<Collider>();
        previousPosition = myRigidbody.position;
        // This is the smallest half-size of the collider's world bounds, and it is the step length
        // above which a raycast is made.
        minimumExtent = Mathf.Min(Mathf.Min(myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z);
        // With extent 0.5 and skinWidth 0.1, partialExtent is 0.45, so the body ends 0.45 short of
        // the hit point.
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }
    void OnEnable()
    {
        Reset();
    }

    void FixedUpdate()
    {
        //have we moved more than our minimum extent? dont do this if we havent moved more than out min extent :3
        Vector3 movementThisStep = myRigidbody.position - previousPosition;
        float movementSqrMagnitude = movementThisStep.sqrMagnitude;

        // Squared lengths are compared so the square root is taken only when a raycast is actually
        // needed.
        if (movementSqrMagnitude > sqrMinimumExtent)
        {
            float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
            RaycastHit hitInfo;

            //check for obstructions we might have missed
            if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
            {
                if (!hitInfo.collider)
                    return;

                if (sendTriggerMessage && myCollider && hitInfo.collider.isTrigger)
                    hitInfo.collider.SendMessage("OnTriggerEnter", myCollider);

                // This steps back from the hit point along the unit movement direction by
                // partialExtent. Trigger hits leave the position unchanged.
                if (!hitInfo.collider.isTrigger)
                    myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent;
            }
        }
        // The position is recorded after any correction, so the next step measures from where the
        // body was placed.
        previousPosition = myRigidbody.position;
    }
}
