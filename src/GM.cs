/*
 * Runs a two-player vehicle builder. While building, mouse input on either side of x = 0 places,
 * turns or removes parts in each player's grid of part ids and angles, shown as stripped-down
 * preview clones. A cockpit (id 9) fills a 2×2 block whose bottom-left cell is stored in CI and is
 * tracked by the centered and hasCentre flags. Once both players have one, GoGame rebuilds each
 * grid as physics objects under one parent and joins neighbours using IsSolid, CanAttach and
 * SolveAnchor. It then autosaves and enables the stage. Grids are stored as colon-separated text,
 * and player two's grid is mirrored on save and load, so every file shares player one's
 * orientation.
 */
using UnityEngine;
using System.Collections;
using System.IO; // required to use StreamReader / StreamWriter

public class GM : MonoBehaviour
{
	/// <summary>
	/// Taken from the main camera in Start; GoGame sets its start and startstart flags when the
	/// match begins.
	/// </summary>
	TwoCameraFollow camFollowScript;
	
	public Vehicle vehicleP1;
	public Vehicle vehicleP2;
	
	/// <summary>
	/// When true, Hingify joins every solid pair with a HingeJoint2D instead of a FixedJoint2D.
	/// </summary>
	public bool doFlex;
	
	/// <summary>
	/// Indexed by part id everywhere (previews, preview clones, built parts, falling crates), so it
	/// needs an entry for every id that can be selected, up to 29.
	/// </summary>
	public GameObject[] prefabs;
	
	public GameObject wheelthing;
	
	/// <summary>
	/// Copied onto each vehicle in Start; BuildVehicle moves the finished vehicle's parent object
	/// to this point only after all joints are made.
	/// </summary>
	public Vector2 startingPosP1 = new Vector2(-15,0);
	public Vector2 startingPosP2 = new Vector2(1,0);
	
	/// <summary>
	/// World-space pointer position, refreshed at the top of every Update; AddObject and
	/// RemoveObject read it instead of taking a position, so they only make sense when called from
	/// Update.
	/// </summary>
	private Vector2 mousePos;
	/// <summary>
	/// False while building; GoGame sets it true, which stops all building input and enables the
	/// crate drop and the space-to-reload shortcut.
	/// </summary>
	bool done;
	
	/// <summary>
	/// Part id the current preview was made for; Update rebuilds the preview whenever active
	/// differs. It starts at 0 while active starts at 9 (or 1 after Start), so the first building
	/// frame always creates a preview.
	/// </summary>
	int activeChange;
	GameObject preview;
	
	/// <summary>
	/// Only the values 6, 7, 10 and 11 change behaviour here: 6 and 7 switch gravity off, 7 also
	/// tints parts grey, and 10 and 11 drop crates.
	/// </summary>
	public int stage;
	
	
	/// <summary>
	/// Objects tagged Stage, hidden in Start for the build phase and shown again by GoGame.
	/// </summary>
	GameObject[] stageObjects;
	
	public GameObject canvas;
	public GameObject canvas2;
	public GameObject canvas3;
	
	/// <summary>
	/// Only assigned if an object named "TN Camera" exists at start; RenderScreen needs it to be
	/// set.
	/// </summary>
	Camera TNCamera;

	public IngameGUIM igGUIM;
	
	/// <summary>
	/// Skips building: Start opens the two vehicle files named in quickPlayVehicles, and the first
	/// building frame calls GoGame, which then needs no cockpits and skips the autosave.
	/// </summary>
	public bool quickPlay;
	public string[] quickPlayVehicles;
	
	public bool buildMode;
	
	
	// Key behaviour
	string 	P1Left = "P1 Left", P1Right = "P1 Right",
			P1Jet = "P1 Jets",
			P1Piston = "P1 Special", P1HgRight = "P1 Down-special", P1HgLeft = "P1 Up-special",
			P1Bomb = "P1 Bombs";
	
	string 	P2Left = "P2 Left", P2Right = "P2 Right",
			P2Jet = "P2 Jets",
			P2Piston = "P2 Special", P2HgRight = "P2 Down-special", P2HgLeft = "P2 Up-special",
			P2Bomb = "P2 Bombs";
	
	
	/// <summary>
	/// Currently selected part id; the cockpit (9) is selected at first. Number keys, ClickPart and
	/// AddObject2 change it, and Update follows it with a new preview.
	/// </summary>
	int active = 9;
		
	/// <summary>
	/// Allocated empty in Start, then replaced in GoGame by references to the vehicles' own element
	/// arrays, so after the match starts both names refer to the same data.
	/// </summary>
	[SerializeField]private float[,] elementsP1;
	[SerializeField]private float[,] elementsP2;
	
	//_____________________________________________________________________________________________
	// Parts of the vehicle
	
	
	public Part[] partsP1 = {
		new Part(0, new bool[]{false,false,false,false}),
		new Part(1, new bool[]{true,true,true,true}),
		new Part(2, new bool[]{true,false,false,false}),
		new Part(3, new bool[]{true,true,true,true}),
		new Part(4, new bool[]{false,false,true,true}),
		new Part(5, new bool[]{true,true,true,true}),
		new Part(6, new bool[]{false,false,false,true}),
		new Part(7, new bool[]{false,true,false,true}),
		new Part(8, new bool[]{true,true,true,true}),
		new Part(9, new bool[]{false,false,true,true}),
		new Part(10, new bool[]{true,true,true,true}),
		new Part(11, new bool[]{false,true,false,false}),
		new Part(12, new bool[]{false,true,false,false}),
		new Part(13, new bool[]{false,true,false,true}),
		new Part(14, new bool[]{false,true,false,true}),
		new Part(15, new bool[]{false,false,false,true}),
		new Part(16, new bool[]{true,true,true,true}),
		new Part(17, new bool[]{false,false,false,false}),
		new Part(18, new bool[]{false,false,false,false}),
		new Part(19, new bool[]{true,true,true,true}),
		new Part(20, new bool[]{false,true,false,true}),
		new Part(21, new bool[]{true,true,true,true}),
		new Part(22, new bool[]{true,true,true,true}),
		new Part(23, new bool[]{true,true,true,true}),
		new Part(24, new bool[]{true,true,true,true}),
		new Part(25, new bool[]{true,true,true,true}),
		new Part(26, new bool[]{false,false,false,true}),
		new Part(27, new bool[]{false,true,true,true}),
		new Part(28, new bool[]{false,true,true,true}),
		new Part(29, new bool[]{true,true,true,true})
	};
		
	
	/// <summary>
	/// Per-player attachment table, one Part per id, whose four sides CanAttach reads in the order
	/// up, right, down, left (the dir values 0 to 3 that BuildVehicle passes). It matches player
	/// one's table except entry 9, which CanAttach never reads because id 9 takes its sides from
	/// the centre tables.
	/// </summary>
	public Part[] partsP2 = {
		new Part(0, new bool[]{false,false,false,false}),
		new Part(1, new bool[]{true,true,true,true}),
		new Part(2, new bool[]{true,false,false,false}),
		new Part(3, new bool[]{true,true,true,true}),
		new Part(4, new bool[]{false,false,true,true}),
		new Part(5, new bool[]{true,true,true,true}),
		new Part(6, new bool[]{false,false,false,true}),
		new Part(7, new bool[]{false,true,false,true}),
		new Part(8, new bool[]{true,true,true,true}),
		new Part(9, new bool[]{false,true,true,false}),
		new Part(10, new bool[]{true,true,true,true}),
		new Part(11, new bool[]{false,true,false,false}),
		new Part(12, new bool[]{false,true,false,false}),
		new Part(13, new bool[]{false,true,false,true}),
		new Part(14, new bool[]{false,true,false,true}),
		new Part(15, new bool[]{false,false,false,true}),
		new Part(16, new bool[]{true,true,true,true}),
		new Part(17, new bool[]{false,false,false,false}),
		new Part(18, new bool[]{false,false,false,false}),
		new Part(19, new bool[]{true,true,true,true}),
		new Part(20, new bool[]{false,true,false,true}),
		new Part(21, new bool[]{true,true,true,true}),
		new Part(22, new bool[]{true,true,true,true}),
		new Part(23, new bool[]{true,true,true,true}),
		new Part(24, new bool[]{true,true,true,true}),
		new Part(25, new bool[]{true,true,true,true}),
		new Part(26, new bool[]{false,false,false,true}),
		new Part(27, new bool[]{false,true,true,true}),
		new Part(28, new bool[]{false,true,true,true}),
		new Part(29, new bool[]{true,true,true,true})
	};
	
	/// <summary>
	/// Sides for the four cockpit cells, indexed by corner as CanAttach detects it: 0 bottom-left,
	/// 1 bottom-right, 2 top-right, 3 top-left. Only the bottom corners attach, on their outer
	/// sides: bottom-left down and left, bottom-right right and down.
	/// </summary>
	public Part[] centrePartsP1 = {
		new Part(0, new bool[]{false,false,true,true}),
		new Part(1, new bool[]{false,true,true,false}),
		new Part(2, new bool[]{false,false,false,false}),
		new Part(3, new bool[]{false,false,false,false}),
	};
		
	/// <summary>
	/// Same corner table for player two; CanAttach indexes it from 0 to 3, so it needs all four
	/// entries.
	/// </summary>
	public Part[] centrePartsP2 = {
		new Part(0, new bool[]{false,false,true,true}),
		new Part(1, new bool[]{false,true,true,false}),
		new Part(2, new bool[]{false,false,false,false}),
		new Part(3, new bool[]{false,false,false,false}),
	};
	
	
	
	//_____________________________________________________________________________________________
	// Get stuff
	
	// Setup
	void Start()
	{		
		// The thumbnail camera gets a PostRend component and stays switched off until RenderScreen
		// turns it on for a capture.
		if(GameObject.Find("TN Camera") != null)
		{
			TNCamera = GameObject.Find("TN Camera").GetComponent<Camera>();
			TNCamera.gameObject.AddComponent<PostRend>();
			TNCamera.gameObject.SetActive(false);
		}
		
		
		// GoGame and RenderScreen dereference both results, so the main camera needs
		// TwoCameraFollow and this object needs IngameGUIM.
		camFollowScript = Camera.main.gameObject.GetComponent<TwoCameraFollow>();
		igGUIM = gameObject.GetComponent<IngameGUIM>();
		
		canvas = GameObject.FindGameObjectWithTag("Canvas");
		canvas2 = GameObject.FindGameObjectWithTag("Canvas2");
		
		
		// Vehicles
		vehicleP1 = new Vehicle(new Vector2(-12,0), 12,10, 
		                        1,
		                        partsP1, centrePartsP1, 
		                        P1Left,P1Right,P1Jet, P1Piston,P1HgLeft,P1HgRight,P1Bomb);
		
		// Player two gets its own part tables and input names; Update sends every click right of x
		// = 0 to this vehicle.
		vehicleP2 = new Vehicle(new Vector2(1,0), 12,10, 
		                        2,
		                        partsP2, centrePartsP2, 
		                        P2Left,P2Right,P2Jet, P2Piston,P2HgLeft,P2HgRight,P2Bomb);
		
		vehicleP1.startingPos = startingPosP1;
		vehicleP2.startingPos = startingPosP2;
		
		//_____________________________________________________________________________________________
		
		elementsP1 = new float[vehicleP1.width,vehicleP1.height];
		elementsP2 = new float[vehicleP2.width,vehicleP2.height];

		//_____________________________________________________________________________________________
		// Creation of vehicles
		
		
		stageObjects = GameObject.FindGameObjectsWithTag("Stage");
		// Stage objects stay hidden for the whole build phase; GoGame activates them only after
		// both vehicles are built.
		for(int i = 0;i<stageObjects.Length;i++)
		{
			stageObjects[i].SetActive(false);
		}
		
		// Quick play opens saved vehicle files by name, mirroring player two's on load. Otherwise
		// the two autosaves from the last match are read into the grids and then spawned as
		// previews. Both paths go through LoadVehicle2, which sets hasCentre when a cockpit is
		// found.
		if(quickPlay)
		{
			OpenVehicleP1(quickPlayVehicles[0]);
			OpenVehicleP2(quickPlayVehicles[1]);
		}
		else
		{
			Load();
			LoadVehicle();
		}
		
		// If both loaded vehicles already have cockpits, the selection moves to part 1 so the
		// first preview is not another cockpit.
		if(vehicleP1.hasCentre && vehicleP2.hasCentre)
			active = 1;
	}
	
