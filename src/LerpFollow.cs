/*
 * Eases an object toward its target plus an offset on each physics step, moving a fraction
 * speed*dt of the remaining gap. The offset is applied along either world axes or the target's own
 * axes. CatchUp switches to a mode whose speed ramps up from zero until the object is within the
 * deadzone, then snaps it onto the point. NewTimeScale queues a rescale of all speeds, which is
 * applied after the next move.
 */
using UnityEngine;

public class LerpFollow : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset = Vector3.zero;
    public float speed = 1.0f;
    public float catchUpAccel = 10.0f;
    public bool offsetInWorld = true;
    public float deadzone = 0.01f;
    public bool snapTo = true;

    private Vector3 targetPoint;
    private float newTimeScale = 0.0f;
    public float NewTimeScale { get { return newTimeScale; } set { newTimeScale = value; } }

    private float tempSpeed;
    private bool catchUp;

	// Use this for initialization
	void Start () {
        if (target != null)
        {
            // Start places the object using the world offset, whatever offsetInWorld says.
            transform.position = target.transform.position + offset;
        }
	}
	
	void FixedUpdate ()
    {
        if (target != null)
        {
            if (offsetInWorld)
            {
                targetPoint = target.transform.position + offset;
            }
            else
            {
                targetPoint = target.transform.position + target.transform.right * offset.x +
                    target.transform.up * offset.y + target.transform.forward * offset.z;
            }
            Vector3 dif = targetPoint - transform.position;
            if (catchUp)
            {
                // tempSpeed grows by catchUpAccel each second. With an acceleration of 10 and a
                // 0.02 s step, it reaches 0.2, then 0.4, giving Lerp fractions of 0.004, then
                // 0.008.
                tempSpeed += catchUpAccel * Time.fixedDeltaTime;
                transform.position = Vector3.Lerp(transform.position, targetPoint, tempSpeed * Time.fixedDeltaTime);
                dif = targetPoint - transform.position;
                if (dif.magnitude < deadzone)
                {
                    catchUp = false;
                    tempSpeed = 0;
                    transform.position = targetPoint;
                    // Returning here skips any pending time-scale change until a later step.
                    return;
                }
            }
            else if (speed == 0 && snapTo)
            {
                transform.position = targetPoint;
            }
            else
            {
                if (dif.magnitude < deadzone)
                {
                    return;
                }
                // For example, a speed of 5 and a 0.02 s step cover 10% of the remaining gap per
                // step. Lerp clamps the fraction at 1, which lands the object exactly on the
                // point.
                transform.position = Vector3.Lerp(transform.position, targetPoint, speed * Time.fixedDeltaTime);
            }
            // A value of zero means no rescale is pending.
            if (newTimeScale != 0)
            {
                ChangeSpeed(newTimeScale);
                newTimeScale = 0;
            }
        }
	}

    /// <summary>
    /// newTarget must not be null. The object is placed at once instead of eased.
    /// </summary>
    public void SetTarget(GameObject newTarget)
    {
        target = newTarget;
        if (offsetInWorld)
        {
            transform.position = target.transform.position + offset;
        }
        else 
        {
            transform.position = target.transform.position + target.transform.TransformDirection(offset);
        }
    }

    public void CatchUp()
    {
        catchUp = true;
        tempSpeed = 0;
    }

    public void ChangeSpeed(float scale)
    {
        tempSpeed *= scale;
        speed *= scale;
        // Scaling all three rates keeps catch-up in proportion to normal following.
        catchUpAccel *= scale;
    }
}
