/*
 * Drives a slider joint as a piston. Start enables the motor and sets break limits. Each unpaused
 * frame, holding the piston button pulls at speed -10 with torque 300, and releasing it pushes
 * back at +10 with torque 150.
 */
using UnityEngine;

public class Piston : MonoBehaviour {
	public Vehicle vehicle;
	public SliderJoint2D slider;
	private JointMotor2D motor;

	public bool dead;
	
	private void Start () {
		motor = slider.motor;
		slider.useMotor = true;
		slider.breakForce = 2500f;
		slider.breakTorque = 2500f;
		slider.enableCollision = false;
		motor.maxMotorTorque = 100f;
		gameObject.layer = 0;
	}
	
	// Update is called once per frame
	private void Update () {
		if (slider != null && !dead && Time.timeScale != 0) {
			if (Input.GetButton (vehicle.piston)) {
				motor.motorSpeed = -10f;
				motor.maxMotorTorque = 300f;
				slider.motor = motor;
			} else {
				motor.motorSpeed = 10f;
				motor.maxMotorTorque = 150f;
				slider.motor = motor;
			}
		}
	}
}
