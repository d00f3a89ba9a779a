using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's player: loads scene 0, runs the frames and turns typed commands, one a
/// line, into key presses, mouse moves, button clicks, collisions and joint breaks.
/// </summary>
public static class Host
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start(args.Length > 0 ? args[0] : "./data");
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>
	/// Loads scene 0 with the data folder as Application.persistentDataPath.
	/// </summary>
	public static void Start(string dataFolder)
	{
		System.IO.Directory.CreateDirectory(dataFolder);
		Engine.Start(System.IO.Path.GetFullPath(dataFolder), Scenes.builders);
	}

	public static void Run(string line)
	{
		// Words, or names with spaces in quotes.
		List<string> words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		if (words.Count == 0 || words[0].StartsWith("#"))
			return;
		try
		{
			switch (words[0])
			{
				case "frames":
					for (int i = 0; i < int.Parse(words[1]); i++)
						Engine.Frame();
					break;
				case "down":
					Engine.Press(Key(words[1]));
					break;
				case "up":
					Engine.Release(Key(words[1]));
					break;
				case "mouse":
					Engine.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0)));
					break;
				case "click":
					Button button = Find(words[1]).GetComponent<Button>();
					if (!button.interactable)
						Console.WriteLine(words[1] + " is not interactable");
					else
						button.onClick.Invoke();
					break;
				case "type":
					InputField field = Find(words[1]).GetComponent<InputField>();
					field.ActivateInputField();
					field.text = words.Count > 2 ? words[2] : string.Empty;
					break;
				case "collide":
					Collide(Find(words[1]), Find(words[2]), float.Parse(words[3], CultureInfo.InvariantCulture));
					break;
				case "break":
					// OnJointBreak2D reaches the joint's object before the joint goes.
					Joint2D joint = Find(words[1]).GetComponent<Joint2D>();
					joint.gameObject.SendMessage("OnJointBreak2D", joint);
					UnityEngine.Object.Destroy(joint);
					break;
				case "show":
					foreach (Transform root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null))
						Show(root, 0);
					break;
				case "inspect":
					Inspect(Find(words[1]));
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException)
				e = e.InnerException;
			Console.WriteLine("ERROR: " + words[0] + ": " + e.Message);
		}
	}

	// A KeyCode name in any case, else a button name such as "P1 Left".
	static string Key(string name)
	{
		return Enum.GetNames(typeof(KeyCode)).FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? name;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new Exception("no active object named " + name);
		return go;
	}

	static void Collide(GameObject a, GameObject b, float speed)
	{
		a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, rigidbody = b.GetComponent<Rigidbody2D>(), relativeVelocity = new Vector2(speed, 0) });
		b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, rigidbody = a.GetComponent<Rigidbody2D>(), relativeVelocity = new Vector2(-speed, 0) });
	}

	static void Show(Transform t, int depth)
	{
		GameObject go = t.gameObject;
		string line = new string(' ', depth * 2) + go.name + " [" + go.tag + "] layer " + go.layer + " " + (Vector2)t.position + " " + t.eulerAngles.z.ToString("0.#") + "°: "
			+ string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
		if (go.GetComponent<Text>() != null)
			line += " \"" + go.GetComponent<Text>().text + "\"";
		if (go.GetComponent<InputField>() != null)
			line += " \"" + go.GetComponent<InputField>().text + "\"";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
				Show(t.GetChild(i), depth + 1);
		}
	}

	// The public fields and properties of each component.
	static void Inspect(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			Console.WriteLine(c.GetType().Name);
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (MemberInfo m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					try
					{
						if (m is FieldInfo f)
							Console.WriteLine("  " + f.Name + " = " + Format(f.GetValue(c)));
						else if (m is PropertyInfo p && p.GetIndexParameters().Length == 0)
							Console.WriteLine("  " + p.Name + " = " + Format(p.GetValue(c)));
					}
					catch (TargetInvocationException e)
					{
						Console.WriteLine("  " + m.Name + ": " + e.InnerException.Message);
					}
				}
			}
		}
	}

	static string Format(object value)
	{
		if (value is UnityEngine.Object o)
			return o ? o.name : "null";
		if (value is Array a)
			return value.GetType().Name + " of " + a.Length;
		if (value is float f)
			return f.ToString("0.###", CultureInfo.InvariantCulture);
		if (value is ValueType && value.ToString() == value.GetType().FullName)
			return "{" + string.Join(", ", value.GetType().GetFields().Select(x => x.Name + " " + Format(x.GetValue(value)))) + "}";
		return value == null ? "null" : value is string ? "\"" + value + "\"" : value.ToString();
	}
}
