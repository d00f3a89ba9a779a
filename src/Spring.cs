/*
 * Shortens or lengthens a spring joint while the vehicle's left or right button is held, keeping
 * it within 0 to 1.5.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
	public Vehicle vehicle;
	
	public SpringJoint2D spring;

	public bool dead;
	
	void Start()
	{
	}
	
	void Update()
	{
		if (spring != null && !dead && Time.timeScale != 0)
		{
			if (Input.GetButton(vehicle.hgLeft))
			{
				// The distance moves 0.05 per frame and is snapped onto a bound once it passes it;
				// for example, 0.03 becomes -0.02, then 0 on the next frame.
				if (spring.distance > 0)
				{
					spring.distance -= 0.05f;
				}
				else
				{
					spring.distance = 0;
				}
			}
			else if (Input.GetButton(vehicle.hgRight))
			{
				if (spring.distance < 1.5f)
				{
					spring.distance += 0.05f;
				}
				else
				{
					spring.distance = 1.5f;
				}
			}
		}
	}
}
