/*
 * Runs the title screen. On Start it makes sure the save folders and the two recent-player files
 * exist, and a coroutine starts sliding the text in after one second and activates the large
 * vehicle after two. Update loads scene index 1 once the vessel passes x 17, or on a click, space
 * or escape.
 */
using UnityEngine;
using System.Collections;

public class StartM : MonoBehaviour
{
	public Transform vessel;
	public GameObject bigVehicle;

	public RectTransform faText;

	private bool textGo;
	private float yVelocity;
	
	private float amt = 0.7f;

	private float smoothTime = 1f;

	void Start()
	{
		CheckOrCreateFolder(Application.persistentDataPath + "/Saves");
		CheckOrCreateFolder(Application.persistentDataPath + "/Saves/Vehicles");
		CheckOrCreateFolder(Application.persistentDataPath + "/Saves/VehicleTNs");
		CheckOrCreateFile(Application.persistentDataPath + "/Saves/RecentP1.txt");
		CheckOrCreateFile(Application.persistentDataPath + "/Saves/RecentP2.txt");
		StartCoroutine(Wait());
	}

	void CheckOrCreateFolder(string path)
	{
		if (!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}
	}

	void CheckOrCreateFile(string path)
	{
		if (!System.IO.File.Exists(path))
		{
			// File.Create returns an open stream; closing it at once releases the handle and
			// leaves an empty file.
			System.IO.File.Create(path).Close();
		}
	}

	void Update()
	{
		if (textGo)
		{
			// SmoothDamp eases y toward 13.246 over about one second, carrying its velocity in
			// yVelocity between frames.
			float newY = Mathf.SmoothDamp(faText.localPosition.y, 13.246f, ref yVelocity, smoothTime);
			faText.localPosition = new Vector2(faText.localPosition.x, newY);
		}

		if (vessel.transform.position.x >= 17)
		{
			StartGame();
		}

		if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown("space") || Input.GetKeyDown("escape"))
		{
			StartGame();
		}
	}

	void StartGame()
	{
		Application.LoadLevel(1);
	}

	/// <summary>
	/// textGo only turns on here, so the slide waits for the first second to pass.
	/// </summary>
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(1f);
		textGo = true;
		yield return new WaitForSeconds(1f);
		bigVehicle.SetActive(true);
	}
}
