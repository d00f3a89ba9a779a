using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what Unity's editor would hold in scene and prefab files: the objects that the
/// scripts look up by name and tag, each scene as small as those look-ups allow.
/// </summary>
public static class Scenes
{
	// Scene 0 start screen, 1 menu, 2-6 levels.
	public static readonly Action[] builders = { StartScreen, Menu, () => Level(1, true), () => Level(6, false), () => Level(7, false), () => Level(10, false), () => Level(11, false) };

	private static GameObject[] parts;
	private static GameObject canvas1, canvas2, canvas3, thumbnail, selection;

	static void StartScreen()
	{
		new GameObject("Level Manager").AddComponent<LM>();
		StartM start = new GameObject("Start Manager").AddComponent<StartM>();
		start.vessel = new GameObject("Vessel").transform;
		start.bigVehicle = new GameObject("Big Vehicle");
		start.bigVehicle.SetActive(false);
		start.faText = (RectTransform)UI("Title", null, typeof(Text)).transform;
		start.faText.GetComponent<Text>().text = "VEHICLE BATTLE";
		start.faText.localPosition = new Vector3(0, -300, 0);
		MakeCamera("Main Camera", "MainCamera");
	}

	static void Menu()
	{
		MenuM menu = new GameObject("Menu").AddComponent<MenuM>();
		for (int level = 2; level <= 6; level++)
			Button("Level " + level, menu.gameObject, menu, "ClickLevel", level);
		Button("Flex", menu.gameObject, menu, "ClickFlex");
		Button("Quick Play", menu.gameObject, menu, "ClickQuickPlay", 2);
		MakeCamera("Main Camera", "MainCamera");
	}

	static void Level(int stage, bool buildMode)
	{
		if (parts == null)
			MakePrefabs();
		GameObject manager = new GameObject("Game Manager");
		// GM first: its Start looks the canvases up before IngameGUIM's Start makes and hides them.
		GM gm = manager.AddComponent<GM>();
		gm.prefabs = parts;
		gm.stage = stage;
		gm.buildMode = buildMode;
		IngameGUIM gui = manager.AddComponent<IngameGUIM>();
		gui.canvas1Prefab = canvas1;
		gui.canvas2Prefab = canvas2;
		gui.canvas3Prefab = canvas3;
		gui.vehicleTNPrefab = thumbnail;
		gui.selectionImagePrefab = selection;
		MakeCamera("Main Camera", "MainCamera").AddComponent<TwoCameraFollow>();
		MakeCamera("TN Camera", "Untagged");
		GameObject ground = new GameObject("Ground");
		ground.tag = "Stage";
		ground.transform.position = new Vector3(0, -3, 0);
		ground.transform.localScale = new Vector3(200, 1, 1);
		ground.AddComponent<BoxCollider2D>();
		ground.AddComponent<SpriteRenderer>().sprite = Blank("ground");
	}

	static GameObject MakeCamera(string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(0, 5, -10);
		go.AddComponent<Camera>().orthographicSize = 7;
		return go;
	}

