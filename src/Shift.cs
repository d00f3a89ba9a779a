/*
 * Switches the object between a solid and a phase state while the vehicle's piston button is held.
 * Start records the original sprite and layer, and Update re-applies one state or the other every
 * frame.
 */
using UnityEngine;

public class Shift : MonoBehaviour {
	
	public Vehicle vehicle;

	public Sprite phaseSprite;
	private Sprite solidSprite;
	private SpriteRenderer sprite;

	private int phaseLayer;
	private int solidLayer;

	public bool dead;

	public bool snokMode;

	void Start()
	{
		sprite = gameObject.GetComponent<SpriteRenderer>();
		solidSprite = sprite.sprite;
		solidLayer = gameObject.layer;

		// snokMode swaps which player gets layer 9 and which gets layer 12; a playerNum other than
		// 1 or 2 leaves phaseLayer at 0.
		if (!snokMode)
		{
			if (vehicle.playerNum == 1)
			{
				phaseLayer = 9;
			}
			else if (vehicle.playerNum == 2)
			{
				phaseLayer = 12;
			}
		}
		else if (snokMode)
		{
			if (vehicle.playerNum == 2)
			{
				phaseLayer = 9;
			}
			else if (vehicle.playerNum == 1)
			{
				phaseLayer = 12;
			}
		}
	}
	
	void Update()
	{
		// Phase
		if (Input.GetButton(vehicle.piston) && !dead && Time.timeScale != 0)
		{
			gameObject.layer = phaseLayer;
			sprite.sprite = phaseSprite;
		}
		else
		{
			gameObject.layer = solidLayer;
			sprite.sprite = solidSprite;
		}
	}
}
