using UnityEngine;

/// <summary>
/// One player's build grid and the vehicle built from it. elements holds part ids and angles their
/// rotation, both indexed [x, y] from the grid's origin.
/// </summary>
public class Vehicle
{
	public Vector2 origin;
	public int width;
	public int height;
	public int playerNum;

	public Part[] parts;
	public Part[] centreParts;

	// Input button names
	public string left, right, jet, piston, hgLeft, hgRight, bomb;

	public Vector2 startingPos;

	public float[,] elements;
	public float[,] angles;

	// Build previews and, once the fight starts, the built parts
	public GameObject[,] clones;
	public GameObject[,] GOs;

	// Parent of the built parts
	public GameObject parrot;

	// Grid cell of the cockpit's bottom-left corner
	public Vector2 CI;

	public bool hasCentre;
	public bool centered;
	public bool isEmpty = true;

	public Vehicle(Vector2 origin, int width, int height, int playerNum, Part[] parts, Part[] centreParts,
	               string left, string right, string jet, string piston, string hgLeft, string hgRight, string bomb)
	{
		this.origin = origin;
		this.width = width;
		this.height = height;
		this.playerNum = playerNum;
		this.parts = parts;
		this.centreParts = centreParts;
		this.left = left;
		this.right = right;
		this.jet = jet;
		this.piston = piston;
		this.hgLeft = hgLeft;
		this.hgRight = hgRight;
		this.bomb = bomb;

		elements = new float[width, height];
		angles = new float[width, height];
		clones = new GameObject[width, height];
		GOs = new GameObject[width, height];
	}
}