	static Sprite Blank(string name)
	{
		Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
		tex.name = name;
		return Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1);
	}

	/// <summary>
	/// A child is parented before it gets its components, so that a prefab's parts stay outside
	/// the scene.
	/// </summary>
	static GameObject Child(string name, GameObject parent, params Type[] components)
	{
		return Add(new GameObject(name), parent, components);
	}

	static GameObject UI(string name, GameObject parent, params Type[] components)
	{
		return Add(new GameObject(name, typeof(RectTransform)), parent, components);
	}

	static GameObject Add(GameObject go, GameObject parent, Type[] components)
	{
		if (parent != null)
			go.transform.SetParent(parent.transform);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// A button wired in the inspector to a method of target.
	/// </summary>
	static GameObject Button(string name, GameObject parent, UnityEngine.Object target, string method, params object[] args)
	{
		GameObject go = UI(name, parent, typeof(Button));
		go.GetComponent<Button>().onClick.AddPersistentListener(target ?? go.AddComponent<ButtonPrefab>(), method, args);
		return go;
	}

	// A canvas button carries a ButtonPrefab with its onClick wired to the matching method.
	static GameObject Button(string name, GameObject parent, string method, params object[] args)
	{
		return Button(name, parent, null, method, args);
	}

	// A UI prefab.
	static GameObject UIPrefab(string name, string tag)
	{
		GameObject go = Engine.Asset(new GameObject(name, typeof(RectTransform)));
		go.tag = tag;
		return go;
	}

	static void MakePrefabs()
	{
		canvas1 = UIPrefab("Canvas", "Canvas");
		GameObject pause = UI("Pause Menu", canvas1);
		Button("Resume", pause, "ClickResume");
		Button("Restart", pause, "ClickRestart");
		Button("Exit", pause, "ClickExit");
		Button("Vehicles", pause, "ClickVehicles");
		Button("Trash", pause, "ClickTrashMenu");
		GameObject saveLoad = UI("Save Load Menu", canvas1);
		GameObject scroll = UI("Scroll View SL", saveLoad);
		UI("Scrollbar", scroll);
		UI("Content", UI("Viewport", scroll));
		Button("Save As P1", saveLoad, "ClickSaveP1");
		Button("Save As P2", saveLoad, "ClickSaveP2");
		Button("Load P1", saveLoad, "ClickLoadVehicleP1");
		Button("Load P2", saveLoad, "ClickLoadVehicleP2");
		Button("Delete", saveLoad, "ClickDeleteVehicle");
		Button("Back", saveLoad, "ClickEscape");
		for (int p = 1; p <= 2; p++)
		{
			GameObject save = UI("Save Vehicle P" + p + " Menu", canvas1);
			UI("InputField P" + p, save, typeof(InputField));
			Button("Save P" + p, save, "ClickConfirmSaveP" + p);
			Button("Don't Save P" + p, save, "ClickDontSave");
		}
		GameObject trash = UI("Trash Vehicle Menu", canvas1);
		for (int p = 1; p <= 2; p++)
		{
			GameObject toggle = Button("P" + p + " Trash", trash, "ClickP" + p + "Trash");
			UI("Image", toggle, typeof(Image));
			UI("Text", toggle, typeof(Text)).GetComponent<Text>().text = "P" + p;
		}
		Button("Confirm Trash", trash, "ClickConfirmTrash");
		Button("Cancel Trash", trash, "ClickCancelTrash");
		GameObject victory = UI("Victory Menu", canvas1);
		UI("Victory Text", victory, typeof(Text));
		Button("Victory Restart", victory, "ClickRestart");
		Button("Victory Exit", victory, "ClickExit");
		UI("UI Image Thing", canvas1, typeof(Image)).tag = "UI Image Thing";

		canvas2 = UIPrefab("Canvas 2", "Canvas2");
		for (int i = 1; i <= 29; i++)
			Button("Part " + i, canvas2, "ClickPart", i);
		Button("Go", canvas2, "GoGame");
		Button("Pause", canvas2, "ClickPause");
		Button("Vehicles", canvas2, "ClickVehicles");
		Button("Trash", canvas2, "ClickTrashMenu");

		canvas3 = UIPrefab("Canvas 3", "Untagged");
		UI("Notifier", canvas3, typeof(Text));
		UI("Content DLUB", canvas3);

		thumbnail = UIPrefab("Vehicle TN", "TNs");
		thumbnail.AddComponent<Button>();
		UI("TEXT", thumbnail, typeof(Text));
		UI("Image", thumbnail, typeof(Image));
		selection = UIPrefab("Selection Image", "Untagged");
		selection.AddComponent<Image>();

		parts = new GameObject[30];
		for (int id = 0; id < parts.Length; id++)
			parts[id] = MakePart(id);
	}

	static GameObject MakePart(int id)
	{
		GameObject part = Engine.Asset(new GameObject("Part" + id + "Prefab"));
		part.AddComponent<SpriteRenderer>().sprite = Blank("part " + id);
		Rigidbody2D body = part.AddComponent<Rigidbody2D>();
		if (id == 2)
		{
			// The wheel: the child holding Wheelwheel swaps places with its own child.
			part.AddComponent<CircleCollider2D>();
			part.AddComponent<Phase>();
			Child("Tyre", Child("Wheelwheel", part, typeof(Wheelwheel)));
		}
		else if (id == 9)
		{
			// The cockpit, whose fifth nested first child is its core.
			Centre centre = part.AddComponent<Centre>();
			centre.spritesprite = Blank("dead cockpit");
			centre.deathType = 2;
			part.AddComponent<PolygonCollider2D>();
			part.AddComponent<CircleCollider2D>();
			GameObject bodyPart = Child("Body", part, typeof(Rigidbody2D), typeof(BodyParts), typeof(PhaseII), typeof(HingeJoint2D));
			bodyPart.GetComponent<HingeJoint2D>().connectedBody = body;
			bodyPart.GetComponent<HingeJoint2D>().enableCollision = true;
			part.AddComponent<HingeJoint2D>().connectedBody = bodyPart.GetComponent<Rigidbody2D>();
			Child("Core", Child("Head Back", Child("Head Front", Child("Neck", bodyPart)))).layer = 20;
		}
		else if (id == 16 || id == 17 || id == 18)
		{
			Bomb bomb = part.AddComponent<Bomb>();
			bomb.imp = id - 15;
			part.AddComponent<PointEffector2D>();
			part.AddComponent<CircleCollider2D>().isTrigger = true;
			part.AddComponent<CircleCollider2D>();
			part.AddComponent<BoxCollider2D>();
		}
		else
			part.AddComponent<BoxCollider2D>();

		if (id == 3)
			part.AddComponent<Gyro>();
		else if (id == 5)
		{
			part.AddComponent<Jet>();
			Child("Exhaust", part, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		}
		else if (id == 10 || id == 24)
			part.AddComponent<Shift>().phaseSprite = Blank("phase");
		else if (id == 15)
			part.AddComponent<Grabber>();
		else if (id == 26)
			part.AddComponent<SpikeMega>();
		else if (id == 27 || id == 28)
			part.AddComponent<SurfaceEffector2D>().speed = id == 27 ? 10 : -10;
		if (id == 27 || id == 28)
			part.AddComponent<Accelerator>();
		// The solid parts, which GM joins with fixed or hinge joints.
		if (id == 1 || id == 3 || (id >= 5 && id <= 10) || id >= 14)
			part.AddComponent<PartScript>();
		return part;
	}
}
