/*
 * Eases this camera each frame toward a position that puts the target at screen centre.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{

    public Transform target;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;


    void Update()
    {
        if (target)
        {
            Vector3 point = camera.WorldToViewportPoint(target.position);
            // Offset from the screen-centre world point, at the target's depth, to the target.
            Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + delta;
            // The camera's height is held at zero.
            destination.y = 0;

            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }
}
