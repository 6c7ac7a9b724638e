using UnityEngine;

/// <summary>
/// Eases the camera toward a spot behind and above its target, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance		= 10.0f;
	public float height			= 5.0f;
	public float damping		= 2.0f;
	
	void LateUpdate () {
		Vector3 wanted			= target.position - target.forward * distance + Vector3.up * height;
		transform.position		+= (wanted - transform.position) * (damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
