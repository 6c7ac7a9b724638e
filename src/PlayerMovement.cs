/*
 * Steers by turning the object two degrees about Y per frame while A or D is held, or while the
 * left mouse button is over the LeftPad or RightPad GUI element; a key and a pad together turn
 * twice in one frame.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	public Vector3 leftRotation;
	public float rotateSpeed;
	
	private GUILayer		guiLayer;
	
	// Use this for initialization
	void Start () {
		Camera.main.aspect		= 1.666667f;
		guiLayer				= Camera.main.GetComponent<GUILayer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.A))
		{
			TurnLeft();
		}
		else if (Input.GetKey(KeyCode.D))
		{
			TurnRight();
		}
		
		// HitTest is repeated for each use; the pad name picks the direction.
		if(Input.GetMouseButton(0) && guiLayer.HitTest(Input.mousePosition) != null && guiLayer.HitTest(Input.mousePosition))
		{
			string padName		= guiLayer.HitTest(Input.mousePosition).name;
			switch(padName)
			{
			case "LeftPad":
				TurnLeft();
				break;
			
			case "RightPad":
				TurnRight();
				break;
			}
			
		}
	}
	
	
	void TurnLeft()
	{
		// Zeroing the angular velocity stops physics spin so only the scripted rotation turns the
		// object.
		rigidbody.angularVelocity		= Vector3.zero;
		
		transform.Rotate(0,-2.0f,0);
	}
	
	void TurnRight()
	{
		rigidbody.angularVelocity		= Vector3.zero;
		
		transform.Rotate(0,2.0f,0);
	}
	
	void OnCollisionEnter(Collision other)
	{
		Debug.Log(other.transform.name);
	}
}
