using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager Current; // singleton static instance

	public static float time = 0.0f; // total time in current game, excludes starting and paused and end

	public static float deltaTime = 0.0f;

	// state and runningState of game manager
	public GameState state;
	public RunningState runningState;

	public int level;
	public float secondsBetweenBlockMove;

	public Player player;
	public Bomb bomb;
	public Spawner spawner;
	public GameObject upNext;

	void Awake() {
		if (Current == null) {
			// Only the first instance persists across scene loads. Duplicates are not destroyed
			// and do not become Current.
			Current = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
	void Start () {
		Reset ();
	}

	private void OnEnable() {
		EventManager.Current.OnGameOver += OnGameOverHandler;
		EventManager.Current.OnBeginGameOver += OnBeginGameOverHandler;
		EventManager.Current.OnLevelChanged += OnLevelChangedHandler;
		EventManager.Current.OnFeatureBombSelected += OnFeatureBombSelectedHandler;
		EventManager.Current.OnFeatureBombExploded += OnFeatureBombExplodedHandler;
		EventManager.Current.OnLayersCompleted += OnLayersCompletedHandler;
	}

	private void OnDisable() {
		EventManager.Current.OnGameOver -= OnGameOverHandler;
		EventManager.Current.OnBeginGameOver -= OnBeginGameOverHandler;
		EventManager.Current.OnLevelChanged -= OnLevelChangedHandler;
		EventManager.Current.OnFeatureBombSelected -= OnFeatureBombSelectedHandler;
		EventManager.Current.OnFeatureBombExploded -= OnFeatureBombExplodedHandler;
		EventManager.Current.OnLayersCompleted -= OnLayersCompletedHandler;
	}

	void Update () {
		// Time advances only while Running or Ending. In other states deltaTime is zero, so
		// anything scaled by it freezes.
		deltaTime = (state == GameState.Running || state == GameState.Ending) ? Time.deltaTime : 0.0f;
		time += deltaTime;
	}
		
	private void Reset() {
		player.gameObject.SetActive (false);
		bomb.gameObject.SetActive (false);
		upNext.SetActive (false);
	}

	public void BeginStartingGame(int initialLevel) {
		// Starting lasts only within this call. BeginGameStart is raised before the score and
		// level reset, then StartGame switches straight to Running.
		state = GameState.Starting; // set state is starting
		time = 0.0f; // reset time
		EventManager.Current.RaiseBeginGameStart ();

		ScoreManager.Current.Reset (); // resets score of ScoreManager
		LevelManager.Current.Reset (initialLevel); // resets level of LevelManager

		StartGame ();
	}

	private void StartGame() {
		state = GameState.Running; // set state to running
		runningState = RunningState.Normal;

		AudioManager.Current.PlaySfx (AudioManager.Current.sfxGameStart);

		Grid.Current.Reset (); // resets grid
		player.Reset (); // resets player
		bomb.Reset (); // resets bomb

		StartCoroutine(player.StartAppear ()); // start appearing the player
		upNext.SetActive (true); // makes upNext visibile
		StartCoroutine(spawner.StartSpawner()); // starts the spawner
		StartCoroutine(Grid.Current.startAppear(player.transform.position)); // runs grid appear animation starting with player
		// Delays the first spawn until the grid appear animation ends: the appear time plus
		// Grid.Current.w steps of the per-step delay. For example, 0.3 + 10 * 0.05 = 0.8 s.
		float timeTillSpawn = AnimationController.Current.placeholderBlockAppearTimeSeconds + Grid.Current.w * AnimationController.Current.placeholderBlockAppearTimeDelaySeconds;
		Debug.Log ("timeTillSpawn = " + timeTillSpawn);
		StartCoroutine(spawner.SpawnNext(timeTillSpawn)); // spawns next group once the grid has appeared
		player.updateGrid();
	}

	private void OnLayersCompletedHandler(MultiLayerEventArgs e) {
		AudioManager.Current.PlaySfx (AudioManager.Current.sfxCompleteSquare);
	}

	private void OnBeginGameOverHandler(MultiBlockEventArgs e) { // Handler for game state beginning to end
		state = GameState.Ending; // set state to ending
		spawner.StopSpawner ();

		AudioManager.Current.PlaySfx (AudioManager.Current.sfxGameOver);
		// With no causing block, the destroy wave starts at the player.
		Block block = e.Blocks.FirstOrDefault ();
		Vector3 startVector = (block != null ? block.transform.position : player.transform.position);
		StartCoroutine(player.StartEndGame ()); // ends the player
		bomb.Reset ();
		StartCoroutine(Grid.Current.startDestroy (startVector)); // starts destroying current blocks from the causing block
		StartCoroutine(spawner.StartUpNextHide ()); // hides up next group
		// GameOver fires once the destroy wave has had time to run: Grid.Current.w hide delays
		// plus one hide time. Until then state stays Ending, so time keeps advancing.
		StartCoroutine (GameOverInSeconds (Grid.Current.w * AnimationController.Current.placeholderBlockHideTimeDelaySeconds + AnimationController.Current.placeholderBlockHideTimeSeconds)); // STATE CHANGE trigger from  GameOver

	}

	private void OnFeatureBombSelectedHandler(EventArgs e) {
		StartCoroutine (Grid.Current.startBombRipple (player.transform.position));
	}

	private void OnFeatureBombExplodedHandler(MultiBlockEventArgs e) {
		foreach (Block block in e.Blocks) {
			StartCoroutine (block.StartDelete (true));
		}
		StartCoroutine (Grid.Current.startBombRipple (bomb.transform.position));

		// Running state returns to Normal after the appear time plus Grid.Current.h steps of the
		// appear delay.
		float timeTillReenable = (AnimationController.Current.placeholderBlockAppearTimeSeconds + Grid.Current.h * AnimationController.Current.placeholderBlockAppearTimeDelaySeconds);
		StartCoroutine (EndBombExploding (timeTillReenable));
	}

	private IEnumerator EndBombExploding(float delay) {
		yield return new WaitForSeconds (delay);

		Current.runningState = RunningState.Normal;

		// FindGameObjectsWithTag returns only active objects. When several groups exist, the last
		// one returned is used.
		GameObject[] groups = GameObject.FindGameObjectsWithTag ("Group");
		GameObject fallingGroup = null;
		foreach (GameObject group in groups) {
			if (group.tag == "Group") {
				fallingGroup = group;
			}
		}

		// Only an emptied group is destroyed and replaced by an immediate spawn. A group that
		// still has children is left as it is.
		if (fallingGroup != null && fallingGroup.transform.childCount == 0) {
			fallingGroup.GetComponent<Group>().Destroy();
			Debug.Log ("Do spawn next");
			StartCoroutine(spawner.SpawnNext(0.0f));
		}
	}

	private void OnLevelChangedHandler(EventArgs e) { // Handler for Level changing; adjusts gravity speed
		RecalculateSecondsBetweenBlockMove ();
	}

	private void OnGameOverHandler(EventArgs e) { // Handler for game state ending to end
		state = GameState.Ended; // set state to ended
	}

	private void RecalculateSecondsBetweenBlockMove() {
		if (LevelManager.Current.level <= 1) {
			secondsBetweenBlockMove = Settings.Current.maxSecondsBetweenBlockMove;
			return;
		}

		float diffSeconds = Settings.Current.maxSecondsBetweenBlockMove - Settings.Current.minSecondsBetweenBlockMove;
		// Runs linearly from the maximum at level 1 to the minimum at maxLevel, and 1.0f forces
		// float division. For example, max 1.0, min 0.2, maxLevel 11 and level 6 give progress 0.5
		// and 0.6 s. maxLevel must exceed 1, and levels past maxLevel fall below the minimum.
		float progress = (LevelManager.Current.level - 1.0f) / (Settings.Current.maxLevel - 1);

		secondsBetweenBlockMove = Settings.Current.maxSecondsBetweenBlockMove - progress * diffSeconds;
	}

	private IEnumerator GameOverInSeconds(float seconds) {
		yield return new WaitForSeconds (seconds);
		EventManager.Current.RaiseGameOver ();
	}

	public void StartDeletingLayers() {
		runningState = RunningState.DeletingLayers;
	}

	public void EndDeletingLayers() {
		runningState = RunningState.Normal;

		StartCoroutine(spawner.SpawnNext(1.0f));
	}

}
