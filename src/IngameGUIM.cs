/*
 * Runs the in-game menus on one canvas. Start instantiates three canvas prefabs, hands them to the
 * GM component on the same object, and looks up six menu panels; the index of the panel now shown
 * is held in state. Each Click method is a button handler that hides the old panel, shows the new
 * one, and sets Time.timeScale to 0 while a menu is open or to 1 when it closes. Saved vehicles
 * are .txt files under persistentDataPath/Saves/Vehicles, with optional .png thumbnails in
 * Saves/VehicleTNs. LoadVehicleTNs lists them as buttons and ClickVehicle marks one; the load,
 * save and delete handlers call GM, then rebuild the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Events;

public class IngameGUIM : MonoBehaviour {
	public GameObject canvas1Prefab;
	public GameObject canvas2Prefab;
	public GameObject canvas3Prefab;
	/// <summary>
	/// Static so other scripts can reach the menu canvas and the third canvas without a reference
	/// to this component; Start also hands both to GM.
	/// </summary>
	public static GameObject canvas;
	public static GameObject canvas3;
	public GameObject imageThing;

	private GM gm;

	private InputField inputFieldP1;
	private InputField inputFieldP2;
	private Button saveButtP1;
	private Button saveButtP2;

	public GameObject[] stateGOs; //0: pause, 1: vehicles, 2: saveP1, 3: saveP2, 4: trash, 5: victory
	/// <summary>
	/// Index into stateGOs of the panel now shown; preState keeps the panel being left, so a
	/// transition can hide it.
	/// </summary>
	private int state;
	private int preState;

	public GameObject vehicleTNPrefab;
	public GameObject selectionImagePrefab;
	private GameObject selectionImage;
	private GameObject scrollView;
	private string[] vehicleNames;
	private GameObject contentDLUB;
	/// <summary>
	/// string.Empty means no thumbnail is selected; otherwise this is a save name without the .txt
	/// extension.
	/// </summary>
	private string selectedVehicle = string.Empty;
	/// <summary>
	/// Last name loaded or saved through the buttons, used to prefill the save field.
	/// </summary>
	private string previouslyLoadedVehicle = string.Empty;

	/// <summary>
	/// 0 none, 1 P1, 2 P2, 3 both: the P1 button toggles 0↔1 and 2↔3, the P2 button toggles 0↔2 and
	/// 1↔3.
	/// </summary>
	private int selectedTrash;
	private Text trashTextP1;
	private Text trashTextP2;

	/// <summary>
	/// Set by the first DoVictoryMenu call, so later deaths don't replace the result.
	/// </summary>
	private bool isP1deadYet;
	private bool isP2deadYet;

	public Text notifier;

	// Use this for initialization
	private void Start () {
		// GM must sit on the same GameObject; it receives the canvases created below.
		gm = gameObject.GetComponent<GM> ();

		canvas3 = Instantiate (canvas3Prefab, new Vector2 (0, 0), new Quaternion (0, 0, 0, 0)) as GameObject;
		canvas = Instantiate (canvas1Prefab, new Vector2 (0, 0), new Quaternion (0, 0, 0, 0)) as GameObject;
		gm.canvas2 = Instantiate (canvas2Prefab, new Vector2 (0, 0), new Quaternion (0, 0, 0, 0)) as GameObject;
		gm.canvas = canvas;
		gm.canvas3 = canvas3;
		notifier = GameObject.Find ("Notifier").GetComponent<Text> ();

		stateGOs = new GameObject[6];
		stateGOs [0] = canvas.transform.FindChild ("Pause Menu").gameObject;
		stateGOs [1] = canvas.transform.FindChild ("Save Load Menu").gameObject;
		stateGOs [2] = canvas.transform.FindChild ("Save Vehicle P1 Menu").gameObject;
		stateGOs [3] = canvas.transform.FindChild ("Save Vehicle P2 Menu").gameObject;
		stateGOs [4] = canvas.transform.FindChild ("Trash Vehicle Menu").gameObject;
		stateGOs [5] = canvas.transform.FindChild ("Victory Menu").gameObject;
		// GameObject.Find only returns active objects, so these lookups run before the panels are
		// switched off below.
		inputFieldP1 = GameObject.Find("InputField P1").GetComponent <InputField>();
		inputFieldP2 = GameObject.Find("InputField P2").GetComponent <InputField>();
		saveButtP1 = GameObject.Find ("Save P1").GetComponent<Button>();
		saveButtP2 = GameObject.Find ("Save P2").GetComponent<Button>();

		for (int i = 0; i < stateGOs.Length; i++) {
			stateGOs [i].SetActive (false);
		}

		imageThing = GameObject.FindGameObjectWithTag ("UI Image Thing");

		canvas.SetActive (false);

		if (stateGOs.Length > 0) {
			contentDLUB = GameObject.Find ("Content DLUB");
			contentDLUB.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -6f, 0);

			// The vehicle list is switched on briefly so GameObject.Find can reach its scroll
			// view; the thumbnails are built and then the list is hidden again.
			canvas.SetActive (true);
			stateGOs [1].SetActive (true);

			scrollView = GameObject.Find ("Scroll View SL");
			LoadVehicleTNs ();
			// The selection marker starts unparented; ClickVehicle later moves it onto a
			// thumbnail.
			selectionImage = Instantiate (selectionImagePrefab, new Vector2 (12.5f, -94.5f), new Quaternion (0, 0, 0, 0)) as GameObject;

			stateGOs [1].SetActive (false);
			// The trash panel is likewise shown only long enough to find the labels, each the
			// second child of P1 Trash or P2 Trash.
			stateGOs [4].SetActive (true);
			trashTextP1 = GameObject.Find ("P1 Trash").transform.GetChild (1).GetComponent<Text> ();
			trashTextP2 = GameObject.Find ("P2 Trash").transform.GetChild (1).GetComponent<Text> ();
			stateGOs [4].SetActive (false);
			canvas.SetActive (false);
		}
	}

	private void Update() {
		// Escape opens the pause menu when the canvas is hidden; otherwise it backs out of the
		// current panel the same way ClickEscape does.
		if (Input.GetKeyDown ("escape")) {
			if (!canvas.activeSelf) {
				ClickPause ();
			} else if (state == 2 || state == 3) {
				preState = state;
				state = 1;
				stateGOs [preState].SetActive (false);
				imageThing.SetActive (true);
			} else if (state == 4) {
				ClickCancelTrash ();
			} else {
				canvas.SetActive (false);
				Time.timeScale = 1;
			}
		}
		// R restarts only from the pause panel.
		if (Input.GetKeyDown ("r") && canvas.activeSelf && state == 0) {
			ClickRestart ();
		}
		// Enter saves only with a cockpit and a non-blank name holding no slash or backslash, since
		// the name becomes part of a file path.
		if (state == 2) {
			if (inputFieldP1.isFocused && inputFieldP1.text != string.Empty && inputFieldP1.text != " " && gm.vehicleP1.hasCentre && Input.GetKey(KeyCode.Return) && !inputFieldP1.text.Contains("/") && !inputFieldP1.text.Contains("\\")) {
				gm.DoSaveVehicleP1 (inputFieldP1.text);
				inputFieldP1.text = string.Empty;
				preState = state;
				state = 1;
				stateGOs [preState].SetActive (false);
				imageThing.SetActive (true);
				// As with the Save button, the marker leaves the thumbnails that the save rebuilds.
				selectionImage.transform.parent = null;
				selectedVehicle = string.Empty;
			}

			// Greys the Save button while the name is empty or a single space, and enables it
			// again once the name, cockpit and slash checks pass; && binds tighter than ||, so
			// this reads as two interactable-and-blank pairs.
			if (saveButtP1.interactable && inputFieldP1.text == string.Empty || saveButtP1.interactable && inputFieldP1.text == " ") {
				saveButtP1.interactable = false;
			} else if (!saveButtP1.interactable && inputFieldP1.text != string.Empty && inputFieldP1.text != " " && gm.vehicleP1.hasCentre && !inputFieldP1.text.Contains("/") && !inputFieldP1.text.Contains("\\")) {
				saveButtP1.interactable = true;
			}
		}
		if (state == 3) {
			if (inputFieldP2.isFocused && inputFieldP2.text != string.Empty && inputFieldP2.text != " " && gm.vehicleP2.hasCentre && Input.GetKey(KeyCode.Return) && !inputFieldP2.text.Contains("/") && !inputFieldP2.text.Contains("\\")) {
				gm.DoSaveVehicleP2 (inputFieldP2.text);
				inputFieldP2.text = string.Empty;
				preState = state;
				state = 1;
				stateGOs [preState].SetActive (false);
				imageThing.SetActive (true);
				// As with the Save button, the marker leaves the thumbnails that the save rebuilds.
				selectionImage.transform.parent = null;
				selectedVehicle = string.Empty;
			}

			if (saveButtP2.interactable && inputFieldP2.text == string.Empty || saveButtP2.interactable && inputFieldP2.text == " ") {
				saveButtP2.interactable = false;
			} else if (!saveButtP2.interactable && inputFieldP2.text != string.Empty && inputFieldP2.text != " " && gm.vehicleP2.hasCentre && !inputFieldP2.text.Contains("/") && !inputFieldP2.text.Contains("\\")) {
				saveButtP2.interactable = true;
			}
		}
	}

	public void ClickResume() {
		canvas.SetActive (false);
		Time.timeScale = 1;
	}

	public void ClickRestart() {
		// Time.timeScale is global and survives a scene load, so it is reset before the reload;
		// otherwise the reloaded scene would start frozen.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void ClickExit() {
		Time.timeScale = 1;
		// Scene index 1; LM clears quickPlay on any scene below index 2.
		Application.LoadLevel (1);
	}

	/// <summary>
	/// From a save panel, returns to the vehicle list; from the trash menu, cancels it; otherwise
	/// closes the canvas and resumes time.
	/// </summary>
	public void ClickEscape() {
		if (state == 2 || state == 3) {
			preState = state;
			state = 1;
			stateGOs [preState].SetActive (false);
			imageThing.SetActive (true);
		} else if (state == 4) {
			ClickCancelTrash ();
		} else {
			canvas.SetActive (false);
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Hides whichever panel state pointed to before showing the pause panel, so it works from any
	/// state.
	/// </summary>
	public void ClickPause() {
		canvas.SetActive (true);
		Time.timeScale = 0f;
		preState = state;
		state = 0;
		stateGOs [preState].SetActive (false);
		stateGOs [0].SetActive (true);
	}

	public void ClickVehicles() {
		canvas.SetActive (true);
		preState = state;
		state = 1;
		// Hides the pause panel by its fixed index rather than through preState.
		stateGOs [0].SetActive (false);
		stateGOs [1].SetActive (true);
		Time.timeScale = 0f;
	}

	public void ClickSaveP1() {
		preState = state;
		state = 2;

		// The save panel opens on top of the vehicle list, which stays active.
		stateGOs [2].SetActive (true);
		imageThing.SetActive (false);
		inputFieldP1.text = previouslyLoadedVehicle;
	}

	public void ClickSaveP2() {
		preState = state;
		state = 3;

		stateGOs [3].SetActive (true);
		imageThing.SetActive (false);
		inputFieldP2.text = previouslyLoadedVehicle;
	}

	public void ClickConfirmSaveP1() {
		// Same name rules as the Enter path in Update.
		if (inputFieldP1.text != string.Empty && inputFieldP1.text != " " && gm.vehicleP1.hasCentre && !inputFieldP1.text.Contains("/") && !inputFieldP1.text.Contains("\\")) {
			gm.DoSaveVehicleP1 (inputFieldP1.text);
			// The saved name becomes the default for the next save field.
			previouslyLoadedVehicle = inputFieldP1.text;
			inputFieldP1.text = string.Empty;
			preState = state;
			state = 1;

			stateGOs [preState].SetActive (false);
			imageThing.SetActive (true);
			// The marker may be a child of a thumbnail, and destroying a thumbnail also destroys
			// its children.
			selectionImage.transform.parent = null;
			selectedVehicle = string.Empty;

			GameObject[] TNs = GameObject.FindGameObjectsWithTag ("TNs");
			for (int i = 0; i < TNs.Length; i++) {
				Destroy (TNs[i]);
			}

			LoadVehicleTNs ();
		}
	}

	/// <summary>
	/// Clears both name fields, since either save panel may have been open, and returns to the
	/// vehicle list.
	/// </summary>
	public void ClickDontSave() {
		inputFieldP1.text = string.Empty;
		inputFieldP2.text = string.Empty;
		preState = state;
		state = 1;

		stateGOs [preState].SetActive (false);
		imageThing.SetActive (true);
	}

	/// <summary>
	/// Mirror of ClickConfirmSaveP1 for player 2.
	/// </summary>
	public void ClickConfirmSaveP2() {
		if (inputFieldP2.text != string.Empty && inputFieldP2.text != " " && gm.vehicleP2.hasCentre && !inputFieldP2.text.Contains("/") && !inputFieldP2.text.Contains("\\")) {
			gm.DoSaveVehicleP2 (inputFieldP2.text);
			previouslyLoadedVehicle = inputFieldP2.text;
			inputFieldP2.text = string.Empty;
			preState = state;
			state = 1;

			stateGOs [preState].SetActive (false);
			imageThing.SetActive (true);
			selectionImage.transform.parent = null;
			selectedVehicle = string.Empty;

			GameObject[] TNs = GameObject.FindGameObjectsWithTag ("TNs");
			for (int i = 0; i < TNs.Length; i++) {
				Destroy (TNs[i]);
			}

			LoadVehicleTNs ();
		}
	}

	public void ClickDeleteVehicle() {
		if (selectedVehicle != string.Empty) {
			Debug.Log (Application.persistentDataPath + "/Saves/Vehicles/" + selectedVehicle + ".txt");
			// File.Delete does not throw when a file is absent, so a vehicle with no thumbnail PNG
			// is removed without error.
			File.Delete (Application.persistentDataPath + "/Saves/Vehicles/" + selectedVehicle + ".txt");
			File.Delete (Application.persistentDataPath + "/Saves/VehicleTNs/" + selectedVehicle + ".png");
		}

		// The list is rebuilt even when nothing was selected.
		selectionImage.transform.parent = null;
		selectedVehicle = string.Empty;

		GameObject[] TNs = GameObject.FindGameObjectsWithTag ("TNs");
		for (int i = 0; i < TNs.Length; i++) {
			Destroy (TNs[i]);
		}

		LoadVehicleTNs ();
	}

	public void ClickVehicle(GameObject go) {
		// Setting transform.parent keeps world position and scale, so the marker is then placed
		// +72 x and +82 y from the thumbnail, and its local scale is reset to 1.
		selectionImage.transform.parent = go.transform;
		selectionImage.transform.position = new Vector2 (go.transform.position.x + 72f, go.transform.position.y + 82f);
		selectionImage.transform.localScale = new Vector2 (1f, 1f);
		// Thumbnail names equal save names, so this is the file name without .txt.
		selectedVehicle = go.name;
	}

	public void ClickLoadVehicleP1() {
		// Does nothing with no selection; the name is kept to prefill the next save field.
		if (selectedVehicle != string.Empty) {
			previouslyLoadedVehicle = selectedVehicle;
			gm.OpenVehicleP1 (selectedVehicle);
		}
	}

	public void ClickLoadVehicleP2() {
		if (selectedVehicle != string.Empty) {
			previouslyLoadedVehicle = selectedVehicle;
			gm.OpenVehicleP2 (selectedVehicle);
		}
	}

	/// <summary>
	/// Lists the saves in two passes over one file array: the first counts names that end in .txt
	/// and are longer than the extension, and the second fills vehicleNames with those names
	/// stripped. For example Tank.txt gives Tank, and a file named only .txt is skipped. GetFiles
	/// throws if the Saves/Vehicles folder does not exist.
	/// </summary>
	public void LoadVehicleTNs() {
		Debug.Log (Application.persistentDataPath + "/Saves/Vehicles/");
		DirectoryInfo di = new DirectoryInfo (Application.persistentDataPath + "/Saves/Vehicles/");
		FileInfo[] files = di.GetFiles ("*.*");
		int ctr = 0;
		foreach (FileInfo file in files) {
			string name = file.Name;
			if (name.Length > 4 && name.Substring (name.Length - 4) == ".txt") {
				ctr++;
			}
		}

		vehicleNames = new string[ctr];
		ctr = 0;
		foreach (FileInfo file in files) {
			string name = file.Name;
			if (name.Length > 4 && name.Substring (name.Length - 4) == ".txt") {
				vehicleNames [ctr] = name.Substring (0, name.Length - 4);
				ctr++;
			}
		}

		// The content object is the first child of the scroll view's second child; its local x is
		// kept so the scroll offset survives the rebuild.
		RectTransform rt = scrollView.transform.GetChild (1).GetChild (0).GetComponent<RectTransform>();
		Vector3 pos = rt.localPosition;
		// The old thumbnails are the content's children, so they are found even while the canvas is off.
		for (int i = 0; i < rt.transform.childCount; i++) {
			// Destroy takes effect at the end of the frame, so childCount does not shrink while
			// this loop runs.
			Destroy (rt.transform.GetChild (i).gameObject);
		}
		for (int i = 0; i < vehicleNames.Length; i++) {
			GameObject clone = Instantiate(vehicleTNPrefab, new Vector2(0f, 0f), new Quaternion (0, 0, 0, 0)) as GameObject;
			clone.name = vehicleNames [i];
			clone.transform.parent = scrollView.transform.GetChild (1).GetChild (0);
			RectTransform rtClone = clone.GetComponent<RectTransform> ();
			rtClone.localScale = new Vector3 (1f, 1f, 1f);
			// Thumbnails sit 107 units apart: index 0 at x 12.5, index 3 at 333.5.
			rtClone.localPosition = new Vector3 (12.5f + 107 * i, -94.5f, 0f);
			Text text = clone.transform.FindChild ("TEXT").GetComponent<Text> ();
			text.text = vehicleNames [i];
			Button butt = clone.GetComponent<Button> ();
			// clone is declared inside the loop, so each listener captures its own thumbnail.
			butt.onClick.AddListener (() => ClickVehicle (clone));
			Image im = clone.transform.FindChild ("Image").GetComponent<Image> ();
			// Gets a null sprite when no thumbnail PNG exists.
			im.sprite = LoadSprite (vehicleNames [i]);
		}
		rt.localPosition = new Vector3 (pos.x, -6f, 0);
		// Width grows by 107 per vehicle from an offset of -598.75: 10 vehicles give 471.25, 5
		// give -63.75.
		rt.sizeDelta = new Vector2 (vehicleNames.Length * 107 - 598.75f, 79f);
	}

	/// <summary>
	/// Returns null when the PNG is missing. LoadImage replaces the 500x500 placeholder size with
	/// the image's own size, and at 500 pixels per unit a 500-pixel image is one unit wide.
	/// </summary>
	private Sprite LoadSprite (string name) {
		string path = Application.persistentDataPath + "/Saves/VehicleTNs/" + name + ".png";
		Sprite s = null;
		if (File.Exists (path)) {
			byte[] b = File.ReadAllBytes(path);
			Texture2D tex = new Texture2D (500, 500, TextureFormat.RGB24, true);
			tex.LoadImage (b);
			tex.name = Path.GetFileName (path);
			s = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (.5f, .5f), 500f);
		}
		return s;
	}

	/// <summary>
	/// Freezes time and shows the trash panel in place of whatever panel state named.
	/// </summary>
	public void ClickTrashMenu() {
		canvas.SetActive (true);
		preState = state;
		state = 4;
		stateGOs [preState].SetActive (false);
		stateGOs [state].SetActive (true);
		Time.timeScale = 0f;
	}

	public void ClickP1Trash() {
		if (selectedTrash == 0) {
			selectedTrash = 1;
			// Asterisks around the label mark a player as chosen.
			trashTextP1.text = "**P1**";
		} else if (selectedTrash == 1) {
			selectedTrash = 0;
			trashTextP1.text = "P1";
		} else if (selectedTrash == 2) {
			selectedTrash = 3;
			trashTextP1.text = "**P1**";
		} else if (selectedTrash == 3) {
			selectedTrash = 2;
			trashTextP1.text = "P1";
		}
	}

	public void ClickP2Trash() {
		if (selectedTrash == 0) {
			selectedTrash = 2;
			trashTextP2.text = "**P2**";
		} else if (selectedTrash == 1) {
			selectedTrash = 3;
			trashTextP2.text = "**P2**";
		} else if (selectedTrash == 2) {
			selectedTrash = 0;
			trashTextP2.text = "P2";
		} else if (selectedTrash == 3) {
			selectedTrash = 1;
			trashTextP2.text = "P2";
		}
	}

	/// <summary>
	/// 0 clears nothing; 3 clears both vehicles, P1 first. Always ends through ClickCancelTrash,
	/// which resets the selection.
	/// </summary>
	public void ClickConfirmTrash() {
		if (selectedTrash == 0) {
		} else if (selectedTrash == 1) {
			gm.ClearVehicleP1 ();
		} else if (selectedTrash == 2) {
			gm.ClearVehicleP2 ();
		} else if (selectedTrash == 3) {
			gm.ClearVehicleP1 ();
			gm.ClearVehicleP2 ();
		}
		ClickCancelTrash ();
	}

	/// <summary>
	/// Returns labels and selection to none, hides the trash panel and canvas, and leaves state at
	/// 0 with time running.
	/// </summary>
	public void ClickCancelTrash() {
		trashTextP1.text = "P1";
		trashTextP2.text = "P2";
		selectedTrash = 0;
		canvas.SetActive (false);
		stateGOs [state].SetActive (false);
		state = 0;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Acts once per match: the first call records the loser, announces the other player and
	/// freezes time; later calls find a flag set and do nothing. Any loserNum other than 1 counts
	/// as player 2 losing, e.g. 2 shows PLAYER 1 WINS.
	/// </summary>
	public void DoVictoryMenu (int loserNum) {
		if (!isP1deadYet && !isP2deadYet) {
			int winner = 0;
			if (loserNum == 1) {
				isP1deadYet = true;
				winner = 2;
			} else {
				isP2deadYet = true;
				winner = 1;
			}
			canvas.SetActive (true);
			preState = state;
			state = 5;
			stateGOs [preState].SetActive (false);
			stateGOs [state].SetActive (true);
			Time.timeScale = 0f;
			// The victory text is the panel's first child.
			stateGOs[5].transform.GetChild(0).GetComponent<Text>().text = "PLAYER " + winner + " WINS";
		}
	}
}
