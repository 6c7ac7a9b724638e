using UnityEngine;

/// <summary>
/// Moves the player forward while enabled; Trolley disables it at a crash.
/// </summary>
public class PlayerController : MonoBehaviour {
	public float speed			= 5.0f;
	public GameObject banner;
	
	void Update () {
		transform.position		+= transform.forward * speed * Time.deltaTime;
	}
	
	public void BannerHide()
	{
		banner.SetActive(false);
	}
}
