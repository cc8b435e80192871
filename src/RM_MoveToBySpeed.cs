/*
 * Moves its object at constant speed along straight segments, through optional waypoints, to
 * destinationPosition, then removes itself. Start works out a unit direction for each segment.
 * Update steps along the current segment and snaps to the target once the remaining distance is
 * within one frame's step. On arrival it can replace z, broadcasts finishEvent when that is
 * non-empty, and destroys this component.
 */
using UnityEngine;

public class RM_MoveToBySpeed : MonoBehaviour {

    public Vector3 destinationPosition;
    public bool useIntermediatePositions;
    public Vector3[] intermediatePositions;
    public float speed;
    public bool resetZAtTheEnd;
    public float zForReset;
    public string finishEvent;
    private Vector3 direction, lastDirection, newDirection;
    private int counter;

    /// <summary>
    /// Unit vector toward intermediatePositions[i] from the previous point; the first entry starts
    /// from the object's start position.
    /// </summary>
    private Vector3[] intermediateDirections;

    // Use this for initialization
    void Start()
    {
        // With the option on but no waypoints, the object goes straight to the destination.
        if (useIntermediatePositions && intermediatePositions != null && intermediatePositions.Length > 0)
        {
            counter = 0;
            intermediateDirections = new Vector3[intermediatePositions.Length];
            // Dividing a vector by its magnitude normalises it. For example, from (0,0,0) to
            // (3,4,0) gives (0.6,0.8,0).
            intermediateDirections[0] = (intermediatePositions[0] - transform.position)/ (intermediatePositions[0] - transform.position).magnitude;
            for (int i=1; i<intermediateDirections.Length;i++)
            {
                intermediateDirections[i] = (intermediatePositions[i] - intermediatePositions[i - 1]) / (intermediatePositions[i] - intermediatePositions[i - 1]).magnitude;
            }
            direction = (destinationPosition - intermediatePositions[intermediatePositions.Length - 1]) / (destinationPosition - intermediatePositions[intermediatePositions.Length - 1]).magnitude;
        }
        else
        {
            intermediatePositions = new Vector3[0];
            intermediateDirections = new Vector3[0];
            direction = (destinationPosition - transform.position) / (destinationPosition - transform.position).magnitude;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ((useIntermediatePositions) && counter < intermediatePositions.Length)
        {
            // Example: speed 100 at 0.02 s per frame is a 2-unit step. Once the waypoint is 2
            // units or less away, the object lands exactly on it instead of overshooting, and
            // counter moves on to the next waypoint.
            if (Time.deltaTime*speed < Vector3.Distance(intermediatePositions[counter], transform.position))
            {
                transform.position += intermediateDirections[counter] * speed * Time.deltaTime;               
            }
            else
            {
                transform.position = intermediatePositions[counter];
                counter++;
            }
        }
        else
        {
            if (Time.deltaTime*speed < Vector3.Distance(destinationPosition, transform.position))
            {
                transform.position += direction * speed * Time.deltaTime;
            }
            else
            {
                if (resetZAtTheEnd)
                {
                    transform.position = new Vector3(this.destinationPosition.x, this.destinationPosition.y, zForReset);
                }
                else
                {
                    transform.position = destinationPosition;
                }
                if (finishEvent != null && finishEvent.Length > 0)
                {
                    PlayMakerFSM.BroadcastEvent(finishEvent);

                }
                // Only this component is destroyed, so the object stays at its final position.
                DestroyObject(transform.GetComponent<RM_MoveToBySpeed>());
            }
        }
    }
}
