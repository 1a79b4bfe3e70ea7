/*
 * Moves an object toward a point at an offset from its target, shifted ahead by the target's
 * velocity times velProj. Movement uses a constant speed, or jumps straight there when speed is 0.
 * The ExecuteInEditMode attribute lets it also run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
internal class OverheadFollow : MonoBehaviour
{
    public GameObject target;
    private Vector3 targetPrevPos;
    private Vector3 targetVel;
    public Vector3 offset = Vector3.zero;
    public float velProj = 0.0f;
    public bool offsetInWorld = true;
    private Vector3 targetPoint;
    public float speed = 0.0f;
    
    // Use this for initialization
    void Start ()
    {
        if (target != null)
        {
            transform.position = target.transform.position + offset;
            // Seeds the previous position for the first velocity estimate.
            targetPrevPos = target.transform.position;
        }
    }
    
    void FixedUpdate ()
    {
        if (target != null)
        {
            // A non-kinematic body reports its physics velocity. For other bodies, velocity is
            // estimated from the position change over one fixed step. For example, 0.1 units in
            // 0.02 s gives 5 units/s.
            if (target.rigidbody && !target.rigidbody.isKinematic)
            {
                targetVel = target.rigidbody.velocity;
            }
            else
            {
                targetVel = (target.transform.position - targetPrevPos) / Time.fixedDeltaTime;
                targetPrevPos = target.transform.position;
            }
            
            if (offsetInWorld)
            {
                // For example, with velProj 0.5 and a velocity of (4,0,0), the point lies 2 units
                // ahead of the offset position.
                targetPoint = target.transform.position + offset + targetVel * velProj;
            }
            else
            {
                targetPoint = target.transform.position + target.transform.TransformDirection(offset) + targetVel * velProj;
            }
            Vector3 dif = targetPoint - transform.position;
            // If the remaining gap fits within one step, the object snaps onto the point instead
            // of overshooting. Inside FixedUpdate, Time.deltaTime returns the fixed step, so a
            // speed of 10 with a 0.02 s step moves 0.2 units.
            if (dif.magnitude < speed * Time.deltaTime || speed == 0)
            {
                transform.position = targetPoint;
            }
            else
            {
                transform.position += dif.normalized * speed * Time.deltaTime;
            }
        }
    }

    public void SetTarget(GameObject newTarget)
    {
        target = newTarget;
        // Reseeding here stops the next estimate from counting the jump between targets as
        // velocity.
        targetPrevPos = target.transform.position;
        if (offsetInWorld)
        {
            transform.position = target.transform.position + offset;
        }
        else 
        {
            transform.position = target.transform.position + target.transform.TransformDirection(offset);
        }
    }
}
