/*
 * Drives a wheel through its WheelJoint2D motor from left and right input, and tears the wheel
 * down once it is dead or its joint is gone. FixedUpdate ramps motorSpeed by the input direction
 * plus a gravity term from the wheel's tilt since Start, and eases the speed back toward zero when
 * no key is held. Update does the teardown and then removes this component.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public WheelJoint2D wheel;
	private JointMotor2D motor;

	public Vehicle vehicle;

	private Rigidbody2D connBody;

	private float speed;

	private bool input;

	private float frequency = 8;
	private float damping = 3;

	public bool dead;

	private Rigidbody2D body;

	private Rigidbody2D blocky;
	
	private int power = 50;

	private float maxFwdSpeed = -5000;
	private float maxBwdSpeed = 5000;

	private float accelerationRate = 1000;
	private float decelerationRate = -1000;
	private float brakeSpeed = 2500;

	private float preDir;
	private float dir;
	private float torqueDir;

	private float gravity = 9.81f;
	
	private float slope;
	private float initialAngle;

	void Start()
	{
		motor = wheel.motor;
		wheel.useMotor = false;
		wheel.autoConfigureConnectedAnchor = false;
		wheel.breakForce = 1350;
		
		// Wheel suspension
		JointSuspension2D suspension = wheel.suspension;
		suspension.frequency = frequency;
		suspension.dampingRatio = damping;
		// JointSuspension2D is a struct, so the copy is edited and then assigned back.
		wheel.suspension = suspension;


		connBody = wheel.connectedBody;

		body = connBody;

		blocky = gameObject.GetComponent<Rigidbody2D>();

		initialAngle = transform.localEulerAngles.z;
	}

	void Update()
	{
		if (wheel != null && !dead)
		{
		}
		else
		{
			// In teardown the connected body moves to layer 10, each child's first grandchild is
			// unparented, the motor is switched off and the circle collider's material is cleared,
			// before this component destroys itself.
			connBody.gameObject.layer = 10;

			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).childCount > 0)
				{
					transform.GetChild(i).GetChild(0).parent = null;
				}
			}

			if (wheel != null)
			{
				wheel.useMotor = false;
			}

			connBody.GetComponent<CircleCollider2D>().sharedMaterial = null;

			Destroy(gameObject.GetComponent<Wheel>());
		}
	}

	void FixedUpdate()
	{
		if (wheel != null && !dead && Time.timeScale != 0)
		{
			if (Input.GetButton(vehicle.left) && Input.GetButton(vehicle.right))
			{
				torqueDir = 0;
			}
			else if (Input.GetButton(vehicle.left))
			{
					torqueDir = -1;
			}
			else if (Input.GetButton(vehicle.right))
			{
					torqueDir = 1;
			}
			else 
			{
					torqueDir = 0;
			}


					
			// When input starts from rest, the motor is seeded with the body's current angular
			// velocity instead of the speed left over from earlier.
			if (preDir != torqueDir && preDir == 0)
			{
				motor.motorSpeed = body.angularVelocity;
			}

			// Tilt is measured relative to the start angle; values of 180 or more are shifted down
			// by 360, so 350 becomes -10.
			slope = transform.localEulerAngles.z - initialAngle;
			
			if (slope >= 180)
			{
				slope = slope - 360;
			}
					
			dir = torqueDir;
				
			if (dir != 0)
			{
				// Negative speeds count as forward, since maxFwdSpeed is -5000, so dir 1 lowers
				// the speed by 1000 per second. On a 30-degree slope the change is -(1000 - 9.81 *
				// 0.5 * 80) ≈ -608 per second.
				motor.motorSpeed = Mathf.Clamp(motor.motorSpeed - (dir * accelerationRate - gravity * Mathf.Sin(slope * Mathf.PI/180) * 80) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);
			}
					
			// Because && binds tighter than ||, this reads as (dir 0 and speed below 0) or (dir 0,
			// speed 0 and slope below 0). The speed is pushed toward 0 and clamped so it cannot
			// cross it; the branch below mirrors this for positive speeds.
			if (dir == 0 && motor.motorSpeed < 0 || (dir == 0 && motor.motorSpeed == 0) && slope < 0)
			{
				motor.motorSpeed = Mathf.Clamp(motor.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI/180) * 80) * Time.deltaTime, maxFwdSpeed, 0);
			}
			else if (dir == 0 && motor.motorSpeed > 0 || (dir == 0 && motor.motorSpeed == 0) && slope > 0)
			{
				motor.motorSpeed = Mathf.Clamp(motor.motorSpeed - (-decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI/180) * 80) * Time.deltaTime, 0, maxBwdSpeed);
			}
			
			// JointMotor2D is a struct, so changes to motor reach the joint only through this
			// assignment.
			wheel.motor = motor;
					
			if (dir == 0)
			{
				wheel.useMotor = false;
			}
			
			// preDir is remembered so the next step can detect input starting from rest.
			preDir = dir;
		}
	}
}