	// Update is called once per frame
	void Update() 
	{	
		// After a match has started in build mode, space reloads the scene to return to building.
		// A timeScale of 1 means the game is not paused, and the same test gates all building
		// input below.
		if(buildMode && done && Time.timeScale == 1 && Input.GetKeyDown("space"))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// Mouse position things
		mousePos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
		// Building input only runs before GoGame succeeds and while the game is running at normal
		// speed.
		if(!done && Time.timeScale == 1)
		{
			// Vehicle building
			
			// Left mouse for placing objects
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				// Clicks left of x = 0 go to player one and clicks right of it to player two;
				// exactly 0 does nothing. The press frame only turns an existing part (tap).
				// Placing happens on later frames while the button is held, so dragging fills
				// every empty cell the pointer crosses.
				if(mousePos.x<0)
				{
					AddObject(vehicleP1, true);
				}
				else if(mousePos.x>0)
				{
					AddObject(vehicleP2, true);
				}
			}
			else if(Input.GetKey(KeyCode.Mouse0))
			{
				if(mousePos.x<0)
				{
					AddObject(vehicleP1, false);
				}
				else if(mousePos.x>0)
				{
					AddObject(vehicleP2, false);
				}
			}
			// Right mouse for removing objects
			if(Input.GetKey(KeyCode.Mouse1))
			{
				// Anything up to player one's right edge counts as player one. Beyond it, the
				// second test checks that the pointer lies inside player two's grid. Both tests
				// also require y inside the grid before RemoveObject indexes the arrays.
				if(mousePos.x<=vehicleP1.origin.x + vehicleP1.width)
				{
					if((int)(mousePos.x-vehicleP1.origin.x-1) < vehicleP1.width && mousePos.x > vehicleP1.origin.x  && (int)mousePos.y < vehicleP1.height && mousePos.y >= vehicleP1.origin.y && 
			   		  mousePos.x < vehicleP1.origin.x + vehicleP1.width && mousePos.y < vehicleP1.origin.y + vehicleP1.height)
					{
						RemoveObject(vehicleP1);
					}
				}
				else if(mousePos.x >= vehicleP2.origin.x && (int)(mousePos.x+vehicleP2.origin.x-1) < vehicleP2.width && mousePos.x > vehicleP2.origin.x-1  && (int)mousePos.y < vehicleP2.height && mousePos.y >= vehicleP2.origin.y && 
					    mousePos.x < vehicleP2.origin.x + vehicleP2.width && mousePos.y < vehicleP2.origin.y + vehicleP2.height)
				{
					RemoveObject(vehicleP2);
				}
			}
			
			// Go In Game
			if(Input.GetKeyDown(KeyCode.Space) || quickPlay)
			{
				GoGame();
			}
			
			// Keys for switching between parts
			if(Input.GetKey(KeyCode.LeftShift))  // Stage parts
			{
				// With LeftShift held, 1–9 and 0 select ids 11–20. With LeftAlt held, 1–9 select
				// 21–29 and 0 selects nothing. Plain 1–9 select 1–9. Shift is tested first, so
				// Shift+Alt acts as Shift.
				if(Input.GetKeyDown(KeyCode.Alpha1))
				{
					active = 11;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha2))
				{
					active = 12;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha3))
				{
					active = 13;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha4))
				{
					active = 14;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha5))
				{
					active = 15;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha6))
				{
					active = 16;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha7))
				{
					active = 17;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha8))
				{
					active = 18;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha9))
				{
					active = 19;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha0))
				{
					active = 20;
				}
			}
			else if(Input.GetKey(KeyCode.LeftAlt))  // Stage parts phase 2
			{
				if(Input.GetKeyDown(KeyCode.Alpha1))
				{
					active = 21;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha2))
				{
					active = 22;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha3))
				{
					active = 23;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha4))
				{
					active = 24;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha5))
				{
					active = 25;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha6))
				{
					active = 26;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha7))
				{
					active = 27;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha8))
				{
					active = 28;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha9))
				{
					active = 29;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha0))
				{
				}
			}
			else if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				active = 1;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				active = 2;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3))
			{
				active = 3;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha4))
			{
				active = 4;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha5))
			{
				active = 5;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha6))
			{
				active = 6;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha7))
			{
				active = 7;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha8))
			{
				active = 8;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha9))
			{
				active = 9;
			}
			else if(Input.GetKeyDown(KeyCode.Alpha0) && Input.GetKey(KeyCode.Tab))
			{
				// 0 alone does nothing; Tab must be held with it to select id 10.
				active = 10;
			}
			
			
			// Preview
			if(activeChange != active)
			{
				// The preview is rebuilt only when the selection changes. Its collider, body and
				// part behaviours are destroyed so it neither collides nor acts, and its first
				// child, if any, is removed too.
				Destroy (preview);
				preview = Instantiate(prefabs[active], 
							new Vector2(0,0), new Quaternion(0,0,0,0)) as GameObject;

				if(preview.transform.childCount > 0)
					Destroy(preview.transform.GetChild(0).gameObject);
				
				Destroy(preview.GetComponent<Collider2D>());
				Destroy(preview.GetComponent<Rigidbody2D>());
				
				Destroy(preview.GetComponent<Jet>());
				Destroy(preview.GetComponent<Accelerator>());
				Destroy(preview.GetComponent<Shift>());
				Destroy(preview.GetComponent<Grabber>());

				Destroy(preview.GetComponent<PartScript>());
				Destroy(preview.GetComponent<Centre>());
				
			}
			// Sorting order and transparency are reapplied every frame because the dimming below
			// may have lowered alpha on an earlier frame. preview exists here, since the first
			// building frame always creates it.
			SpriteRenderer SR = preview.GetComponent<SpriteRenderer>();
			SR.sortingOrder = 999;
			SR.color = new Color(1,1,1,0.333333f);

			
			if(active == 9) // Centre parts require a different placement
			{
				// The preview is dimmed where a cockpit can't sit: in the centre gap, which
				// extends to -2 on the left because the block reaches one cell right, or outside
				// the building area.
				if((mousePos.x<1 && mousePos.x > -2) || (mousePos.x > 11 || mousePos.x < -12 || mousePos.y>10 || mousePos.y<0))
				{
					SR.color = new Color(1,1,1,0.045f);
				}
				// Truncation picks the cell under the pointer and the extra 0.5 moves to the
				// shared corner of the 2×2 block. Example: pointer (3.7, 4.2) gives (3 + 0.5 +
				// 0.5, 4 + 0.5 + 0.5) = (4, 5), the middle of x 3–5, y 4–6; x -3.7 gives -3 - 0.5
				// + 0.5 = -3.
				preview.transform.position = new Vector2((int)mousePos.x + 0.5f * Mathf.Sign (mousePos.x) + 0.5f, (int)mousePos.y + 0.5f*Mathf.Sign (mousePos.y) + 0.5f);
			}
			else
			{
				if((mousePos.x<1 && mousePos.x > -1) || (mousePos.x > 12 || mousePos.x < -12 || mousePos.y>11 || mousePos.y<0))
				{
					SR.color = new Color(1,1,1,0.045f);
				}
				// Other parts snap to the centre of the cell under the pointer, and Sign keeps
				// this correct on both sides of 0. Example: x = -3.7 truncates to -3, then -0.5
				// gives -3.5, the middle of cell -4..-3; x = 3.7 gives 3.5.
				preview.transform.position = new Vector2((int)mousePos.x + 0.5f * Mathf.Sign (mousePos.x), (int)mousePos.y + 0.5f*Mathf.Sign (mousePos.y));
			}
			
			
			// Changes allowed in build mode
			activeChange = active;
			
			if(!done && Time.timeScale == 1)
			{
				// Quick savepoint for tester
				if(Input.GetKey(KeyCode.Tab) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Return))
				{
					// Tab + LeftShift + Return loads the vehicle file named tester into player
					// one.
					OpenVehicleP1("tester");
				}
			}
		}
		if(done)
		{
			if(stage == 10 || stage == 11)
			{
				// Every tenth frame one crate falls from y = 150 at a random whole x from -90 to
				// 89, because the int overload of Random.Range excludes its upper bound.
				if(Time.frameCount%10 == 0)
				{
					// Ids are drawn from 0 to 19. Ids 0, 9 and 10 all end up as 1 (the int
					// Random.Range(0,1) can only return 0), so neither the cockpit nor id 10 ever
					// falls.
					int randomBlock = Random.Range(0,20);
						if(randomBlock == 0 || randomBlock == 10)
							randomBlock = 1;  
						else if(randomBlock == 9)
						{
							if(Random.Range(0,1) == 0)
								randomBlock = 1;  
						}
					
					GameObject crate = Instantiate(prefabs[randomBlock], new Vector2(Random.Range(-90,90),150),new Quaternion(0,0,0,0)) as GameObject;
					
					// Behaviour components are destroyed so the crate is just a falling body, and
					// FallingScript is added to it.
					Destroy (crate.GetComponent<Jet>());
					Destroy (crate.GetComponent<Accelerator>());
					Destroy (crate.GetComponent<Shift>());
					Destroy (crate.GetComponent<Grabber>());
					Destroy (crate.GetComponent<PartScript>());
					Destroy (crate.GetComponent<Gyro>());
					crate.AddComponent<FallingScript>();
					// Stage 11 doubles the crate's size and quadruples its mass; a 2×2 scale has
					// four times the area, so mass per area stays the same.
					if(stage == 11)
					{
						crate.transform.localScale = new Vector2(2,2);
						Rigidbody2D RB = crate.GetComponent<Rigidbody2D>();
						RB.mass = RB.mass*4;
					}
				}
			}
		}
	}
	
	public void GoGame()
	{
		// Both vehicles need a cockpit unless quick play is on; otherwise the else branch shows a
		// warning instead of starting.
		if((vehicleP1.hasCentre && vehicleP2.hasCentre) || quickPlay)
		{
			camFollowScript.start = true;
			camFollowScript.startstart = true;
	
			// The ghost and every preview clone (tagged cloneP1 or cloneP2) are destroyed before
			// the real parts are built from the element grids.
			Destroy (preview);
	
			if(canvas2 != null)
				canvas2.SetActive(false);
			GameObject[] clones;
			
			clones = GameObject.FindGameObjectsWithTag("cloneP1");
			for (int i = 0; i < clones.Length; i++)
			{
				Destroy(clones[i]);
			}
			
			clones = GameObject.FindGameObjectsWithTag("cloneP2");
			for (int i = 0; i < clones.Length; i++)
			{
				Destroy(clones[i]);
			}
			
			// Each call instantiates one vehicle under its own parent object, joins its parts and
			// moves it to its starting position.
			BuildVehicle(vehicleP1);
			BuildVehicle(vehicleP2);
			
			
			
			// Setting done stops building input in Update from the next frame on.
			done = true;
	
			elementsP1 = vehicleP1.elements;
			elementsP2 = vehicleP2.elements;
			
			if(!quickPlay)
			{
				// The autosave writes both grids unmirrored to the Recent files that Start's Load
				// reads the next time the scene starts without quick play.
				Save(); // Autosave
			}
			
			for (int i = 0; i < stageObjects.Length; i++)
			{
				stageObjects[i].SetActive(true);
			}
			
			// Gravity is zeroed for every Rigidbody2D present now, after the vehicles were built
			// and the stage enabled, so both are included. Bodies created later, such as crates,
			// keep their gravity.
			if(stage == 6 || stage == 7)
			{
				Rigidbody2D[] allObjects = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
				foreach (Rigidbody2D obj in allObjects)
				{
					obj.gravityScale = 0;
				}
			}
		}
		else if(igGUIM.notifier.text == string.Empty)
		{
			// A warning is only written while none is showing, so repeated presses don't start
			// overlapping Notif coroutines. Example: if only player one lacks a cockpit, the text
			// is "PLAYER ONE MUST HAVE A COCKPIT".
			if(!vehicleP1.hasCentre && !vehicleP2.hasCentre)
				igGUIM.notifier.text = ("Player one and player two must have a cockpit").ToUpper();
			else if(!vehicleP1.hasCentre)
				igGUIM.notifier.text = ("Player one must have a cockpit").ToUpper();
			else if(!vehicleP2.hasCentre)
				igGUIM.notifier.text = ("Player two must have a cockpit").ToUpper();
			
			// Notif clears the text again, which lets a later failed start show a new warning.
			StartCoroutine(Notif());
			
		}
	}
	
	IEnumerator Notif()
	{
		// WaitForSeconds uses scaled time, so the warning stays up longer while the game runs
		// slower.
		yield return new WaitForSeconds(5);
		igGUIM.notifier.text = string.Empty;
	}
	
	
	//_____________________________________________________________________________________________
	// Loads dat vehicle
	// No I'm not insane
	void LoadVehicle()
	{
		// Spawns previews for both grids as they are; Start calls it right after Load so autosaved
		// vehicles reappear for editing.
		LoadVehicle2(vehicleP1);
		LoadVehicle2(vehicleP2);
	}
	
	/// <summary>
	/// Spawns static preview clones for every stored cell. The centre is spawned once at its first
	/// cell in scan order, the bottom-left, and CI is set there. Its other three cells then hold the
	/// same clone, as AddObject3 does.
	/// </summary>
	void LoadVehicle2(Vehicle vehicle)
	{
		for(int i = 0;i<vehicle.elements.GetLength(0);i++)
		{
			for(int j = 0; j<vehicle.elements.GetLength(1); j++)
			{
				if(vehicle.elements[i,j] != 0)
				{
					// Loading elements that don't require a double for centre parts
					if(vehicle.elements[i,j] == 9)
					{
						if(!vehicle.centered)
						{
							// The cockpit clone is placed one full cell right and up from the
							// cell's corner. Example: cell (3, 4) with origin (-12, 0) lands at (3
							// - 12 + 1, 4 + 1) = (-8, 5), the middle of its 2×2 block.
							vehicle.clones[i,j] = Instantiate(prefabs[(int)vehicle.elements[i,j]], new Vector2(i + vehicle.origin.x +0.5f + 0.5f, j + vehicle.origin.y +0.5f + 0.5f),new Quaternion(0,0,0,0)) as GameObject;
							vehicle.CI = new Vector2(i,j);
							vehicle.centered = true;
							
							if(vehicle.playerNum == 2)
							{}
						}
					}
					// loading the stuff in general
					else
						vehicle.clones[i,j] = Instantiate(prefabs[(int)vehicle.elements[i,j]], new Vector2(i + vehicle.origin.x + 0.5f, j + vehicle.origin.y + 0.5f), new Quaternion(0,0,0,0)) as GameObject;
					// For cockpit cells after the first, the slot is not assigned in this loop;
					// the block after the loop fills them.
					GameObject O = vehicle.clones[i,j];
					
					// Preview clones keep their sprite and collider but lose their body and
					// behaviours. The tag is what GoGame, ClearVehicle and OpenVehicle use to find
					// and destroy them.
					if(O != null)
					{
						O.transform.eulerAngles = new Vector3(0,0, vehicle.angles[i,j]);
						O.tag = "cloneP" + vehicle.playerNum;
						Destroy(O.GetComponent<Rigidbody2D>());
						Destroy (O.GetComponent<Jet>());
						Destroy (O.GetComponent<Accelerator>());
						Destroy (O.GetComponent<Shift>());
						Destroy (O.GetComponent<Grabber>());
						Destroy (O.GetComponent<PartScript>());
						Destroy (O.GetComponent<SpikeMega>());
						
						if(stage == 7)
						{
							// Stage 7 tints every part dark grey, as AddObject2, AddObject3 and
							// BuildObject also do.
							O.GetComponent<SpriteRenderer>().color = new Color(0.2745098f,0.2745098f,0.2745098f);
						}
						
						// Remove polygon stuff from centre parts
						if(vehicle.elements[i,j] == 9)
						{
							Destroy (O.GetComponent<PolygonCollider2D>());
							Destroy (O.GetComponent<Centre>());
							// Finding a cockpit in the grid is what sets hasCentre, which GoGame
							// needs before it will start.
							vehicle.hasCentre = true;
							
							if(vehicle.clones[i,j].transform.childCount > 0)
								Destroy(vehicle.clones[i,j].transform.GetChild(0).gameObject);
							
							// Player two's cockpit is turned 180° about y so it faces the other
							// way, keeping its z rotation.
							if(vehicle.playerNum == 2)
								vehicle.clones[i,j].transform.eulerAngles = new Vector3(0,180,vehicle.clones[i,j].transform.eulerAngles.z);
						}
						else if(vehicle.elements[i,j] == 16 || vehicle.elements[i,j] == 17 || vehicle.elements[i,j] == 18)
						{
							// Ids 16 to 18 also lose their circle collider in preview form.
							Destroy(O.GetComponent<CircleCollider2D>());
						}
					}
				}
			}
		}
		if(vehicle.centered)
		{
			GameObject C = vehicle.clones[(int)vehicle.CI.x,(int)vehicle.CI.y];
			vehicle.clones[(int)vehicle.CI.x+1,(int)vehicle.CI.y] = C;
			vehicle.clones[(int)vehicle.CI.x+1,(int)vehicle.CI.y+1] = C;
			vehicle.clones[(int)vehicle.CI.x,(int)vehicle.CI.y+1] = C;
		}
		// Reset here because BuildVehicle and the next LoadVehicle2 both rely on centered being
		// false when they begin, to build the cockpit exactly once.
		vehicle.centered = false;
	}
	
	//_____________________________________________________________________________________________
	// In-game building
	
	// Player Preview | Placing Prefabs in the right places
	void AddObject(Vehicle vehicle, bool tap)
	{
		// Truncation toward zero gives the cell index. For player one, x -3.4 becomes -3, and with
		// origin.x -12 and xOffset -1 the column is -3 + 12 - 1 = 8. For player two (origin.x 1,
		// no offset), x 4.6 becomes 4, giving column 3.
		Vector2 position = new Vector2( (int)mousePos.x , (int)mousePos.y);
		
		int index = active;
		int xOffset = 0;
		
		
		if(vehicle.playerNum == 1)
			xOffset = -1;
		
		// Single-cell parts: the pointer must be above y = 0 and inside the grid, and the cell
		// must not belong to a cockpit. A cockpit selection, or any click on a cockpit cell, falls
		// through to the branch below.
		if(mousePos.y>0 && index != 9 && (int)(position.x+vehicle.origin.x-1) < vehicle.width && position.x > vehicle.origin.x - (vehicle.playerNum-1) && (int)position.y < vehicle.height && position.y >= vehicle.origin.y && 
		   position.x < vehicle.origin.x + vehicle.width && position.y < vehicle.origin.y + vehicle.height && vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] != 9)
		{
			if(!tap) // Holding
			{
				// Holding only fills empty cells, so dragging across existing parts leaves them as
				// they are.
				if(vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] == 0)
				{
					if(!(index == 9 && vehicle.hasCentre)) // Can't place a centre if there is a centre
						AddObject2(vehicle, index, position);
				}
			}
			else // Tapping
			{
				// Tapping an occupied cell turns its clone by 90° and stores the resulting z as an
				// int. A z of 89.99 would be stored as 89, which RoundAngle snaps back to 90 when
				// the vehicle is saved.
				if(vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] != 0)
				{
					GameObject part = vehicle.clones[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y];
					part.transform.eulerAngles = new Vector3(0,0,part.transform.eulerAngles.z+90);
					vehicle.angles[(int)(position.x -vehicle.origin.x + xOffset), (int)position.y] = (int)part.transform.eulerAngles.z;
				}
			}
		}
		
		// size 3 centre pieces add
		else if(mousePos.y>0 && (int)(position.x+vehicle.origin.x-1)+1 < vehicle.width && position.x > vehicle.origin.x - (vehicle.playerNum-1) && (int)position.y < vehicle.height && position.y+1 >= vehicle.origin.y && 
		   position.x < vehicle.origin.x + vehicle.width-1 && position.y < vehicle.origin.y + vehicle.height-1)
		{
			// The bounds above stop one short of the right and top edges, so the block's extra
			// column and row stay inside the grid.
			if(!tap) // Holding
			{
				// The cockpit takes this cell and those to its right and above, so all four must be free.
				if(vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] == 0 && vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset)+1, (int)position.y] == 0 &&
				   vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y+1] == 0 && vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset)+1, (int)position.y+1] == 0)
				{
					Debug.Log("azxazxad");
					if(!vehicle.hasCentre) // Can't place a centre if there is a centre
						AddObject3(vehicle, index, position);
				}
			}
			else // Tapping
			{
				if(vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] != 0)
				{
					// Tapping a cockpit does not turn it: the clone keeps its z, and that z is
					// copied to all four cells around CI.
					if(vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] == 9)
					{
						if(vehicle.clones[(int)(position.x - vehicle.origin.x + xOffset),(int)position.y] != null)
					 	{
							GameObject part = vehicle.clones[(int)(position.x - vehicle.origin.x + xOffset),(int)position.y];
							
							part.transform.eulerAngles = new Vector3(0,part.transform.eulerAngles.y,part.transform.eulerAngles.z);
							
							vehicle.angles[(int)vehicle.CI.x,(int)vehicle.CI.y] = (int)part.transform.eulerAngles.z;
							vehicle.angles[(int)vehicle.CI.x+1,(int)vehicle.CI.y] = (int)part.transform.eulerAngles.z;
							vehicle.angles[(int)vehicle.CI.x,(int)vehicle.CI.y+1] = (int)part.transform.eulerAngles.z;
							vehicle.angles[(int)vehicle.CI.x+1,(int)vehicle.CI.y+1] = (int)part.transform.eulerAngles.z;
						}
					}
				}
			}
		}
	}
	// Player Add object 3 | For size 3 centre blocks
	GameObject AddObject3(Vehicle vehicle, int index, Vector2 position)
	{
		// Places a 2×2 cockpit whose bottom-left cell is under the pointer. One clone serves all
		// four cells, positioned at the block's shared corner. Example: pointer cell x -3, y 4
		// gives (-3 - 0.5 + 0.5, 4 + 1) = (-3, 5).
		int xOffset = 0;
	
		if(vehicle.playerNum == 1)
			xOffset = -1;
		
		Vector2 changePos = new Vector2(position.x-vehicle.origin.x + xOffset,position.y);
		
		// Place centre
		vehicle.clones[(int)changePos.x,(int)changePos.y] = Instantiate(prefabs[index], new Vector2((position.x + 0.5f*Mathf.Sign(position.x) + 0.5f), position.y + 0.5f + 0.5f),new Quaternion(0,0,0,0)) as GameObject;
		
		GameObject O = vehicle.clones[(int)changePos.x,(int)changePos.y];
		
		// Replace neighbouring centre pieces
		vehicle.clones[(int)changePos.x + 1, (int)changePos.y] = O;
		vehicle.clones[(int)changePos.x + 1, (int)changePos.y+1] = O;
		vehicle.clones[(int)changePos.x, (int)changePos.y+1] = O;
		
		
		// Player two's cockpit is turned 180° about y, matching LoadVehicle2 and BuildObject2.
		if(vehicle.playerNum == 2)
			O.transform.eulerAngles = new Vector3(0,180,O.transform.eulerAngles.z);
		
		O.tag = "cloneP"+vehicle.playerNum;
		Destroy(O.GetComponent<Rigidbody2D>());
		Destroy (O.GetComponent<Jet>());
		Destroy (O.GetComponent<Accelerator>());
		Destroy (O.GetComponent<Shift>());
		Destroy (O.GetComponent<PartScript>());
		Destroy (O.GetComponent<Grabber>());
		Destroy (O.GetComponent<SpikeMega>());
		if(stage == 7)
		{
			O.GetComponent<SpriteRenderer>().color = new Color(0.2745098f,0.2745098f,0.2745098f);
		}
		
		// CI records the bottom-left cell. RemoveObject, the cockpit tap and LoadVehicle2 all
		// reach the other three cells as CI plus one right and/or one up.
		vehicle.CI = new Vector2((int)(position.x - vehicle.origin.x + xOffset),(int)position.y);
		
		// Setting elements
		// Setting size 3 centre requirements
		vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y] = index;
		vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset)+1, (int)position.y] = index;
		vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset)+1, (int)position.y+1] = index;
		vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset), (int)position.y+1] = index;
		
		Destroy (O.GetComponent<Centre>());
		Destroy (O.GetComponent<CircleCollider2D>());
		
		// hasCentre now stops a second cockpit in AddObject's holding branch and lets GoGame
		// start; isEmpty marks the vehicle as edited.
		vehicle.hasCentre = true;
		vehicle.isEmpty = false;
		
		if(O.transform.childCount > 0)
			Destroy(O.transform.GetChild(0).gameObject);
		
		return O;
	}
	
	// Player Add Object 2 | Here for turning back if placing a centre part
	GameObject AddObject2(Vehicle vehicle, int index, Vector2 position)
	{
		// Places one single-cell part. The clone goes to the cell centre (position.x + 0.5·sign,
		// position.y + 0.5), matching the preview, and the grid stores the part id in the same
		// column that AddObject computed.
		int xOffset = 0;
		if(vehicle.playerNum == 1)
			xOffset = -1;
		
		vehicle.clones[(int)(position.x - vehicle.origin.x + xOffset),(int)position.y] = Instantiate(prefabs[index], new Vector2(position.x + 0.5f*Mathf.Sign(position.x), position.y +0.5f), new Quaternion(0,0,0,0)) as GameObject;
		GameObject O = vehicle.clones[(int)(position.x - vehicle.origin.x + xOffset),(int)position.y];
		
		O.tag = "cloneP"+vehicle.playerNum;
		Destroy(O.GetComponent<Rigidbody2D>());
		Destroy (O.GetComponent<Jet>());
		Destroy (O.GetComponent<Accelerator>());
		Destroy (O.GetComponent<Shift>());
		Destroy (O.GetComponent<PartScript>());
		Destroy (O.GetComponent<Grabber>());
		Destroy (O.GetComponent<SpikeMega>());
		if(stage == 7)
		{
			O.GetComponent<SpriteRenderer>().color = new Color(0.2745098f,0.2745098f,0.2745098f);
		}
		vehicle.elements[(int)(position.x - vehicle.origin.x + xOffset),(int)position.y] = index;

		if(index == 9)
		{
			Destroy (O.GetComponent<Centre>());
			Destroy (O.GetComponent<CircleCollider2D>());
			vehicle.hasCentre = true;
			// After a cockpit is placed, the selection switches to part 1.
			active = 1;
			
		}
		else if(index == 16 || index == 17 || index == 18)
		{
			Destroy(O.GetComponent<CircleCollider2D>());
		}
		vehicle.isEmpty = false;
		
		return O;
	}
	
	
	
	// 'Player' Remove Object
	
	int RemoveObject(Vehicle vehicle)
	{
		// Works on the cell under mousePos with the same column mapping as AddObject; Update
		// checks the bounds before calling. Returns the id that was in the cell.
		Vector2 position = new Vector2( (int)mousePos.x , (int)mousePos.y);
		int removed = 0;
		int offset = 0;
		
		if(vehicle.playerNum == 1)
			offset = -1;
		else if (vehicle.playerNum == 2)
			offset = 0;
		
		// A cockpit cell clears the whole 2×2 block around CI, so clicking any of its four cells
		// removes it. The clicked cell is already 0 afterwards, so the value returned for a
		// cockpit is 0.
		if(vehicle.elements[(int)(position.x-vehicle.origin.x + offset), (int)position.y] == 9)
		{
			vehicle.hasCentre = false;
			vehicle.angles[(int)vehicle.CI.x,(int)vehicle.CI.y] = 0;
			vehicle.angles[(int)vehicle.CI.x+1,(int)vehicle.CI.y] = 0;
			vehicle.angles[(int)vehicle.CI.x+1,(int)vehicle.CI.y+1] = 0;
			vehicle.angles[(int)vehicle.CI.x,(int)vehicle.CI.y+1] = 0;
			
			vehicle.elements[(int)vehicle.CI.x,(int)vehicle.CI.y] = 0;
			vehicle.elements[(int)vehicle.CI.x+1,(int)vehicle.CI.y] = 0;
			vehicle.elements[(int)vehicle.CI.x+1,(int)vehicle.CI.y+1] = 0;
			vehicle.elements[(int)vehicle.CI.x,(int)vehicle.CI.y+1] = 0;
		}
		
		// All four cockpit cells share one clone, so destroying the clicked cell's clone removes
		// the whole cockpit preview.
		Destroy (vehicle.clones[(int)(position.x-vehicle.origin.x+offset), (int)position.y]);
		
		removed = (int)vehicle.elements[(int)(position.x-vehicle.origin.x+offset), (int)position.y];
		
		vehicle.elements[(int)(position.x-vehicle.origin.x+offset), (int)position.y] = 0;
		vehicle.angles[(int)(position.x-vehicle.origin.x+offset), (int)position.y] = 0;
		
		return removed;
	}
	
	
	
	
	//_____________________________________________________________________________________________
	// Building Vehicle
	// No I'm not insane
	
	// Vehicle Build Object | Veeeeery slow
	void BuildObject(Vehicle vehicle, int index, int x, int y)
	{
		// Each part sits at its cell centre relative to origin and keeps the prefab's own z. The
		// vehicle's parent is still at origin here, which the anchor formulas in the joint helpers
		// depend on.
		vehicle.GOs[x,y] = Instantiate(prefabs[index], new Vector3(x + vehicle.origin.x + 0.5f, y + vehicle.origin.y + 0.5f,prefabs[index].transform.position.z), new Quaternion(0,0,0,0)) as GameObject;
		vehicle.GOs[x,y].transform.eulerAngles = new Vector3(0,0, vehicle.angles[x,y]);
		// Drops the last 13 characters of the instantiated name and appends the cell, so the part
		// at cell (3, 4) ends in " 3, 4".
		vehicle.GOs[x,y].name = vehicle.GOs[x,y].name.Substring(0,vehicle.GOs[x,y].name.Length-13) + " " + x + ", " + y;
		vehicle.GOs[x,y].tag = "P" + vehicle.playerNum;
		
		// Every part except the wheel (2) gets its player's layer, 8 or 11. Wheels that get joined
		// receive 9 or 12 in Wheelify, and grabbers are moved on to layer 15 below.
		if(vehicle.elements[x,y] != 2)
		{
			if(vehicle.playerNum == 1)
				vehicle.GOs[x,y].layer = 8;
			else if(vehicle.playerNum == 2)
				vehicle.GOs[x,y].layer = 11;
		}	
		
		if(vehicle.elements[x,y] == 9) 
		{
			Debug.Log ("IMPOSSIBRU!!!!!!!!!!!!!!!!!!!!");
			vehicle.GOs[x,y].tag = "P" + vehicle.playerNum + " Centre";
			vehicle.GOs[x,y].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.tag = "P" + vehicle.playerNum + " Centre";
		}
		else if(vehicle.elements[x,y] == 16 || vehicle.elements[x,y] == 17 || vehicle.elements[x,y] == 18)
		{
			// Bombs (16–18), grabbers (15) and shifts (24 and 10) receive the vehicle reference
			// here; gyros, jets and accelerators get theirs in BuildVehicle's joint pass.
			Bomb bomb = vehicle.GOs[x,y].GetComponent<Bomb>();
			bomb.vehicle = vehicle;
		}
		else if(vehicle.elements[x,y] == 15)
		{
			Grabber grab = vehicle.GOs[x,y].GetComponent<Grabber>();
			grab.vehicle = vehicle;
			vehicle.GOs[x,y].layer = 15;
		}
		else if(vehicle.elements[x,y] == 24 || vehicle.elements[x,y] == 10)
		{
			Shift shift = vehicle.GOs[x,y].GetComponent<Shift>();
			shift.vehicle = vehicle;
		}
		if(stage == 7)
		{
			vehicle.GOs[x,y].GetComponent<SpriteRenderer>().color = new Color(0.2745098f,0.2745098f,0.2745098f);
		}
		// Parenting every part to the vehicle's parent object lets BuildVehicle move the whole
		// vehicle at once at the end.
		vehicle.GOs[x,y].gameObject.transform.SetParent(vehicle.parrot.transform);
		
		// Makes spikes not spawn spikes on blocks adjacent to it
		if(index == 26)
		{
			// SpikeMega is removed if either of the next two cells in the direction the spike
			// points is occupied: angle 0 looks right, 90 up, 180 left and 270 down. && binds
			// tighter than ||, so each bounds test guards its own lookup. Example: a spike at x 5,
			// angle 0, with a part at x 7, loses it.
			if(vehicle.angles[x,y] == 0)
			{
				if(vehicle.elements.GetLength(0) > x+2 && vehicle.elements[x+2,y] != 0 ||
				   vehicle.elements.GetLength(0) > x+1 && vehicle.elements[x+1,y] != 0)
				{
					Destroy(vehicle.GOs[x,y].GetComponent<SpikeMega>());
				}
			}
			else if(vehicle.angles[x,y] == 90)
			{
				if(vehicle.elements.GetLength(1) > y+2 && vehicle.elements[x,y+2] != 0 ||
				   vehicle.elements.GetLength(1) > y+1 && vehicle.elements[x,y+1] != 0)
				{
					Destroy(vehicle.GOs[x,y].GetComponent<SpikeMega>());
				}
			}
			else if(vehicle.angles[x,y] == 180)
			{
				if(x-2 >= 0 && vehicle.elements[x-2,y] != 0 ||
				   x-1 >= 0 && vehicle.elements[x-1,y] != 0)
				{
					Destroy(vehicle.GOs[x,y].GetComponent<SpikeMega>());
				}
			}
			else if(vehicle.angles[x,y] == 270)
			{
				if(y-2 >= 0 && vehicle.elements[x,y-2] != 0 ||
				   y-1 >= 0 && vehicle.elements[x,y-1] != 0)
				{
					Destroy(vehicle.GOs[x,y].GetComponent<SpikeMega>());
				}
			}
		}
	}


	// Build Object 2 | Build centre piece of the vehicle
	void BuildObject2(Vehicle vehicle, int index, int x, int y)
	{
		// Builds the cockpit once, from its bottom-left cell. origin + cell + 1 is the middle of
		// the 2×2 block; e.g. cell (3, 4) with origin (-12, 0) gives (-8, 5). All four GOs cells
		// point to this one object, so a joint made from any cockpit cell attaches to it.
		vehicle.GOs[x,y] = Instantiate(prefabs[index], new Vector2( x + vehicle.origin.x + 1, y + vehicle.origin.y + 1), new Quaternion(0,0,0,0)) as GameObject;
		GameObject O = vehicle.GOs[x,y];
		
				vehicle.GOs[x+1,y] = O;
				vehicle.GOs[x+1,y+1] = O;
				vehicle.GOs[x,y+1] = O;
		
		// The rotation comes from the bottom-left cell's stored angle; player two's cockpit is
		// then also turned 180° about y, keeping that z.
		vehicle.GOs[x,y].transform.eulerAngles = new Vector3(0,0, vehicle.angles[x,y]);
		vehicle.GOs[x,y].name = vehicle.GOs[x,y].name.Substring(0,vehicle.GOs[x,y].name.Length-13) + " " + x + ", " + y;

		if(vehicle.playerNum == 2)
		{
			O.transform.eulerAngles = new Vector3(0,180,O.transform.eulerAngles.z);
		}
		vehicle.GOs[x,y].tag = "P" + vehicle.playerNum + " Centre";
		vehicle.GOs[x,y].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.tag = "P" + vehicle.playerNum + " Centre";
		
		if(stage == 7)
		{
			O.GetComponent<SpriteRenderer>().color = new Color(0.2745098f,0.2745098f,0.2745098f);
		}
		
		// SetChild retags and, for player two, relayers the first child's whole tree; the Body tag
		// is set after it so that tag is the one left on the first child.
		SetChild(vehicle.GOs[x,y].transform.GetChild(0).gameObject, vehicle.playerNum);
		vehicle.GOs[x,y].gameObject.transform.parent = vehicle.parrot.transform;
		
		vehicle.GOs[x,y].transform.GetChild(0).gameObject.tag = "P" + vehicle.playerNum + " Body";
	}
		
	// Sets the child objects of the centres to the between player's collision ignore layers and tags
	void SetChild(GameObject go, int playerNum)
	{
		// Walks the whole hierarchy depth-first. Objects on layer 20 keep their layer and tag, but
		// their children are still visited. For player two, names ending in Front or equal to Body
		// go to layer 18, names ending in Back to 19, Neck to 22 and any other name to 0; player
		// one's layers stay as they are.
		int layer = 0;
		
		if(go.layer != 20) // 20 is the charge layer... gotta wait for that to initialise
		{
			// Set child objects to the respective collision ignore layers
			if(playerNum == 2)
			{
				// The length tests keep Substring in range; a name of exactly "Front" does not
				// match, since more than five characters are required.
				if((go.name.Length > 5 && go.name.Substring(go.name.Length-5,5) == "Front") || go.name == "Body")
					layer = 18;
				else if(go.name.Length > 4 && go.name.Substring(go.name.Length-4,4) == "Back")
					layer = 19;
				else if(go.name == "Neck")
					layer = 22;
				
				go.layer = layer;
			}
			
			// Setting the tags
			go.tag = "P" + playerNum;
		}
		
		for(int i = 0;i<go.transform.childCount;i++)
		{
			SetChild(go.transform.GetChild(i).gameObject,playerNum);
		}
	}
	
    // Makes Joints		  
	void BuildVehicle(Vehicle vehicle)
	{
		// maxBreakForce (2000) is used for joints between two solids; maxSpeed (2500) is passed as
		// the break force where a piston or hinge is joined rigidly.
		float maxSpeed = 2500;
		float maxBreakForce = 2000;
		
		
		// Make parent the parrot
		vehicle.parrot = new GameObject("Vehicle " + vehicle.playerNum);
		// The parent starts at origin, the frame in which part positions and joint anchors are
		// computed; only the last line moves it to startingPos.
		vehicle.parrot.transform.position = vehicle.origin;

		// Goes through the vehicle elements array and inputs all the objects into the array
		// If a block exists where needed and if the block is a blank one it builds it. This is because of the centre block.
		for(int x = 0;x<vehicle.elements.GetLength(0);x++)
		{
			for(int y = 0; y<vehicle.elements.GetLength(1); y++)
			{
				// First pass: every non-empty cell is instantiated. The cockpit is built at its
				// first cell in scan order, the bottom-left, and centered keeps its other three
				// cells from building again, so centered must be false on entry.
				if(vehicle.elements[x,y] != 0 && vehicle.elements[x,y] != 9)
				{
					BuildObject (vehicle, (int)vehicle.elements[x,y],x,y);
				}
				else if(vehicle.elements[x,y] != 0 && vehicle.elements[x,y] == 9)
				{
					if(!vehicle.centered)
					{
						BuildObject2(vehicle, (int)vehicle.elements[x,y],x,y);
						vehicle.centered = true;
					}
				}
			}
		}
		
		// Sets joints between pieces
		for(int i = 0;i<vehicle.elements.GetLength(0);i++)
		{
			
			// Second pass: each occupied cell is joined to its right neighbour, then to the one
			// above, so every adjacent pair is visited once. CanAttach's dir is 0 up, 1 right, 2
			// down, 3 left: the left cell must offer 1 and the right cell 3, the lower cell 0 and
			// the upper cell 2.
			for(int j = 0; j<vehicle.elements.GetLength(1); j++)
			{
				// Horizontal
				if(vehicle.elements[i,j] != 0)
				{
					if(i < vehicle.elements.GetLength(0))
					{
						// Gyros, jets and accelerators get the vehicle reference here (and again
						// in the vertical part); otherObject is then reused for the neighbour's
						// id.
						float otherObject = vehicle.elements[i,j];
						
						if(IsSolid(otherObject)) // Is a connectable piece
						{
							if(otherObject == 3) // If is a gyro
								vehicle.GOs[i,j].GetComponent<Gyro>().vehicle = vehicle;
							else if(otherObject == 5) // If is a jet
								vehicle.GOs[i,j].GetComponent<Jet>().vehicle = vehicle;
							else if(otherObject == 27 || otherObject == 28) // If is an accelerator
								vehicle.GOs[i,j].GetComponent<Accelerator>().vehicle = vehicle; 
							
							otherObject = vehicle.elements[i+1,j];
						
							// Other part is connectable
							if(IsSolid(otherObject))
							{
								// Solid to solid: Hingify adds a fixed joint, or a hinge when flex
								// applies, anchored half a cell toward the neighbour. SolveAnchor
								// turns that offset into the part's own frame, e.g. (0.5, 0)
								// becomes (0, -0.5) for a part at 90°.
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j)) && CanAttach (vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)))
								{
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i+1,j], SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]),
								        maxBreakForce , otherObject, new Vector2(i,j));
								}
							}
							else if(otherObject == 2) // Wheel
							{
								// Wheel on the right: the solid owns the joint and the wheel is
								// the connected body; the anchor is one full cell right, on the
								// wheel's centre.
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j)) && CanAttach (vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)))
								{
									Wheelify(vehicle.GOs[i,j],vehicle.GOs[i+1,j],
							        	    vehicle, SolveAnchor(new Vector2(1,0),vehicle.angles[i,j]), new Vector2(i,j));
								}
							}
							else if(otherObject == 11) // Piston
							{
								// Only the solid's right side is tested. A piston at angle 0 gets
								// a SliderJoint2D through Pistonify; at 180 it is joined rigidly
								// instead, with break force 2500; any other angle gets no joint.
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j)))
								{
									if(vehicle.angles[i+1,j] == 0)
										Pistonify(vehicle.GOs[i,j],vehicle.GOs[i+1,j],
								          	  vehicle, SolveAnchor(new Vector2(1,0),vehicle.angles[i,j]), 0, new Vector2(i,j));
									else if(vehicle.angles[i+1,j] == 180)
										Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i+1,j], SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]),
								        maxSpeed , otherObject, new Vector2(i,j));
								}
							}
							else if(otherObject == 12) // hinge
							{
							  	// Same rule for hinges: angle 0 gives a HingeJoint2D through
							  	// Rothingify, 180 a rigid join, any other angle no joint.
							  	if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j)))
								{
									if(vehicle.angles[i+1,j] == 0)
										Rothingify(vehicle.GOs[i,j],vehicle.GOs[i+1,j],
								          	  vehicle, SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]), 0, new Vector2(i,j));
									else if(vehicle.angles[i+1,j] == 180)
										Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i+1,j], SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]),
								        maxSpeed , otherObject, new Vector2(i,j));
								}
							}
							else if(otherObject == 13 &&
								CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j))) // Spring
							{
								// A spring at 0 or 180 gets a SpringJoint2D owned by the solid;
								// only the solid's right side is tested.
								if(vehicle.angles[i+1,j] == 0)
										Springify(vehicle.GOs[i,j],vehicle.GOs[i+1,j],
								          	  vehicle, SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]), 0, new Vector2(i,j));
								else if(vehicle.angles[i+1,j] == 180)
									Springify(vehicle.GOs[i,j],vehicle.GOs[i+1,j],
								          	  vehicle, SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]), 0, new Vector2(i,j));
							}
						}
						else if(otherObject == 2) // Wheel
						{
							// When the left cell is a wheel the roles swap: the part on its right
							// owns the WheelJoint2D, anchored one cell to its own left. A piston
							// (11) on the right passes this test as well as solids.
							otherObject = vehicle.elements[i+1,j];
						
							if(IsSolid(otherObject) || otherObject == 11)
							{	
								if(CanAttach(vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)) && CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 1, new Vector2(i,j)))
								{
									Wheelify(vehicle.GOs[i+1,j],vehicle.GOs[i,j], vehicle,
									SolveAnchor(new Vector2(-1,0),vehicle.angles[i+1,j]), new Vector2(i+1,j));

								}
							}
						}
						else if(otherObject == 11) // Piston
						{
							otherObject = vehicle.elements[i+1,j];
						
							// Piston on the left: angle 180 gives a slider owned by the solid on
							// its right, angle 0 a rigid join owned by the piston.
							if(IsSolid(otherObject) && CanAttach(vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)))
							{	
								if(vehicle.angles[i,j] == 180)
									Pistonify(vehicle.GOs[i+1,j],vehicle.GOs[i,j], vehicle, SolveAnchor(new Vector2(-1,0),vehicle.angles[i+1,j]),180, new Vector2(i+1,j));
								else if(vehicle.angles[i,j] == 0)
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i+1,j], SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]),
						        		maxSpeed , otherObject, new Vector2(i,j));
							}
						}
						else if(otherObject == 12) // Hinges
						{
							otherObject = vehicle.elements[i+1,j];
						
							// Hinge on the left: angle 180 gives a Rothingify hinge owned by the
							// solid on its right, anchored half a cell left; angle 0 gives a rigid
							// join owned by the hinge.
							if(IsSolid(otherObject) && CanAttach(vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)))
							{	
								if(vehicle.angles[i,j] == 180)
									Rothingify(vehicle.GOs[i+1,j],vehicle.GOs[i,j],
										   vehicle, SolveAnchor(new Vector2(-0.5f,0),vehicle.angles[i+1,j]), 180, new Vector2(i+1,j));
								else if(vehicle.angles[i,j] == 0)
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i+1,j], SolveAnchor(new Vector2(0.5f,0),vehicle.angles[i,j]),
						        		maxSpeed , otherObject, new Vector2(i,j));
							}
						}
						else if(otherObject == 13) // Springs
						{
							otherObject = vehicle.elements[i+1,j];
						
							// A spring on the left may also link to another spring, and for both
							// angles the right-hand part owns the SpringJoint2D.
							if((IsSolid(otherObject) || otherObject == 13)  && CanAttach(vehicle, vehicle.elements[i+1,j],vehicle.angles[i+1,j], 3, new Vector2(i+1,j)))
							{	
								if(vehicle.angles[i,j] == 180)
									Springify(vehicle.GOs[i+1,j],vehicle.GOs[i,j],
									      vehicle, SolveAnchor(new Vector2(-0.5f,0),vehicle.angles[i+1,j]), 180, new Vector2(i+1,j));
								else if(vehicle.angles[i,j] == 0)
									Springify(vehicle.GOs[i+1,j],vehicle.GOs[i,j],
									      vehicle, SolveAnchor(new Vector2(-0.5f,0),vehicle.angles[i+1,j]), 180, new Vector2(i+1,j));
							}
						}
					}
						
					// Vertical
					// Same as the horizontal structure down to the differing parameter stuff
					
					if(j < vehicle.elements.GetLength(1)-1)
					{
						// The top row is skipped because it has no cell above. From here the rules
						// match the horizontal ones with right replaced by up: dir 0 for the lower
						// cell and 2 for the upper, piston and hinge angles 90/270 instead of
						// 0/180, and anchors along y.
						float otherObject = vehicle.elements[i,j];
						
						if(IsSolid(otherObject)) // Solid blocks
						{
							if(otherObject == 3) // If is a gyro
								vehicle.GOs[i,j].GetComponent<Gyro>().vehicle = vehicle;
							else if(otherObject == 5) // If is a jet
								vehicle.GOs[i,j].GetComponent<Jet>().vehicle = vehicle;
							else if(otherObject == 27 || otherObject == 28) // If is an accelerator
								vehicle.GOs[i,j].GetComponent<Accelerator>().vehicle = vehicle;
							
							otherObject = vehicle.elements[i,j+1];
							
							// Other part is connectable
							if(IsSolid(otherObject) )
							{
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j)) && CanAttach(vehicle,vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)))
								{
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i,j+1], SolveAnchor(new Vector2(0,0.5f),vehicle.angles[i,j]),
								        maxBreakForce , otherObject, new Vector2(i,j));
								}
							}
							else if(otherObject == 2) // Wheel
							{
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j)) && CanAttach(vehicle, vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)))
								{
									Wheelify(vehicle.GOs[i,j], vehicle.GOs[i,j+1],
							        	vehicle, SolveAnchor(new Vector2(0,1),vehicle.angles[i,j]), new Vector2(i,j));
								}
							}
							else if(otherObject == 11) // Piston
							{
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j)))
								{
									if(vehicle.angles[i,j+1] == 90)
										Pistonify(vehicle.GOs[i,j],vehicle.GOs[i,j+1],
								          	vehicle, SolveAnchor(new Vector2(0,1),vehicle.angles[i,j]), 90, new Vector2(i,j));
									else if(vehicle.angles[i,j+1] == 270)
										Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i,j+1], SolveAnchor(new Vector2(0f,0.5f),vehicle.angles[i,j]),
								        maxSpeed , otherObject, new Vector2(i,j));
								}
							}
							
							else if(otherObject == 12) // Hinge
							{
								if(CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j)))
								{
									if(vehicle.angles[i,j+1] == 90)
										Rothingify(vehicle.GOs[i,j],vehicle.GOs[i,j+1],
								          	vehicle, SolveAnchor(new Vector2(0,0.5f),vehicle.angles[i,j]), 90, new Vector2(i,j));
									else if(vehicle.angles[i,j+1] == 270)
										Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i,j+1], SolveAnchor(new Vector2(0f,0.5f),vehicle.angles[i,j]),
								        maxSpeed , otherObject, new Vector2(i,j));
								}
							}
							else if(otherObject == 13 &&
								CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j))) // Spring
							{
								if(vehicle.angles[i,j+1] == 90)
										Springify(vehicle.GOs[i,j],vehicle.GOs[i,j+1],
								          	vehicle, SolveAnchor(new Vector2(0,0.5f),vehicle.angles[i,j]), 90, new Vector2(i,j));
								else if(vehicle.angles[i,j+1] == 270)
									Springify(vehicle.GOs[i,j],vehicle.GOs[i,j+1],
								          	vehicle, SolveAnchor(new Vector2(0,0.5f),vehicle.angles[i,j]), 90, new Vector2(i,j));
							}
						}
						else if(otherObject == 2)
						{
							otherObject = vehicle.elements[i,j+1];
							
							// A wheel below is joined to a solid above, or to id 7, where the
							// horizontal case accepted a piston.
							if(IsSolid(otherObject) || otherObject == 7)
							{	
								if(CanAttach(vehicle, vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)) && CanAttach(vehicle, vehicle.elements[i,j],vehicle.angles[i,j], 0, new Vector2(i,j)))
								{
							        Wheelify(vehicle.GOs[i,j+1], vehicle.GOs[i,j],
							        	    vehicle, SolveAnchor(new Vector2(0,-1),vehicle.angles[i,j+1]), new Vector2(i,j+1));
								}
							}
						}
						else if(otherObject == 11) // Piston
						{
							otherObject = vehicle.elements[i,j+1];
							
							if(IsSolid(otherObject) && CanAttach(vehicle, vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)))
							{	
								if(vehicle.angles[i,j] == 270)
									Pistonify(vehicle.GOs[i,j+1],vehicle.GOs[i,j],
								          	vehicle, SolveAnchor(new Vector2(0,-1),vehicle.angles[i,j+1]), 270, new Vector2(i,j+1));
								else if(vehicle.angles[i,j] == 90)
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i,j+1], SolveAnchor(new Vector2(0f,0.5f),vehicle.angles[i,j]),
						        		maxSpeed , otherObject, new Vector2(i,j));
							}
						}
						else if(otherObject == 12) // Hinge
						{
							otherObject = vehicle.elements[i,j+1];
							
							if(IsSolid(otherObject) && CanAttach(vehicle, vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)))
							{	
								if(vehicle.angles[i,j] == 270)
									Rothingify(vehicle.GOs[i,j+1],vehicle.GOs[i,j],
								          	vehicle, SolveAnchor(new Vector2(0,-0.5f),vehicle.angles[i,j+1]), 270, new Vector2(i,j+1));
								else if(vehicle.angles[i,j] == 90)
									Hingify(vehicle, vehicle.GOs[i,j],vehicle.GOs[i,j+1], SolveAnchor(new Vector2(0f,0.5f),vehicle.angles[i,j]),
						        		maxSpeed , otherObject, new Vector2(i,j));
							}
						}
						else if(otherObject == 13) // Springs
						{
							otherObject = vehicle.elements[i,j+1];
							
							if((IsSolid(otherObject) || otherObject == 13) && CanAttach(vehicle, vehicle.elements[i,j+1],vehicle.angles[i,j+1], 2, new Vector2(i,j+1)))
							{	
								if(vehicle.angles[i,j] == 270)
									Springify(vehicle.GOs[i,j+1],vehicle.GOs[i,j],
								          vehicle, SolveAnchor(new Vector2(0f,-0.5f),vehicle.angles[i,j+1]), 270, new Vector2(i,j+1));
								else if(vehicle.angles[i,j] == 90)
									Springify(vehicle.GOs[i,j+1],vehicle.GOs[i,j],
								          vehicle, SolveAnchor(new Vector2(0f,-0.5f),vehicle.angles[i,j+1]), 270, new Vector2(i,j+1));
							}
						}
					}
				}
				// End vertical
			}
		}
		
		// Moves the finished vehicle, with every joint already in place, to its starting position.
		vehicle.parrot.transform.position = vehicle.startingPos;
	}
	
	
	
	//_____________________________________________________________________________________________
	// For specific parts
	
	// Springs
	void Springify(GameObject main, GameObject conn, Vehicle vehicle, Vector2 anchor, float angle, Vector2 pos)
	{
		// The spring's anchor is the centre of cell pos measured from main's position: zero for an
		// ordinary part, and the cell's offset from the block centre for a cockpit. Rest distance
		// 1, frequency 10 and damping 0.2; force or torque above 1000 breaks it. Spring receives
		// the vehicle and the joint.
		SpringJoint2D spring = main.AddComponent<SpringJoint2D>();
		spring.connectedBody = conn.GetComponent<Rigidbody2D>();
		spring.enableCollision	= false;
		spring.anchor = vehicle.origin + pos + new Vector2(0.5f,0.5f) - (Vector2)main.transform.position;
		spring.autoConfigureConnectedAnchor = false;
		spring.autoConfigureDistance = false;
		spring.distance = 1;
		spring.frequency = 10;
		spring.dampingRatio = 0.2f;
		
		spring.breakForce = 1000;
		spring.breakTorque = 1000;
		
		Spring spr = main.AddComponent<Spring>();
		spr.vehicle = vehicle;
		spr.spring = spring;
	}
	
	// Hinge 2
	void Rothingify (GameObject main, GameObject conn, Vehicle vehicle, Vector2 anchor, float angle, Vector2 pos)
	{
				// Only a cockpit owner needs the cell offset added, because its transform sits at
				// the block centre. Example: cockpit cell (4, 4) of a block at CI (3, 4) adds
				// (4.5, 4.5) - (4, 5) = (0.5, -0.5); the origins cancel.
				HingeJoint2D hinge = main.AddComponent<HingeJoint2D>();
				hinge.connectedBody = conn.GetComponent<Rigidbody2D>();
				hinge.enableCollision	= false;
				
				if(main.tag == "P1 Centre" || main.tag == "P2 Centre")
				{
					hinge.anchor = anchor + (vehicle.origin + pos + new Vector2(0.5f,0.5f)) - (Vector2)main.transform.position;
				}
				else
				{
					hinge.anchor = anchor;
				}
				
				hinge.breakForce = 2000;
				hinge.breakTorque = 2000;
				hinge.autoConfigureConnectedAnchor = false;
				
				Rothinge rot = main.AddComponent<Rothinge>();
				rot.vehicle = vehicle;
				rot.hinge = hinge;
	}
	// Piston
	void Pistonify(GameObject main, GameObject conn, Vehicle vehicle, Vector2 anchor, float angle, Vector2 pos)
	{
				// Unlike Rothingify, the cell offset is added for every owner; for an ordinary
				// part it is zero. Limits let the slider travel from 0 to 1 unit.
				SliderJoint2D piston = main.AddComponent<SliderJoint2D>();
				piston.connectedBody = conn.GetComponent<Rigidbody2D>();
				piston.anchor = anchor + (vehicle.origin + pos + new Vector2(0.5f,0.5f)) - (Vector2)main.transform.position;

				piston.useLimits = true;
				JointTranslationLimits2D limits = piston.limits;
			
				limits.max = 1;
				limits.min = 0;
				piston.limits = limits;
				piston.autoConfigureAngle = false;
				// Example: a horizontal piston passed angle 0 on a part at z 0 slides along -180°;
				// a vertical one passed 90 slides along -90°.
				piston.angle = angle - main.transform.eulerAngles.z - 180;
				
				if(vehicle.playerNum == 1)
					conn.layer = 9;
				else if(vehicle.playerNum == 2)
					conn.layer = 12;
				
				Piston pis = main.AddComponent<Piston>();
				pis.vehicle = vehicle;
				pis.slider = piston;
	}
	
	//_____________________________________________________________________________________________
	// Other stuff
	
	// Checks if attachable
	bool CanAttach(Vehicle vehicle, float idx, float angle, int dir, Vector2 pos)
	{		
		// Copies the side table so the rotation below doesn't change the shared Part data. For a
		// cockpit cell, the corner is found from which diagonal neighbour is also 9: up-right
		// means bottom-left (0), up-left bottom-right (1), down-left top-right (2), down-right
		// top-left (3); if none is, all sides stay false.
		int index = (int)idx;
		bool[] returnArray = new bool[4];
		
		
		// If applying to a centre piece
		if(index == 9)
		{
			// Could use a for loop here but i decided against
			
			// Finds out which corner specific centre you want
			if(pos.x+1 < vehicle.width && pos.y+1 < vehicle.height && vehicle.elements[(int)pos.x+1,(int)pos.y+1] == 9)
			{
				System.Array.Copy(vehicle.centreParts[0].attSides, returnArray, 4);
			}
			else if(pos.x-1 >= 0 && pos.y+1 < vehicle.height && vehicle.elements[(int)pos.x-1,(int)pos.y+1] == 9)
			{
				System.Array.Copy(vehicle.centreParts[1].attSides, returnArray, 4);
			}
			else if(pos.x-1 >= 0 && pos.y-1 >= 0 && vehicle.elements[(int)pos.x-1,(int)pos.y-1] == 9)
			{
				System.Array.Copy(vehicle.centreParts[2].attSides, returnArray, 4);
			}
			else if(pos.x+1 < vehicle.width && pos.y-1 >= 0 && vehicle.elements[(int)pos.x+1,(int)pos.y-1] == 9)
			{
				System.Array.Copy(vehicle.centreParts[3].attSides, returnArray, 4);
			}
		}
		else
		{
			System.Array.Copy(vehicle.parts[index].attSides, returnArray, 4);
		}
		
		// Changes the attachable sides to whatever their current rotation is
		for(int i = 0;i<((int)(angle/90));i++)
		{
			// Each 90° step moves every side down one slot, and slot 3 takes the old slot 0.
			// Example: part 2's up-only {true, false, false, false} at angle 90 becomes {false,
			// false, false, true}, so it attaches only on the left. The step count is truncated,
			// so 270 gives three steps and 89 gives none.
			bool[] temp = new bool[4];
			System.Array.Copy(returnArray, temp, 4);

			returnArray[0] = returnArray[1];
			returnArray[1] = returnArray[2];
			returnArray[2] = returnArray[3];
			returnArray[3] = temp[0];
		}
		return returnArray[dir];
	}
	
	// Changes the anchor position to match the rotation
	// Example - if rotation is 90 (rot), then the anchor on the right (1,0)  becomes (0,-1)
	Vector2 SolveAnchor(Vector2 anchor, float angle)
	{
		// Turns a world-axis offset into the rotated part's local frame. Only one axis is kept (y
		// is dropped whenever x is nonzero), and the length is restored at the end. Angles other
		// than 90, 180 and 270 leave it unchanged. Example: (0, 0.5) at 180 becomes (0, 1), then
		// (0, -1), then (0, -0.5).
		float magnitude = 0;
		if(anchor.x != 0)
		{
			magnitude = Mathf.Abs (anchor.x);
			
			anchor = new Vector2(1*Mathf.Sign (anchor.x), 0);
		}
		else
		{
			magnitude = Mathf.Abs (anchor.y); 
			anchor = new Vector2(0, 1*Mathf.Sign (anchor.y));
		}
		
		if(anchor.x == 1 && anchor.y == 0)
		{
			if(angle == 90)
			{
				anchor = new Vector2(0,-1);
			}
			else if(angle == 180)
			{
				anchor = new Vector2(-1,0);
			}
			else if(angle == 270)
			{
				anchor = new Vector2(0,1);
			}
		}
		else if(anchor.x == -1 && anchor.y == 0)
		{
			if(angle == 90)
			{
				anchor = new Vector2(0,1);
			}
			else if(angle == 180)
			{
				anchor = new Vector2(1,0);
			}
			else if(angle == 270)
			{
				anchor =  new Vector2(0,-1);
			}
		}
		else if(anchor.x == 0 && anchor.y == 1)
		{
			if(angle == 90)
			{
				anchor = new Vector2(1,0);
			}
			else if(angle == 180)
			{
				anchor = new Vector2(0,-1);
			}
			else if(angle == 270)
			{
				anchor = new Vector2(-1,0);
			}
		}
		else if(anchor.x == 0 && anchor.y == -1)
		{
			if(angle == 90)
			{
				anchor = new Vector2(-1,0);
			}
			else if(angle == 180)
			{
				anchor = new Vector2(0,1);
			}
			else if(angle == 270)
			{
				anchor = new Vector2(1,0);
			}
		}
		
		if(anchor.x != 0)
		{
			anchor = new Vector2(anchor.x*magnitude,0);
		}
		else
		{
			anchor = new Vector2(0, anchor.y*magnitude);
		}
		
		return anchor;
	}
	
	bool IsSolid (float index)
	{
		// Every id from 1 to 29 counts as solid except the wheel (2), piston (11), hinge (12) and
		// spring (13), which BuildVehicle joins separately; 0 and anything above 29 are not solid.
		if(index == 1 || index == 3 || index == 4 ||
		   index == 5 || index == 6 || index == 7 || 
		   index == 8 || index == 9 || index == 14 ||
		   index == 15 || index == 16 || index == 17 ||
		   index == 18 || index == 19 || index == 20 || index == 21 || index == 22 || index == 23 ||
		   index == 24 || index == 10 || index == 25 || index == 26 || index == 27  || 
		   index == 28 || index == 29)
		{
			return true;
		}
		return false;
	}

	// Uses a hinge joint for flexible parts and a fixed joint otherwise
	void Hingify(Vehicle vehicle, GameObject main, GameObject conn, Vector2 anchor, float breakForce, float index, Vector2 pos)
	{
		int offset = 0;
		
	// Flex applies when doFlex is set, the neighbour's id is 14, or either part's cell holds 14.
	// The cell is found from world position, which only matches the grid while the parent is at
	// origin. Example: main at (-3.5, 4.5) with origin.x -12 reads elements[8, 4].
	if(doFlex || index == 14 || 
	 ((vehicle.elements[(int)(main.transform.position.x-vehicle.origin.x+ offset), (int)main.transform.position.y] == 14 ||
	   vehicle.elements[(int)(conn.transform.position.x-vehicle.origin.x+ offset), (int)conn.transform.position.y] == 14)))
	{
		

		
		// Both branches set the same fields. The anchor is the rotated half-cell offset plus the
		// cell's offset from main's position. Collisions between the two bodies stay on unless the
		// neighbour's id is 14, and ids 19 and 29 raise the break force (not the torque) to 4000.
		HingeJoint2D hinge = main.AddComponent<HingeJoint2D>();
		hinge.connectedBody = conn.GetComponent<Rigidbody2D>();
		hinge.enableCollision	= true;
		hinge.anchor = anchor + (vehicle.origin + pos + new Vector2(0.5f,0.5f)) - (Vector2)main.transform.position;
		
		hinge.breakForce = breakForce;
		hinge.breakTorque = breakForce;
		hinge.autoConfigureConnectedAnchor = false;
		
		if(index == 14)
		{
			hinge.enableCollision = false;
		}
		else if(index == 19 || index == 29)
		{
			hinge.breakForce = 4000;
		}
	} 
	else
	{
		
		FixedJoint2D hinge = main.AddComponent<FixedJoint2D>();
		hinge.connectedBody = conn.GetComponent<Rigidbody2D>();
		hinge.enableCollision	= true;
		hinge.anchor = anchor + (vehicle.origin + pos + new Vector2(0.5f,0.5f)) - (Vector2)main.transform.position;
		
		hinge.breakForce = breakForce;
		hinge.breakTorque = breakForce;
		hinge.autoConfigureConnectedAnchor = false;
		
		if(index == 14)
		{
			hinge.enableCollision = false;
		}
		else if(index == 19 || index == 29)
		{
			hinge.breakForce = 4000;
		}
		
	}
	}
					
	void Wheelify(GameObject main, GameObject conn, Vehicle vehicle, Vector2 anchor, Vector2 pos )
	{
		// The part that owns the joint also gets the Wheel behaviour. The wheel body is moved to
		// layer 9 or 12 and becomes a child of the owner in the hierarchy.
		WheelJoint2D wheel = main.AddComponent<WheelJoint2D>();
		Wheel wheelWheel = main.AddComponent<Wheel>();
		
		wheelWheel.wheel = wheel;
		wheelWheel.vehicle = vehicle;
		
		if(vehicle.playerNum == 1)
			conn.layer = 9;
		else if(vehicle.playerNum == 2)
			conn.layer = 12;
		
		wheel.connectedBody = conn.GetComponent<Rigidbody2D>() ;
		wheel.connectedBody.transform.parent = wheel.transform;
		
		// Only horizontal anchors (x nonzero) set the suspension angle to 0; vertical wheels keep
		// the joint's default suspension.
		if(anchor.x != 0)
		{
			JointSuspension2D suspension = wheel.suspension;
			suspension.angle = 0;
			wheel.suspension = suspension;
		}
		wheel.anchor = anchor + (vehicle.origin + pos + new Vector2(0.5f,0.5f)) - (Vector2)main.transform.position;
	}
	
	//_____________________________________________________________________________________________
	// Save and load
	
	// Clear current vehicle
	public void ClearVehicleP1()
	{
		// Destroys every preview tagged cloneP1 and replaces both grids with zero-filled arrays of
		// the same size; afterwards GoGame needs a new cockpit before it will start.
		GameObject[] views = GameObject.FindGameObjectsWithTag("cloneP1");
	
		for (int i = 0;i<views.Length; i++)
		{
			Destroy (views[i]);
		}
		vehicleP1.elements = new float[vehicleP1.elements.GetLength(0), vehicleP1.elements.GetLength(1)];
		vehicleP1.angles = new float[vehicleP1.angles.GetLength(0), vehicleP1.angles.GetLength(1)];
		vehicleP1.centered = false;
		vehicleP1.hasCentre = false;
		vehicleP1.isEmpty = true;
	}
	public void ClearVehicleP2()
	{
		GameObject[] views = GameObject.FindGameObjectsWithTag("cloneP2");
	
		for (int i = 0;i<views.Length; i++)
		{
			Destroy (views[i]);
		}
		vehicleP2.elements = new float[vehicleP2.elements.GetLength(0), vehicleP2.elements.GetLength(1)];
		vehicleP2.angles = new float[vehicleP2.angles.GetLength(0), vehicleP2.angles.GetLength(1)];
		vehicleP2.centered = false;
		vehicleP2.hasCentre = false;
		vehicleP2.isEmpty = true;
	}

	public void DoSaveVehicleP1(string name)
	{
		// Empties the file, then writes player one's grid as it is; the thumbnail camera is
		// centred on player one's side at (-6.5, 5). File.WriteAllText needs the Saves/Vehicles
		// folder to exist.
		string path = (Application.persistentDataPath + "/Saves/Vehicles/"+name+".txt");
		File.WriteAllText(path, string.Empty);
		SaveVehicle(vehicleP1, path);
		ScreenshotTN(name, new Vector2(-6.5f,5));
	}
	public void DoSaveVehicleP2(string name)
	{
		// Player two is written mirrored, so every file in Saves/Vehicles has player one's
		// orientation and either player can open it; its thumbnail is taken at (6.5, 5).
		string path = (Application.persistentDataPath + "/Saves/Vehicles/"+name+".txt");
		File.WriteAllText(path, string.Empty);
		SaveVehicleReversed(vehicleP2, path);
		ScreenshotTN(name, new Vector2(6.5f,5));
	}
	

	public void ScreenshotTN(string name, Vector2 camPos)
	{
		StartCoroutine(RenderScreen(name, camPos));
	}
	
	IEnumerator RenderScreen(string name, Vector2 camPos)
	{
		// Deletes any old image first, because completion is detected only by the file appearing.
		// The UI and main camera are then hidden, and TNCamera is shown at aspect 1.1 with
		// PostRend given the path. The loop yields one frame at a time until the image exists,
		// then cameras and canvases are restored and the thumbnail list is reloaded.
		string path = (Application.persistentDataPath + "/Saves/VehicleTNs/"+name+".png");
		File.Delete(path);
		
		GameObject mainCam = Camera.main.gameObject;
		
		// Only the first canvas returns to its earlier state. canvas2 comes back only while
		// building; canvas3 is always re-enabled.
		bool previousCanvasState = canvas.activeSelf;
		
		canvas.SetActive(false);
		canvas2.SetActive(false);
		canvas3.SetActive(false);
		
		mainCam.SetActive(false);
		TNCamera.gameObject.SetActive(true);
		TNCamera.aspect = 1.1f;
		TNCamera.transform.position = new Vector3(camPos.x, camPos.y, TNCamera.transform.position.z);
		TNCamera.GetComponent<PostRend>().path = path;
		
		while(!File.Exists(path))
		{
			yield return null;
		}
		
		TNCamera.ResetAspect();
		mainCam.SetActive(true);
		TNCamera.gameObject.SetActive(false);
		canvas.SetActive(previousCanvasState);
		canvas2.SetActive(!done);
		canvas3.SetActive(true);
		igGUIM.LoadVehicleTNs();
	}

	//_____________________________________________________________________________________________
	// Vehicle saving
	
	public void SaveVehicleReversed(Vehicle vehicle, string path)
	{
		// Produces the same layout as SaveVehicle from a mirrored view of the grids: elements, a
		// line break, then angles. The last character is trimmed before WriteLine adds the closing
		// newline.
		string body = string.Empty;
		body = SaveElementsReversed(body, vehicle.elements);
		body += "\n";
		body = SaveAnglesReversed(body, vehicle.angles, vehicle.elements);
		
		body = body.Substring(0,body.Length-1);
		
		StreamWriter writer = new StreamWriter(path);
		writer.WriteLine(body);
		writer.Close();
	}

	public string SaveElementsReversed(string body, float[,] elems)
	{
		body += ":";
		// Rows run from y = 0 upward; each row writes columns from the second-to-last down to 0,
		// then a 0. With 12 columns, file column k holds grid column 10 - k, and file column 11 is
		// always 0. Ids 27 and 28 swap, as they do in ReverseVehicle.
		for(int i = 0; i < elems.GetLength(1); i++)
		{
			for(int j = elems.GetLength(0) - 2; j >= 0; j--)
				{
					if(elems[j,i] == 27)
					{
						body += 28 + ":";
					}
					else if(elems[j,i] == 28)
					{
						body += 27 + ":";
					}
					else
					{
						body += elems[j,i] + ":";
					}
				}
				body += 0 + ":";
				body += "\n:";
		}
		return body.Substring(0,body.Length - 1);
	}

	public string SaveAnglesReversed(string body, float[,] angles, float[,] elems)
	{
		body += ":";
		for(int i = 0; i < angles.GetLength(1); i++)
		{
			for(int j = angles.GetLength(0)- 2 ; j >= 0; j--)
			{
				// Angles are rounded in place in the vehicle's own array, so saving also snaps the
				// live grid.
				angles[j,i] = RoundAngle(angles[j,i]);
				
				// Mirroring rules shared with ReverseVehicle: most parts swap 0 and 180 and keep
				// 90 and 270; jets (4) map 0→90, 90→0, 180→270 and 270→180; wheels and ids 27 and
				// 28 swap 90 and 270 and keep 0 and 180; cockpit and empty cells write 0.
				if(elems[j,i] != 0 && elems[j,i] != 9 && elems[j,i] != 4 && elems[j,i] != 2 && elems[j,i] != 27 && elems[j,i] != 28) // Ignore blank ones, Centre and jets, the wheel
				{
					
					if(angles[j,i] == 0)
						body+= 180 +":";
					else if(angles[j,i] == 90)
						body+= 90 +":";
					else if(angles[j,i] == 180)
						body+= 0 +":";
					else if(angles[j,i] == 270)
						body+= 270 +":";
					
				}
				else if(elems[j,i] == 4) // Jets are reversed...
				{					
					if(angles[j,i] == 0)
						body+= 90 +":";
					else if(angles[j,i] == 90)
						body+= 0 +":";
					else if(angles[j,i] == 180)
						body+= 270 +":";
					else if(angles[j,i] == 270)
						body+= 180 +":";
				}
				else if(elems[j,i] == 2) // So is the wheel
				{
					if(angles[j,i] == 0)
						body+= 0 +":";
					else if(angles[j,i] == 90)
						body+= 270 +":";
					else if(angles[j,i] == 180)
						body+= 180 +":";
					else if(angles[j,i] == 270)
						body+= 90 +":";
				}
				else if(elems[j,i] == 27 || elems[j,i] == 28)
				{
					int mirroredAngle = 0;
					if(angles[j,i] == 0)
						mirroredAngle = 0;
					else if(angles[j,i] == 90)
						mirroredAngle = 270;
					else if(angles[j,i] == 180)
						mirroredAngle = 180;
					else if(angles[j,i] == 270)
						mirroredAngle = 90;
					
					if(mirroredAngle >= 360)
						mirroredAngle-=360;
					
					body+= mirroredAngle +":";
				}
				else
				{
					body+= 0 +":";
				}
				
			}
			body+= 0 +":";
			body+= "\n:";
		}
		return body.Substring(0,body.Length - 1);
	}
	
	float RoundAngle(float oldAngle)
	{	
		float returnAngle;
		// Snaps angles within 5° of 0, 90, 180 or 270, with 355–365 also counting as 0. Example:
		// 89 gives 90 and 359.7 gives 0, while 45 is returned unchanged and logs an error.
		if((oldAngle > 355 && oldAngle < 365) || (oldAngle > -5 && oldAngle < 5))
		{
			returnAngle = 0;
		}
		else if(oldAngle > 85 && oldAngle < 95)
		{
			returnAngle = 90;
		}
		else if(oldAngle > 175 && oldAngle < 185)
		{
			returnAngle = 180;
		}
		else if(oldAngle > 265 && oldAngle < 275)
		{
			returnAngle = 270;
		}
		else
		{
			returnAngle = oldAngle;
			Debug.LogError("Dubious Angles in play");
		} 
		
		return returnAngle;
	}

	public void SaveVehicle(Vehicle vehicle, string path)
	{
		// File layout: element rows, a blank line, then angle rows, each row written as
		// ":v:v:...:" from x = 0. Example for a 3×1 grid holding 1, 0, 2 with no rotation:
		// ":1:0:2:", an empty line, then ":0:0:0:".
		string body = string.Empty;
		body = SaveElements(body, vehicle.elements);
		body += "\n";
		body = SaveAngles(body, vehicle.angles);
		
		body = body.Substring(0,body.Length-1);
		
		StreamWriter writer = new StreamWriter(path);
		writer.WriteLine(body);
		writer.Close();
	}

	// Saves current vehicle to recent
	public void Save()
	{
		// Autosaves both players unmirrored; only Load reads these files, back into the same
		// players, so no reversal is needed.
		SaveVehicle(vehicleP1, Application.persistentDataPath +"/Saves/RecentP1.txt");
		SaveVehicle(vehicleP2, Application.persistentDataPath +"/Saves/RecentP2.txt");
	}

	public string SaveElements(string body, float[,] elems)
	{
		body += ":";
		for(int i = 0; i < elems.GetLength(1); i++)
		{
				for(int j = 0; j < elems.GetLength(0); j++)
				{
					body += elems[j,i] + ":";
				}
				body += "\n:";
		}
		return body.Substring(0,body.Length-1);
	}

	public string SaveAngles(string body, float[,] elems)
	{

		body += ":";
		for(int i = 0; i < elems.GetLength(1); i++)
		{
				for(int j = 0; j < elems.GetLength(0); j++)
				{
					// Rounds each angle in place before writing, so the live grid is snapped as
					// well.
					elems[j,i] = RoundAngle(elems[j,i]);
					
					body += elems[j,i] + ":";
				}
				body += "\n:";
		}
		return body.Substring(0,body.Length-1);
	}

	//_____________________________________________________________________________________________
	// Vehicle loading
	
	// Opens vehicle
	public void OpenVehicleP1(string name)
	{
		// Clears player one's previews, reads the named file into the existing grids and respawns
		// previews; LoadVehicle2 sets hasCentre again if the file contains a cockpit.
		GameObject[] views = GameObject.FindGameObjectsWithTag("cloneP1");
	
		for (int i = 0;i<views.Length; i++)
		{
			Destroy (views[i]);
		}
	
		string path = (Application.persistentDataPath +"/Saves/Vehicles/"+name+".txt");
		
		LoadVehicleFromFile(vehicleP1, path);
		
		vehicleP1.centered = false;
		vehicleP1.hasCentre = false;
		vehicleP1.isEmpty = true;
		
		LoadVehicle2(vehicleP1);
	}
	public void OpenVehicleP2(string name)
	{
		GameObject[] views = GameObject.FindGameObjectsWithTag("cloneP2");
	
		for (int i = 0;i<views.Length; i++)
		{
			Destroy (views[i]);
		}
	
		string path = (Application.persistentDataPath +"/Saves/Vehicles/"+name+".txt");
		
		LoadVehicleFromFile(vehicleP2, path);
		
		// Files are stored in player one's orientation, so player two's copy is mirrored before
		// its previews are spawned.
		vehicleP2 = ReverseVehicle(vehicleP2);
		
		vehicleP2.centered = false;
		vehicleP2.hasCentre = false;
		vehicleP2.isEmpty = true;
		
		LoadVehicle2(vehicleP2);
	}
	
	
	// Reverses the vehicle
	public Vehicle ReverseVehicle(Vehicle vehicle)
	{
		// Reverses the angles
		int l = vehicle.elements.GetLength(0);
		// Works on the given Vehicle in place and returns it. Cell i first takes column l-1-i,
		// with angles mapped as in SaveAnglesReversed and ids 27 and 28 swapped.
		int l2 = vehicle.elements.GetLength(1);
		float[,] a = new float[l,l2];
		for(int i = 0; i < l; i++)
		{
			for(int j = 0; j < l2; j++)
			{
				float angle = vehicle.angles[l-1-i,j];
				float elem = vehicle.elements[l-1-i,j];
				
				if(elem != 0 && elem != 9 && elem != 4 && elem != 2 && elem != 27 && elem != 28)
				{
					if(angle == 0)
						a[i,j] = 180;
					else if(angle == 90)
						a[i,j] = 90;
					else if(angle == 180)
						a[i,j] = 0;
					else if(angle == 270)
						a[i,j] = 270;
				}
				else if(elem == 4)
				{
					if(angle == 0)
						a[i,j] = 90;
					else if(angle == 90)
						a[i,j] = 0;
					else if(angle == 180)
						a[i,j] = 270;
					else if(angle == 270)
						a[i,j] = 180;
				}
				else if(elem == 2)
				{
					if(angle == 0)
						a[i,j] = 0;
					else if(angle == 90)
						a[i,j] = 270;
					else if(angle == 180)
						a[i,j] = 180;
					else if(angle == 270)
						a[i,j] = 90;
				}
				else if(elem == 27 || elem == 28)
				{
					int mirroredAngle = 0;
					if(angle == 0)
						mirroredAngle = 0;
					else if(angle == 90)
						mirroredAngle = 270;
					else if(angle == 180)
						mirroredAngle = 180;
					else if(angle == 270)
						mirroredAngle = 90;
					
					if(mirroredAngle >= 360)
						mirroredAngle-=360;
					
					a[i,j] = mirroredAngle;
				}
				else
				{
					a[i,j] = 0;
				}
			}
		}
		// Everything then shifts one column left and the last column stays 0. With 12 columns,
		// grid column c takes file column 10 - c, so a save by SaveElementsReversed followed by
		// this load puts columns 0–10 back where they were.
		float[,] t1 = new float[l,l2];
		for(int i = 0; i < l-1; i++)
		{
			for(int j = 0; j < l2; j++)
			{
				t1[i,j] = a[i+1,j];
			}
		}
		vehicle.angles = t1;
		
		// Reverses the elements
		float[,] b = new float[l,l2];
		for(int i = 0; i < l; i++)
		{
			for(int j = 0; j < l2; j++)
			{
				b[i,j] = vehicle.elements[l-1-i,j];
				
				if(b[i,j] == 27)
				{
					b[i,j] = 28;
				}
				else if(b[i,j] == 28)
				{
					b[i,j] = 27;
				}
			}
		}
		float[,] t2 = new float[l,l2];
		for(int i = 0; i < l-1; i++)
		{
			for(int j = 0; j < l2; j++)
			{
				t2[i,j] = b[i+1,j];
			}
		}
		vehicle.elements = t2;
		
		return vehicle;
	}
	
	// Generates correct format for vehicle
	public void LoadVehicleFromFile(Vehicle vehicle, string path)
	{
		StreamReader reader = new StreamReader(path);
		string body = reader.ReadToEnd();
		
		int index = 0;
		int start = -1;
		int end = -1;
		int offset = 1;
		
		
		for(int i = 0;i<body.Length; i++)
		{
			// Each value lies between two colons. The first colon on a line sets start and the
			// next sets end; after parsing, start moves past end, so that colon also opens the
			// next value. A newline resets both.
			if(body.Substring(i,1) == ":" && start == -1)	
			{
				start = i+1;
			}
			else if(body.Substring(i,1) == ":"  && end == -1)
			{
				end = i;
			}
			else if(body.Substring(i,1) == "\n")
			{
				offset+=1;
				start = -1;
				end = -1;
			}
			
			if(start != -1 && end != -1)
			{
				if(offset >= 1 && offset <= vehicle.height)
				{
					// Values overwrite the grids in place; cells that a short file doesn't reach
					// keep their previous values.
					vehicle.elements[index, offset-1] = float.Parse(body.Substring(start, end-start));
					index++;
					
					// index walks across a row and wraps at width but is not reset at newlines, so
					// each row must hold exactly width values for the columns to line up.
					if(index>=vehicle.width)
						index = 0;
				}
				if(offset>=vehicle.height+2 && offset <= vehicle.height+vehicle.height + 1)
				{
					vehicle.angles[index, offset-(vehicle.height+2)] = float.Parse(body.Substring(start, end-start));
					index++;
					
					if(index>=vehicle.width)
						index = 0;
				}
				
				start = end+1;
				end = -1;
			}
			
			
		}
		
		// The StreamReader constructor throws if the file doesn't exist, so a missing save stops
		// before this point.
		reader.Close();
	}

	public void Load()
	{	
		// Reads both autosaves written by Save, with no mirroring because they were saved
		// unmirrored; Start follows this with LoadVehicle to spawn the previews.
		LoadVehicleFromFile(vehicleP1, Application.persistentDataPath + "/Saves/RecentP1.txt");
		LoadVehicleFromFile(vehicleP2, Application.persistentDataPath + "/Saves/RecentP2.txt");
	}
	
	//_____________________________________________________________________________________________
	// Buttons
	public void ClickPart(int index)
	{
		// Selects a part id from the UI; Update rebuilds the preview on its next building frame
		// because activeChange no longer matches.
		active = index;
	}
	
}
