using UnityEngine;

public class Gyro : MonoBehaviour
{
	public Vehicle vehicle;
	private Rigidbody2D body;

	public int torque = 50;

	public bool dead;

	void Start()
	{
		body = gameObject.GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		// Previews and build-time copies have no vehicle, and do nothing.
		if (vehicle != null && !dead && Time.timeScale != 0)
		{
			// Up-special turns anticlockwise, Down-special clockwise.
			if (Input.GetButton(vehicle.hgLeft))
			{
				body.AddTorque(torque);
			}
			else if (Input.GetButton(vehicle.hgRight))
			{
				body.AddTorque(-torque);
			}
		}
	}
}
