/*
 * Slides a card toward a target local position with an easing step each frame, and separately
 * moves its world position toward a second target. StartMove and StartScale set the flags that
 * Update reads, and EndMove snaps the card into place; for moves flagged for deletion it calls the
 * finish callback if one was given, or else destroys the card.
 */
using UnityEngine;

public class SelectionCard : MonoBehaviour 
{
	protected Vector3 	mTargetPosition;
	protected bool 		mbDeleteOnMoveEnd = false;
	public bool 		mbMoving;
	
	protected Vector3	mScalePosition;
	public bool			mbScaling;
	
	private Vector3 	mpCenterNode;
	public delegate void OnMoveFinish(SelectionCard go);
	public OnMoveFinish onMoveFinish = null;
	
	private void Start() {
		
	}

	protected void Update () 
	{
		if(mbMoving)
		{
			// Each frame covers 7 × deltaTime of the remaining gap, about 11.7% at 60 fps. A step
			// of 0.5 or less, or one that would overshoot, ends the move by snapping to the
			// target.
			Vector3 vVel = (mTargetPosition - transform.localPosition) * Time.deltaTime * 7f;
					
			if(vVel.magnitude > Vector3.Distance(mTargetPosition, transform.localPosition))
			{
				EndMove();
			}
			else if(vVel.magnitude > 0.5f)
			{
				transform.localPosition += vVel;
			}
			else
			{
				EndMove();
			}
		}
		
		if(mbScaling)
		{
			// Steps 30 × deltaTime of the world-space gap only while the target lies left of the
			// card on x and the step still moves it. Once the card reaches or passes it, the step
			// rounds to nothing, or if the target starts to the right, the card snaps there and
			// scaling stops.
			Vector3 vVel = (mScalePosition - transform.position) * Time.deltaTime * 30f;
			Debug.Log("mScale Pos = " + mScalePosition);
			Debug.Log("transform pos = " + transform.position);
			if(mScalePosition.x < transform.position.x && transform.position.x + vVel.x < transform.position.x)
			{
				transform.position += vVel;
			}
			else
			{
				transform.position = mScalePosition;
				mbScaling = false;
			}
		}
	}
	
	public void StartMove(Vector3 targetPosition, bool deleteOnMoveEnd = false, OnMoveFinish moveDelegate = null)
	{
		mbMoving = true;
		mTargetPosition = targetPosition;
		mbDeleteOnMoveEnd = deleteOnMoveEnd;
		onMoveFinish = moveDelegate;
	}
	
	public void StartScale(Vector3 targetPosition)
	{
		mbScaling = true;
		mScalePosition = targetPosition;
	}
	
	
	protected void EndMove()
	{
		mbMoving = false;
		transform.localPosition = mTargetPosition;
		
		if(mbDeleteOnMoveEnd)
		{
			if (onMoveFinish != null)
			{
				onMoveFinish(this);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	public virtual void Destroy()
	{
	}
	public virtual void Reset()
	{
		mbDeleteOnMoveEnd = false;
		mbMoving = false;
		mbScaling = false;
		onMoveFinish = null;
	}
}
