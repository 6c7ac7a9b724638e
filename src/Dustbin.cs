/*
 * Spins its rigidbody and toggles game-wide slow motion on timers: SlowMotion divides the time
 * scale, physics step and maximum frame step by slowFactor, and Movement or OnDestroy multiply
 * them back before any further spin.
 */
using UnityEngine;

public class Dustbin : MonoBehaviour {
	private float newTimeScale;
	private float slowFactor	= 4.0f;
	
	// Use this for initialization
	void Start () {
		// With a time scale of 1 at start, this gives 1 / 4 = 0.25.
		newTimeScale				= Time.timeScale / slowFactor;
		
		rigidbody.AddTorque((transform.up + 	Vector3.up) * 	500.0f);
		InvokeRepeating("SlowMotion", 5.0f, 4.0f);
		
		InvokeRepeating("Movement", 2.0f, 2.0f);
	}
	
	void Update () {
	
	}
	
	void Movement()
	{
		Debug.Log("Movement "+ Time.time);
		if(Time.timeScale != 1.0f)
		{
			ResetSlowMotion();
		}
		
		rigidbody.AddTorque((transform.up + 	Vector3.up) * 	500.0f);
	}
	
	void ResetSlowMotion()
	{
		Debug.Log("ResetSlowMotion "+Time.time);
		Time.timeScale 						= 1.0f;
		// Multiplying by the same factor undoes the division in SlowMotion, so the physics step
		// returns to its earlier length.
		Time.fixedDeltaTime					*=	slowFactor;
		Time.maximumDeltaTime				*= 	slowFactor;
	}
	
	void OnDestroy()
	{
		if(Time.timeScale != 1.0f)
		{
			ResetSlowMotion();
		}
	}
	
	void SlowMotion()
	{
		Debug.Log("SlowMotion "+Time.time);
		// Returning when already slowed keeps the step sizes from being divided twice before a
		// reset.
		if(Time.timeScale != 1.0f)
		{
			return;
		}
		Time.timeScale 						= newTimeScale;
		Time.fixedDeltaTime					/=	slowFactor;
		Time.maximumDeltaTime				/= 	slowFactor;
	}
}
