using UnityEngine;

/// <summary>
/// After a crash: circles SmoothFollow's target, looking at it.
/// </summary>
public class CameraRotate : MonoBehaviour {
	public float speed			= 30.0f;
	
	void LateUpdate () {
		Transform target		= GetComponent<SmoothFollow>().target;
		transform.RotateAround(target.position, Vector3.up, speed * Time.deltaTime);
		transform.LookAt(target);
	}
}
