/*
 * Keeps this object at a fixed world offset from target, captured in Start or on any call to
 * Reset. It is applied in LateUpdate, after the target has moved that frame. Rotation is either
 * frozen at its initial value or set to the initial Euler angles plus the target's.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
	
	public Transform target;
	private Vector3 offset;
	public bool lockRotation;
	private Quaternion rot;
	private Quaternion initialRot;
	public bool followTargetRotation;
	
	void Start()
	{
		Reset();
	}
	
    	private void LateUpdate () 
	{
		transform.position = new Vector3(target.position.x + offset.x, target.position.y + offset.y, target.position.z + offset.z);
		
		if(lockRotation)
		{
			transform.rotation = initialRot;
		}
		else if(followTargetRotation)
		{
			// Adds Euler angles axis by axis, so the object's initial tilt is kept on top of the
			// target's current rotation.
			transform.rotation = Quaternion.Euler(new Vector3(initialRot.eulerAngles.x + target.rotation.eulerAngles.x, initialRot.eulerAngles.y + target.rotation.eulerAngles.y, initialRot.eulerAngles.z + target.rotation.eulerAngles.z));
		}
    	}
    	
    	public void Reset()
    	{
		// Recording the offset in world axes means the follower does not orbit when the target
		// turns.
		offset = new Vector3(transform.position.x - target.position.x, transform.position.y - target.position.y, transform.position.z - target.position.z);
		rot = Quaternion.Euler(new Vector3(transform.rotation.x - target.rotation.x, transform.rotation.y - target.rotation.y, transform.rotation.z - target.rotation.z));
		initialRot = transform.rotation;
    	}
}
