/*
 * Handles a vehicle part's joints. Start triples the break force of fixed and hinge joints
 * attached to a body carrying SpikeMega. Disconnect moves a part and its joint neighbours to layer
 * 13 and marks their motion components dead. CalculateConnected searches the joint graph for a
 * body on layer 20.
 */
using UnityEngine;

public class PartScript : MonoBehaviour {
	private SpriteRenderer sprite;

	// Use this for initialization
	private void Start () {
		sprite = gameObject.GetComponent<SpriteRenderer> ();
		FixedJoint2D[] fJoints = gameObject.GetComponents<FixedJoint2D> ();
		HingeJoint2D[] hJoints = gameObject.GetComponents<HingeJoint2D> ();
		for (int i = 0; i < fJoints.Length; i++) {
			if (fJoints [i].connectedBody.GetComponent<SpikeMega>() != null) {
				// For example a break force of 1000 becomes 3000.
				fJoints [i].breakForce = fJoints [i].breakForce * 3f;
			}
		}
		for (int i = 0; i < hJoints.Length; i++) {
			if (hJoints [i].connectedBody.GetComponent<SpikeMega>() != null) {
				hJoints [i].breakForce = hJoints [i].breakForce * 3f;
			}
		}
	}

	// Update is called once per frame
	private void Update () {

	}

	/// <summary>
	/// Walks outward along each joint's connected body; called with depth 0 it reaches parts up to
	/// three joints away and stops, so loops in the joint graph also end there.
	/// </summary>
	private void Disconnect(GameObject part, int depth) {
		part.layer = 13;
		Wheel[] wheels = part.GetComponents<Wheel> ();
		Gyro[] gyroscopes = part.GetComponents<Gyro> ();
		Jet[] jets = part.GetComponents<Jet> ();

		Spring[] springs = part.GetComponents<Spring> ();
		Piston[] pistons = part.GetComponents<Piston> ();
		Rothinge[] hinges = part.GetComponents<Rothinge> ();

		if (wheels != null) {
			Deadify (wheels);
		}
		if (gyroscopes != null) {
			Deadify (gyroscopes);
		}
		if (jets != null) {
			Deadify (jets);
		}
		if (springs != null) {
			Deadify (springs);
		}
		if (pistons != null) {
			Deadify (pistons);
		}
		if (hinges != null) {
			Deadify (hinges);
		}

		Joint2D[] joints = part.GetComponents<Joint2D> ();
		depth++;
		if (depth <= 3) {
			for (int i = 0; i < joints.Length; i++) {
				Disconnect (joints [i].connectedBody.gameObject, depth);
			}
		}
	}

	/// <summary>
	/// When called with depth 0, returns true if a body on layer 20 lies within three joint hops;
	/// at depth 4 the search gives up and returns false.
	/// </summary>
	private bool CalculateConnected(GameObject part, int depth) {
		Joint2D[] joints = part.GetComponents<Joint2D> ();
		bool isConnected = false;
		depth++;
		if (depth > 3) {
			isConnected = false;
		} else {
			for (int i = 0; i < joints.Length; i++) {
				if (joints [i].connectedBody.gameObject.layer == 20) {
					isConnected = true;
				} else {
					isConnected = CalculateConnected (joints [i].connectedBody.gameObject, depth);
				}
				if (isConnected) {
					// Moving i to 69 ends the scan at the first connection when there are at most
					// 70 joints, so a later failing joint can't overwrite true.
					i = 69;
				}
			}
		}
		return isConnected;
	}

	private void Deadify(Wheel[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}
	
	private void Deadify(Gyro[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}

	private void Deadify(Jet[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}

	private void Deadify(Spring[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}

	private void Deadify(Piston[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}

	private void Deadify(Rothinge[] comp) {
		for (int i = 0; i < comp.Length; i++) {
			comp [i].dead = true;
		}
	}
}
