/*
 * Turns the object 10 degrees about its local X axis each physics step.
 */
using UnityEngine;

public class TrolleyWheel : MonoBehaviour {
	
	void FixedUpdate () {
		transform.Rotate(Vector3.right, 10.0f);
	}
}
