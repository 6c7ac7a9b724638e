// Plays Unity's part: builds the scenes in code, runs frames, delivers input and hits.
using UnityEngine;

public static class Program {
	/// <summary>
	/// Creates the object with the given tag (empty by default) and, when a parent is given, puts
	/// it under that parent. The stub's parent setter keeps the world position, so positions set
	/// before or after parenting are world positions. The active flag is applied last, so a false
	/// flag or an inactive parent hides the object from Find and from frame updates.
	/// </summary>
	public static GameObject Make(string name, string tag = "", GameObject parent = null, bool active = true) {
		GameObject made			= new GameObject(name);
		made.tag				= tag;
		if(parent != null)
			made.transform.parent	= parent.transform;
		made.SetActive(active);
		return made;
	}
	
	public static void Loading() {
		// Kills every existing object and drops pending coroutines and timed destroys, so the
		// scene holds only what follows.
		Engine.Clear();
		Make("Main Camera", "MainCamera").AddComponent<Camera>();
		Make("Loading").AddComponent<Loading>();
	}
	
	public static Trolley GamePlay() {
		Engine.Clear();
		// A fixed seed gives the same random sequence on every run, so the printed results repeat.
		Random.seed				= 15;
		// LeftPad covers screen x 0 to 100 and RightPad covers x 700 to 800, both at y 0 to 100.
		// The mouse at (750, 50) set in Main falls inside RightPad only.
		Make("LeftPad").AddComponent<GUITexture>().pixelInset	= new Rect { width = 100, height = 100 };
		Make("RightPad").AddComponent<GUITexture>().pixelInset	= new Rect { x = 700, width = 100, height = 100 };
		Make("WrongWay").AddComponent<GUITexture>().enabled		= false;
		GUIText score			= Make("ScoreText").AddComponent<GUIText>();
		score.text				= "0000";
		// Built inactive, so its Score child is hidden too: the stub counts an object as active
		// only when all its parents are.
		GameObject panel		= Make("GameOver", "", null, false);
		panel.AddComponent<AudioSource>();
		panel.AddComponent<GameOver>().scoreText	= score;
		Make("Score", "", panel).AddComponent<GUIText>();
		
		GameObject player		= Make("Player", "PLAYER");
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerMovement>();
		player.AddComponent<PlayerController>().banner	= Make("Banner");
		Make("Body", "", player).transform.position	= new Vector3(0, 1, 0);
		GameObject cart			= Make("Trolley", "", player);
		cart.AddComponent<AudioSource>();
		Trolley trolley			= cart.AddComponent<Trolley>();
		trolley.scoreText		= score;
		trolley.gameOver		= panel;
		trolley.myAudio			= new AudioClip[] { new AudioClip() };
		GameObject wheel		= Make("Wheel", "", cart);
		wheel.AddComponent<AudioSource>();
		wheel.AddComponent<TrolleyWheel>();
		
		GameObject cam			= Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<GUILayer>();
		cam.AddComponent<SmoothFollow>().target	= player.transform;
		cam.AddComponent<CameraRotate>().enabled	= false;
		
		GameObject road			= Make("Road1");
		road.AddComponent<BoxCollider>();
		// Puts markers 1, 2 and 3 under the road at z 10, 20 and 30.
		for(int i = 1; i <= 3; i++)
			Make(""+i, "", road).transform.position = new Vector3(0, 0, 10 * i);
		ObstacleHandle handle	= road.AddComponent<ObstacleHandle>();
		handle.wasteobj			= new GameObject[] { Make("waste", "OBSTACLES", null, false) };
		handle.dustbin			= Make("dustbin", "", null, false);
		handle.dustbin.AddComponent<Rigidbody>();
		handle.dustbin.AddComponent<Dustbin>();
		handle.dustbinPos		= new Vector3(0, 0, 25);
		handle.prePart			= Make("Road0");
		// Copies the road with its markers and components under the name Road1(Clone), and the
		// copy stays active until the loop below.
		handle.nextPart			= Object.Instantiate(road) as GameObject;
		
		GameObject path			= Make("Path1");
		for(int i = 0; i < 3; i++)
			Make("P"+i, "", path).transform.position = new Vector3(4, 0, 5 * i);
		GameObject boy			= Make("Walking_Boy", "PEOPLE", Make("People1"));
		boy.AddComponent<NavMeshAgent>();
		boy.AddComponent<Rigidbody>();
		boy.AddComponent<Animation>();
		boy.AddComponent<PeopleWalk>().pathGO = path;
		PeopleHandle zone		= Make("PeopleZone").AddComponent<PeopleHandle>();
		zone.prePath			= Make("Path0");
		zone.prePeople			= Make("People0");
		zone.pathGO				= Object.Instantiate(path) as GameObject;
		zone.pathPeopleGO		= Object.Instantiate(boy.transform.parent.gameObject) as GameObject;
		// Inactive copies serve as prefabs.
		foreach(GameObject prefab in new GameObject[] { handle.nextPart, zone.pathGO, zone.pathPeopleGO })
		{
			// Road1(Clone), Path1(Clone) and People1(Clone) become Road2, Path2 and People2.
			// Deactivating has to come after copying, since the stub's Instantiate always
			// activates the copy.
			prefab.name			= prefab.name.Replace("1(Clone)", "2");
			prefab.SetActive(false);
		}
		
		// The stub moves the car in a straight line toward this point at the agent's default 3.5
		// units a second.
		Make("car", "CAR").AddComponent<NavMeshAgent>().SetDestination(new Vector3(-20, 0, 50));
		Make("land");
		return trolley;
	}
	
