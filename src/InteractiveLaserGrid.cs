/*
 * Shows a laser beam from this transform to endTransform that can hurt via a capsule collider.
 * Activate shows the line, enables the capsule and fits both to the two points, and Disable hides
 * both. PostStart activates it when startActive is set. With constantUpdate, the fit is redone
 * every physics step so moving endpoints stay covered.
 */
using UnityEngine;

public class InteractiveLaserGrid : TriggerAction
{
    public LineRenderer line;
    public Transform endTransform;
    public CapsuleCollider cap;
    public bool startActive;
    public bool constantUpdate; //if start position or end position move at runtime.
    
    public override void PostStart()
    {
        if (startActive)
            Activate();
    }

    public override void Activate()
    {
        base.Activate();
        cap.gameObject.SetActive(true);
        line.enabled = true;
        SetPositions(true);
    }

    public override void Disable()
    {
        line.enabled = false;
        cap.gameObject.SetActive(false);
    }

    private void SetPositions(bool updateCollider)
    {
        line.SetPosition(0,transform.position);
        line.SetPosition(1,endTransform.position);

        if (!updateCollider)
            return;
        
        // The capsule sits at the midpoint. Example: start (0,0,0) and end (0,0,10) give centre
        // (0,0,5) and height 10.
        cap.transform.position = transform.position + (endTransform.position - transform.position) / 2;
        // LookAt aligns the capsule's local z with the beam, so its height runs along the beam
        // only if the capsule's direction is the Z axis.
        cap.transform.LookAt(transform.position);


        cap.height = (endTransform.position - transform.position).magnitude;

    }
    
    private void FixedUpdate()
    {
        if (!constantUpdate)
            return;
        
        SetPositions(true);
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawLine(transform.position,endTransform.position);
    }
}
