/*
 * Carries launch options across scenes. The object survives loads, and after each load of a scene
 * with build index 2 or higher it finds the Game Manager's GM and copies over the flex and
 * quick-play settings; lower scenes reset quickPlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class LM : MonoBehaviour {
	public GameObject gameManager;
	public GM gm;

	public bool quickPlay;
	public string[] quickPlayVehicles;

	public bool buildMode;
	public bool doFlex;

	private void Awake() {
		DontDestroyOnLoad (this.gameObject);
	}

	private void OnEnable() {
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	private void OnDisable() {
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	private void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode) {
		if (scene.buildIndex >= 2) {
			gameManager = GameObject.Find("Game Manager");
			gm = gameManager.GetComponent<GM> ();
			LoadSettings ();
		} else {
			RestartSomeSettings ();
		}
	}

	private void Start () {

	}

	public void LoadSettings() {
		// Flags are only turned on here; a false value leaves GM's own setting unchanged.
		if (doFlex) {
			gm.doFlex = true;
		}
		if (quickPlay) {
			gm.quickPlay = true;
			gm.quickPlayVehicles = quickPlayVehicles;
		}
	}

	private void RestartSomeSettings() {
		quickPlay = false;
	}

	private void Update () {
	
	}
}
