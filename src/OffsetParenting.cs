/*
 * Keeps the object at its parent's position plus offset in world axes, so the parent's rotation
 * and scale are ignored.
 */
using UnityEngine;

public class OffsetParenting : MonoBehaviour 
{
	public Vector3 offset;
	
	private void LateUpdate()
	{
		transform.position = new Vector3(transform.parent.position.x + offset.x, transform.parent.position.y + offset.y, transform.parent.position.z + offset.z);
	}
}
