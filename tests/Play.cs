using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's commands, in a data folder of its own for each test.
/// </summary>
static class Play
{
	// The four cells of a cockpit at grid cell (5, 3), and at (4, 3) for player 2.
	public const string Cockpit = "5,3,9 6,3,9 5,4,9 6,4,9 ";
	public const string Cockpit2 = "4,3,9 5,3,9 4,4,9 5,4,9 ";

	public static string data;

	public static string Saves { get { return data + "/Saves/"; } }

	public static GM Manager { get { return Get<GM>("Game Manager"); } }

	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		data = Path.Combine(Path.GetTempPath(), "vehicle-battle-" + Guid.NewGuid().ToString("N"));
		Host.Start(data);
	}

	public static void Run(string commands)
	{
		foreach (string line in commands.Split('\n'))
			Host.Run(line);
	}

	public static void Frames(int n)
	{
		Run("frames " + n);
	}

	public static void Press(string key)
	{
		Run("down " + key + "\nframes 1\nup " + key);
	}

	/// <summary>
	/// From the start screen through the menu into a level, with these vehicles as the recent ones.
	/// </summary>
	public static GM Level(int level, string recentP1 = null, string recentP2 = "")
	{
		Start();
		return Enter(level, recentP1, recentP2);
	}

	// Without recent vehicles the start screen makes their files.
	public static GM Enter(int level, string recentP1 = null, string recentP2 = "")
	{
		if (recentP1 != null)
		{
			Directory.CreateDirectory(Saves);
			File.WriteAllText(Saves + "RecentP1.txt", recentP1);
			File.WriteAllText(Saves + "RecentP2.txt", recentP2);
		}
		Run("down Space\nframes 1\nup Space\nframes 1\nclick \"Level " + level + "\"\nframes 3");
		return Manager;
	}

	// A saved vehicle.
	public static void Save(string name, string cells)
	{
		Directory.CreateDirectory(Saves + "Vehicles");
		File.WriteAllText(Saves + "Vehicles/" + name + ".txt", Grid(cells));
	}

	// A fight between these two grids.
	public static GM Fight(string p1, string p2, int level = 2)
	{
		GM gm = Level(level, Grid(p1), Grid(p2));
		Run("click Go\nframes 2");
		return gm;
	}

	public static void Place(float x, float y)
	{
		Run("mouse " + x + " " + y + "\ndown Mouse0\nframes 2\nup Mouse0");
	}

	public static void Part(int id)
	{
		Run("click \"Part " + id + "\"");
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// A vehicle file in the game's save format from "x,y,id[,angle] ..." grid cells.
	/// </summary>
	public static string Grid(string cells)
	{
		float[,] elements = new float[12, 10];
		float[,] angles = new float[12, 10];
		foreach (string cell in cells.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			int[] v = cell.Split(',').Select(int.Parse).ToArray();
			elements[v[0], v[1]] = v[2];
			angles[v[0], v[1]] = v.Length > 3 ? v[3] : 0;
		}
		return Rows(elements) + "\n" + Rows(angles);
	}

	public static string Rows(float[,] grid)
	{
		return string.Concat(Enumerable.Range(0, 10).Select(y => ":" + string.Concat(Enumerable.Range(0, 12).Select(x => grid[x, y] + ":")) + "\n"));
	}
}
