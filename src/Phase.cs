using UnityEngine;

public class Phase : MonoBehaviour {
	private HingeJoint2D hinge;
	private JointMotor2D motor;
	// Use this for initialization
	private void Start () {
		// Each player's parts go on their own physics layer, 9 for P1 and 12 for P2.
		if (gameObject.tag == "P1") {
			gameObject.layer = 9;
		} else if (gameObject.tag == "P2") {
			gameObject.layer = 12;
		}
		if (gameObject.GetComponent<HingeJoint2D> () != null) {
			hinge = gameObject.GetComponent<HingeJoint2D> ();
		}
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