	/// <summary>
	/// Holds the keys for the given number of 0.05 s frames, then releases every held key.
	/// </summary>
	static void Run(int frames, params KeyCode[] keys) {
		Input.held.AddRange(keys);
		for(int i = 0; i < frames; i++)
			Engine.Frame(0.05f);
		Input.held.Clear();
	}
	
	static void Main() {
		Loading();
		// The stub finishes a requested level load in the next frame and empties the scene, so
		// GamePlay must be built only after the name changes.
		while(Application.loadedLevelName != "GamePlay")
			Engine.Frame(0.5f);
		Debug.Log("GamePlay at "+ Time.time +" s, SCREEN "+ PlayerPrefs.GetInt("SCREEN"));
		Trolley trolley			= GamePlay();
		// Trolley was made a child of Player, so its parent is the player.
		Transform player		= trolley.transform.parent, cam = Camera.main.transform;
		Run(10, KeyCode.A);
		Debug.Log("A: facing "+ player.eulerAngles.y);
		Run(5, KeyCode.D);
		Debug.Log("D: facing "+ player.eulerAngles.y);
		Input.mousePosition		= new Vector3(750, 50, 0);
		Input.mouseHeld			= true;
		Run(5);
		Input.mouseHeld			= false;
		Debug.Log("RightPad: facing "+ player.eulerAngles.y +", camera "+ cam.position);
		// With no physics, hits are delivered by calling the handler directly on every behaviour
		// of the object.
		GameObject.Find("Road1").SendMessage("OnTriggerEnter", player.GetComponent<BoxCollider>());
		Run(1);
		// The cast uses Object's bool conversion, which gives false when Find returns null.
		Debug.Log("Road1: Road2 "+ (bool)GameObject.Find("Road2"));
		foreach(GameObject hit in new GameObject[] { GameObject.FindGameObjectWithTag("OBSTACLES1"), GameObject.Find("dustbeen"), GameObject.Find("Walking_Boy") })
		{
			trolley.gameObject.SendMessage("OnCollisionEnter", new Collision(hit));
			Debug.Log(hit.name +": score "+ trolley.scoreText.text);
		}
		Run(20);
		Debug.Log("crash: camera "+ cam.position);
		GUIText shown			= trolley.gameOver.transform.Find("Score").guiText;
		// Runs single frames until the panel's text has counted up to the trolley's score.
		while(shown.text != trolley.scoreText.text)
			Run(1);
		Debug.Log("panel at "+ Time.time +" s: "+ shown.text);
	}
}
