/*
 * Handles the trolley's collisions by object name and by tag. Hitting Walking_Boy or a car stops
 * it, plays the player's crash animation and disables player control and the wheel. The camera is
 * switched to orbit the player body, the matching group is frozen, a crash clip plays and the
 * game-over object appears five seconds later. Bins add 10 points and OBSTACLES1 objects add 2,
 * updating scoreText and raising ScoreUpdate, while land shows game over at once.
 */
using UnityEngine;
using System.Collections;

public class Trolley : MonoBehaviour {
	
	private Animator		playerAnim;
	private PlayerController playerScript;
	private int totalScore	= 0;
	
	private NavMeshAgent carAgent;
	
	public GUIText			scoreText;
	public GameObject		gameOver;
	
	public AudioClip[]		myAudio;
	
	/// <summary>
	/// Static event shared by every Trolley; subscribers receive the running total after each score
	/// change.
	/// </summary>
	public static event System.Action<int> ScoreUpdate;

	protected void OnScoreUpdate()
	{	
		// The event is null while nobody subscribes, so it is raised only when it is set.
		if(ScoreUpdate != null)
		{
			ScoreUpdate(totalScore);
		}
	}
	
		
	// Use this for initialization
	void Start () {
		playerAnim		= GameObject.FindGameObjectWithTag("PLAYER").GetComponent<Animator>();
		playerScript	= GameObject.FindGameObjectWithTag("PLAYER").GetComponent<PlayerController>();
	}
	
	void OnCollisionEnter(Collision other)
	{
		switch(other.transform.name)
		{
		case "Walking_Boy": 
				other.transform.GetComponent<NavMeshAgent>().Stop(true);
		
				other.rigidbody.isKinematic			= true;
		
				playerAnim.SetTrigger("isCrash");
				playerAnim.speed					= 0.5f;
		
				playerScript.BannerHide();
				playerScript.enabled				= false;
				transform.FindChild("Wheel").GetComponent<TrolleyWheel>().enabled		= false;
		
				// The camera target moves to the player's Body child before SmoothFollow is turned
				// off and CameraRotate on.
				Camera.main.GetComponent<SmoothFollow>().target							= GameObject.FindGameObjectWithTag("PLAYER").transform.FindChild("Body");
				Camera.main.GetComponent<SmoothFollow>().enabled						= false;
				Camera.main.GetComponent<CameraRotate>().enabled						= true;
		
				// Integer Range excludes the upper bound, so this returns 1 or 2 and each fall
				// animation has an equal chance.
				int ranValue						= Random.Range (1, 3);
				switch(ranValue)
				{
				case 1: other.transform.animation.CrossFade("Side");
				break;
				case 2: other.transform.animation.CrossFade("Back");
				break;
			}
			
			GameObject[] pedestrians		= GameObject.FindGameObjectsWithTag("PEOPLE");
			foreach(GameObject pedestrian in pedestrians)
			{
				// Only pedestrians that have an agent or a rigidbody are frozen; others under the
				// tag are skipped.
				if(pedestrian.transform.GetComponent<NavMeshAgent>())
				{
					pedestrian.GetComponent<NavMeshAgent>().Stop(true);
				}
				
				if(pedestrian.transform.GetComponent<Rigidbody>())
				{
					pedestrian.GetComponent<Rigidbody>().isKinematic		=	true;
				}
			}
			
			GetComponent<AudioSource>().clip		= myAudio[0];
			audio.Play();
			audio.loop		= false;
			StartCoroutine(GameOver());
			break;
		
		case "car": 
				other.transform.GetComponent<NavMeshAgent>().Stop(true);
		
				playerAnim.SetTrigger("isCrash");
				playerAnim.speed						= 0.5f;
		
				playerScript.BannerHide();
				playerScript.enabled					= false;
				transform.FindChild("Wheel").GetComponent<TrolleyWheel>().enabled		= false;
		
				Camera.main.GetComponent<SmoothFollow>().target							= GameObject.FindGameObjectWithTag("PLAYER").transform.FindChild("Body");
				Camera.main.GetComponent<SmoothFollow>().enabled						= false;
				Camera.main.GetComponent<CameraRotate>().enabled						= true;
		
				GameObject[] cars		= GameObject.FindGameObjectsWithTag("CAR");
		
				foreach(GameObject car in cars)
				{
					if(car.transform.GetComponent<NavMeshAgent>())
					{
						car.transform.GetComponent<NavMeshAgent>().Stop();
					}
					
					if(car.transform.GetComponent<Rigidbody>())
					{
						car.GetComponent<Rigidbody>().isKinematic	=	true;
					}
				}
			
				GetComponent<AudioSource>().clip		= myAudio[0];
				audio.Play();
				audio.loop							= false;
				StartCoroutine(GameOver());
			break;
		
		case	"land":
				Debug.Log("Collide With "+other.transform.name);
				playerScript.BannerHide();
			gameOver.SetActive(true);
			break;
			
		case "dustbeen":
				totalScore	+= 10;
				// D4 pads to four digits, so a total of 30 shows as 0030.
				scoreText.text	= totalScore.ToString("D4");
				OnScoreUpdate();
				
				// Sound plays when ISSOUND is 1 or has never been saved, so sound is on by
				// default.
				if(PlayerPrefs.GetInt("ISSOUND") == 1 || !PlayerPrefs.HasKey("ISSOUND"))
				{
					transform.FindChild("Wheel").GetComponent<AudioSource>().Play();
				}
		
				Destroy(other.gameObject);
			break;
			
		}
		
		// This switch runs after the name switch in every case, so an object matching both would
		// be counted by each.
		switch(other.gameObject.tag)
		{
		case "OBSTACLES1":
				totalScore	+= 2;
				scoreText.text	= totalScore.ToString("D4");
				OnScoreUpdate();
				
				if(PlayerPrefs.GetInt("ISSOUND") == 1 || !PlayerPrefs.HasKey("ISSOUND"))
				{
					transform.FindChild("Wheel").GetComponent<AudioSource>().Play();
				}
		
				Destroy(other.gameObject);
			break;
		}
	}
	
	IEnumerator RestartCar()
	{
		yield return new WaitForSeconds(5.0f);
		if(carAgent != null && carAgent.enabled)
		{
			carAgent.Resume();
		}
	}
	
	/// <summary>
	/// After five seconds it shows the game-over object, fires the crash trigger again and mutes
	/// the trolley's audio.
	/// </summary>
	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(5.0f);
		
		gameOver.SetActive(true);
		
		playerAnim.SetTrigger("isCrash");
		
		GetComponent<AudioSource>().mute	= true;
	}
}
