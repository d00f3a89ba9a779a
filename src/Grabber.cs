using UnityEngine;

public class Grabber : MonoBehaviour
{
	public Vehicle vehicle;

	private FixedJoint2D grip;

	void Update()
	{
		// Letting go of the button drops whatever is held.
		if (grip != null && !Input.GetButton(vehicle.piston))
		{
			Destroy(grip);
			grip = null;
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// While the button is held, the first body touched is held by a joint on the grabber.
		if (vehicle != null && grip == null && coll.rigidbody != null && Input.GetButton(vehicle.piston))
		{
			grip = gameObject.AddComponent<FixedJoint2D>();
			grip.connectedBody = coll.rigidbody;
		}
	}
}
