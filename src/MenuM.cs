using UnityEngine;
using System.IO;

/// <summary>
/// The menu of scene 1. Its choices are kept by LM, which copies them into each level's GM.
/// </summary>
public class MenuM : MonoBehaviour
{
	private LM lm;

	void Start()
	{
		lm = GameObject.Find("Level Manager").GetComponent<LM>();
	}

	public void ClickLevel(int level)
	{
		Application.LoadLevel(level);
	}

	public void ClickFlex()
	{
		lm.doFlex = !lm.doFlex;
	}

	/// <summary>
	/// Starts the level with two saved vehicles picked at random; with no saved vehicle it does
	/// nothing.
	/// </summary>
	public void ClickQuickPlay(int level)
	{
		string[] files = Directory.GetFiles(Application.persistentDataPath + "/Saves/Vehicles/", "*.txt");
		if (files.Length == 0)
		{
			return;
		}
		lm.quickPlay = true;
		lm.quickPlayVehicles = new string[2];
		for (int i = 0; i < 2; i++)
		{
			lm.quickPlayVehicles[i] = Path.GetFileNameWithoutExtension(files[Random.Range(0, files.Length)]);
		}
		Application.LoadLevel(level);
	}
}
