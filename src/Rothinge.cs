/*
 * Turns a motorised hinge with torque 300 while the game is unpaused and the part is alive: hgLeft
 * spins it at -300, hgRight at +300, and neither button stops it at 0.
 */
using UnityEngine;

public class Rothinge : MonoBehaviour {
	public Vehicle vehicle;
	public HingeJoint2D hinge;
	private JointMotor2D motor;

	public bool dead;
	
	private void Start () {
		motor.maxMotorTorque = 300f;
		hinge.useMotor = true;
	}
	
	// Update is called once per frame
	private void Update () {
		if (hinge != null && !dead && Time.timeScale != 0) {
			if (Input.GetButton (vehicle.hgLeft)) {
				motor.motorSpeed = -300f;
				// JointMotor2D is a struct, so each change to the copy is assigned back to the
				// hinge.
				hinge.motor = motor;
			} else if (Input.GetButton (vehicle.hgRight)) {
				motor.motorSpeed = 300f;
				hinge.motor = motor;
			} else {
				motor.motorSpeed = 0;
				hinge.motor = motor;
			}
		}
	}
}
