using UnityEngine;

public class PhaseII : MonoBehaviour {
	private HingeJoint2D[] hinges;
	private JointMotor2D motor;
	// Use this for initialization
	private void Start () {
		// Parts joined by these hinges no longer collide with each other.
		if (gameObject.GetComponent<HingeJoint2D> () != null) {
			hinges = gameObject.GetComponents<HingeJoint2D> ();
			for (int i = 0; i < hinges.Length; i++) {
				hinges[i].enableCollision = false;
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
