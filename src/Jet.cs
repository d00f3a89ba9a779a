/*
 * While the vehicle's jet button is held, the part is alive and the game isn't paused, Update
 * pushes the body along its own x axis with thrust force and emits exhaust particles at 10;
 * otherwise emission drops to 0.
 */
using UnityEngine;

public class Jet : MonoBehaviour
{
	public Vehicle vehicle;
	private Rigidbody2D body;

	public int thrust = 50;

	int dir = 1;

	private ParticleSystem particles;

	private bool jetInput;
	public bool dead;

	// Use this for initialization
	void Start()
	{
		body = gameObject.GetComponent<Rigidbody2D> ();
		particles = gameObject.transform.GetChild (0).gameObject.GetComponent<ParticleSystem> ();
		particles.GetComponent<Renderer> ().sortingLayerName = "Foreground";
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetButton (vehicle.jet) && !dead && Time.timeScale != 0) {
			body.AddRelativeForce (new Vector2 (thrust * dir, 0));
			var em = particles.emission;
			em.rate = 10f;
		} else {
			var em = particles.emission;
			em.rate = 0f;
		}
	}
}
