/*
 * xUnit makes a new instance for each test, so the field initializers rebuild the GamePlay scene
 * every time and empty the previous one. The constructor then resets the static time scale, fixed
 * step and mouse flag that the stub keeps between tests, and runs one frame so every behaviour's
 * Start has run. Tests move time on with Run and steer through the stub's Input lists. Because the
 * stub has no physics, they send collision and trigger messages straight to the objects concerned,
 * then assert on positions, names, tags, flags and texts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// On the example's GamePlay scene, in frames of 1/8 s.
public class GameTests {
	/// <summary>
	/// This must come before the player lookup, since GamePlay clears the old scene first.
	/// </summary>
	Trolley trolley = Program.GamePlay();
	GameObject player = Find("Player");

	public GameTests() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Input.mouseHeld = false;
		Run(0.125f);
	}

	static void Run(float seconds) {
		// Time.time grows by 0.125 times timeScale per frame, so these seconds are game time:
		// Run(1) is 8 frames at scale 1 but 32 at scale 0.25.
		float end = Time.time + seconds;
		while (Time.time < end) Engine.Frame(0.125f);
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	void Crash(string name) { trolley.gameObject.SendMessage("OnCollisionEnter", new Collision(Find(name))); }

	void Enter(string zone, string message) { Find(zone).SendMessage(message, player.GetComponent<BoxCollider>()); }

	[Fact]
	public void LoadingHoldsFourSecondsThenLoadsGamePlay() {
		Program.Loading();
		Run(4);
		Assert.Equal(1, PlayerPrefs.GetInt("SCREEN"));
		Assert.NotEqual("GamePlay", Application.loadedLevelName);
		Run(0.25f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void SteeringTurnsTwoDegreesAFrameByKeyOrPad() {
		Transform turned = player.transform;
		turned.rigidbody.angularVelocity = Vector3.up;
		List<float> facing = new List<float>();
		// Both keys are held, then D alone, then the mouse is placed over LeftPad (x 50), no pad
		// (x 400) and RightPad (x 750), one frame each. The facing goes 358, 0, 358, 358, 0, so
		// each step is two degrees and a press outside both pads leaves the facing unchanged.
		Input.held.AddRange(new[] { KeyCode.D, KeyCode.A });
		Run(0.125f);
		facing.Add(turned.eulerAngles.y);
		Assert.Equal(Vector3.zero, turned.rigidbody.angularVelocity);
		Input.held.Remove(KeyCode.A);
		Run(0.125f);
		facing.Add(turned.eulerAngles.y);
		Input.held.Remove(KeyCode.D);
		Input.mouseHeld = true;
		foreach (float x in new float[] { 50, 400, 750 }) {
			Input.mousePosition = new Vector3(x, 50, 0);
			Run(0.125f);
			facing.Add(turned.eulerAngles.y);
		}
		Assert.Equal(new float[] { 358, 0, 358, 358, 0 }, facing);
	}

	[Fact]
	public void WheelTurnsTenDegreesAFixedStep() {
		Transform wheel = trolley.transform.Find("Wheel");
		float x = wheel.eulerAngles.x;
		Run(0.125f);
		// One frame is one FixedUpdate in the stub, so this measures one step.
		Assert.Equal(x + 10, wheel.eulerAngles.x);
	}

	[Fact]
	public void RoadSectionDropsWasteSpawnsTheNextOnceAndTurnsSolid() {
		GameObject road = Find("Road1");
		Run(1);
		GameObject[] waste = GameObject.FindGameObjectsWithTag("OBSTACLES1");
		// Dividing z by 10 and rounding gives 1, 2 and 3, so there is one waste near each marker's
		// z.
		Assert.Equal(new[] { 1, 2, 3 }, waste.Select(w => (int)System.Math.Round(w.transform.position.z / 10)).OrderBy(z => z));
		Assert.All(waste, w => Assert.Same(road.transform, w.transform.parent));
		Assert.Equal(3, road.transform.childCount);
		for (int i = 0; i < 50 && !Find("dustbeen"); i++)
			Enter("Road1", "OnTriggerEnter");
		Assert.Equal(new Vector3(0, 0, 25), Find("dustbeen").transform.position);
		Run(2);
		Assert.False(road.GetComponent<BoxCollider>().isTrigger);
		Assert.Null(Find("Road0"));
		// The count doubles once the next section has spawned.
		Assert.Equal(2 * waste.Length, GameObject.FindGameObjectsWithTag("OBSTACLES1").Length);
		GUITexture wrongWay = Find("WrongWay").guiTexture;
		road.SendMessage("OnCollisionEnter", new Collision(player));
		Assert.True(wrongWay.enabled);
		road.SendMessage("OnCollisionExit", new Collision(player));
		Assert.False(wrongWay.enabled);
		Run(18);
		Assert.Null(Find("dustbeen"));
		// With the first dustbin gone and the position moved, 50 more entries still make no second
		// dustbeen.
		road.GetComponent<ObstacleHandle>().dustbinPos = Vector3.zero;
		for (int i = 0; i < 50; i++)
			Enter("Road1", "OnTriggerEnter");
		Assert.Null(Find("dustbeen"));
	}

	[Fact]
	public void PeoplePathsSpawnTheNextPairOnceAndRemoveThePrevious() {
		Enter("PeopleZone", "OnTriggerEnter");
		Enter("PeopleZone", "OnTriggerEnter");
		Assert.NotNull(Find("Path2"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("PEOPLE").Length);
		Enter("PeopleZone", "OnTriggerExit");
		Run(0.125f);
		Assert.Null(Find("Path0"));
		Assert.Null(Find("People0"));
	}

	[Fact]
	public void PedestrianWalksFromWaypointToWaypoint() {
		NavMeshAgent agent = Find("Walking_Boy").GetComponent<NavMeshAgent>();
		List<Vector3> seen = new List<Vector3>();
		for (int i = 0; i < 100; i++) {
			Run(0.125f);
			if (!seen.Contains(agent.destination)) seen.Add(agent.destination);
		}
		Assert.True(seen.Count > 1);
		Assert.All(seen, d => Assert.Equal(4, d.x));
	}

	[Fact]
	public void DustbinSlowsTimeAtFiveSecondsUntilTheNextMovement() {
		Object bin = Find("Road1").GetComponent<ObstacleHandle>().dustbin;
		Object.Instantiate(bin);
		bin = Object.Instantiate(bin);
		// Run(5) leaves the scale at 1. A quarter second later it is 0.25, and fixedDeltaTime is
		// 0.005, which is 0.02 times 0.25. One more second restores both values.
		Run(5);
		Assert.Equal(1, Time.timeScale);
		Run(0.25f);
		Assert.Equal(0.25f, Time.timeScale);
		Assert.Equal(0.005f, Time.fixedDeltaTime);
		Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Run(3);
		Object.Destroy(bin);
		Run(0.125f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ScoringAddsTwoForWasteAndTenForADustbin() {
		List<int> totals = new List<int>();
		// The event is static, so the handler is removed before the test ends.
		Trolley.ScoreUpdate += totals.Add;
		AudioSource sound = trolley.transform.Find("Wheel").audio;
		PlayerPrefs.SetInt("ISSOUND", 0);
		Run(1);
		// Renamed so Crash finds an active waste, because the prefab named waste is inactive and
		// Find skips it.
		GameObject.FindGameObjectWithTag("OBSTACLES1").name = "waste";
		Crash("waste");
		Assert.False(sound.isPlaying);
		PlayerPrefs.SetInt("ISSOUND", 1);
		// A bare object named dustbeen is enough for the hit, and the totals go 2 then 12.
		Program.Make("dustbeen");
		Crash("dustbeen");
		Trolley.ScoreUpdate -= totals.Add;
		Assert.Equal(new[] { 2, 12 }, totals);
		Assert.Equal("0012", trolley.scoreText.text);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void CrashesStopTheRunOrbitTheCameraAndShowThePanel() {
		Transform cam = Camera.main.transform, body = player.transform.Find("Body");
		Crash("Walking_Boy");
		Assert.False(Find("Walking_Boy").GetComponent<NavMeshAgent>().moving);
		Assert.Equal(new[] { "isCrash" }, player.GetComponent<Animator>().triggers);
		Assert.Null(Find("Banner"));
		Assert.False(player.GetComponent<PlayerController>().enabled);
		Assert.False(trolley.transform.Find("Wheel").GetComponent<TrolleyWheel>().enabled);
		Assert.Same(trolley.myAudio[0], trolley.audio.clip);
		Assert.Equal("Body", cam.GetComponent<SmoothFollow>().target.name);
		Crash("car");
		Assert.False(Find("car").GetComponent<NavMeshAgent>().moving);
		Run(1);
		Vector3 seen = cam.position;
		float distance = Vector3.Distance(seen, body.position);
		Run(3.875f);
		Assert.NotEqual(seen, cam.position);
		// The camera has moved but has kept its distance to Body within three decimals.
		Assert.Equal(distance, Vector3.Distance(cam.position, body.position), 3);
		Assert.False(trolley.gameOver.activeInHierarchy);
		Run(0.25f);
		// The panel is not shown 4.875 s after the crash but is shown by 5.125 s.
		Assert.True(trolley.gameOver.activeInHierarchy);
		trolley.gameOver.SetActive(false);
		Crash("land");
		// A land crash shows the panel again at once.
		Assert.True(trolley.gameOver.activeInHierarchy);
	}

	[Fact]
	public void GameOverPanelCountsUpToTheScoreText() {
		Screen.width = 1600;
		trolley.scoreText.text = "0012";
		trolley.gameOver.SetActive(true);
		GUIText shown = trolley.gameOver.transform.Find("Score").guiText;
		List<string> texts = new List<string>();
		for (int i = 0; i < 12; i++) {
			Run(0.125f);
			if (!texts.Contains(shown.text)) texts.Add(shown.text);
		}
		Assert.Equal(160, shown.fontSize);
		// Lists the distinct texts in order, sampled once a frame: empty first, then counting up
		// in steps of 5 and stopping at the score.
		Assert.Equal(new[] { "", "0005", "0010", "0012" }, texts);
	}

	[Fact]
	public void PlayerRunsForwardWithTheCameraFollowing() {
		Transform runner = player.transform;
		Run(10);
		float z = runner.position.z;
		Run(1);
		Assert.Equal(z + 5, runner.position.z, 3);
		// At 5 units a second the player gains 5 in z, and the following camera trails 10 to 13
		// units behind.
		Assert.InRange(z + 5 - Camera.main.transform.position.z, 10, 13);
	}
}
