/*
 * Moves this object back and forth between two points set DistanceMove on either side of its start
 * position, swapping targets each time it arrives.
 */
using UnityEngine;

public class GroundMoveControl : MonoBehaviour
{
	public float speed;
	public Vector3 DistanceMove;
	private Vector3 StartPos,EndPos;
	private Vector3 nextPos;
	public bool StartDirection;


	
	// Use this for initialization
	void Start ()
	{
        // StartDirection picks which end is reached first; for example, a start of (0,0,0) with
        // DistanceMove (2,0,0) and true heads to (2,0,0) first.
        if (StartDirection)
        {
			StartPos = transform.position + DistanceMove;
			EndPos = transform.position - DistanceMove;
        }
		else
        {
			EndPos = transform.position + DistanceMove;
			StartPos = transform.position - DistanceMove;
		}
		nextPos = StartPos;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position,nextPos,speed*Time.smoothDeltaTime);
		// This equality test can pass because MoveTowards returns nextPos itself once it is within
		// one step.
		if (transform.position == nextPos)
        {
			if(nextPos ==StartPos)
            {
				nextPos = EndPos;
            } else
            {
				nextPos = StartPos;
            }
        }
	}

}
