/*
 * Steers the object around a looping list of world points. It always moves forward along its own
 * facing and turns gradually toward the current target point. It advances to the next point once
 * it is within the distance threshold. After the last point it wraps to the first, and it can
 * teleport there with a fixed rotation. When the object is selected, the gizmos draw the closed
 * loop and highlight the current target.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowPath : MonoBehaviour
{
    public Vector3[] pathPoints;

    public float moveSpeed = 5f;
    public float trackSpeed = 0.5f;

    public float pointDistanceThreshold = 6f;

    public int currentPoint = 0;

    public bool resetToZeroOnEnd;

    public Vector3 resetRotation;

    void Update()
    {
        if ((transform.position - pathPoints[currentPoint]).magnitude < pointDistanceThreshold)
        {
            currentPoint++;

            if (currentPoint > pathPoints.Length - 1)
            {
                currentPoint = 0;

                if (resetToZeroOnEnd)
                {
                    transform.position = pathPoints[currentPoint];

                    transform.eulerAngles = resetRotation;
                }
            }
        }

        transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        // Each frame the rotation closes the fraction deltaTime × trackSpeed of the remaining
        // angle, about 0.8% at 60 fps with trackSpeed 0.5.
        Quaternion targetRotation = Quaternion.LookRotation(pathPoints[currentPoint] - transform.position);

        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * trackSpeed);
    }

    void OnDrawGizmosSelected()
    {
        for (int i = 0; i < pathPoints.Length; i++)
        {
            if (i == currentPoint)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(pathPoints[i], 4f);
            }
            else
            {
                Gizmos.color = Color.white;
                Gizmos.DrawSphere(pathPoints[i], 2f);
            }

            Gizmos.color = Color.white;

            if (i == pathPoints.Length - 1)
                Gizmos.DrawLine(pathPoints[i], pathPoints[0]);
            else
                Gizmos.DrawLine(pathPoints[i], pathPoints[i + 1]);
        }
    }
}
