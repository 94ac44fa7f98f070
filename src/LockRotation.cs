/*
 * Forces a fixed world rotation in every LateUpdate, which overrides any rotation inherited from a
 * parent.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour 
{
	public Vector3 rotation;
	
	private void LateUpdate()
	{
		transform.rotation = Quaternion.Euler(rotation);
	}
}
