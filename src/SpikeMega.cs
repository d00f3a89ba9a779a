/*
 * Triples the part's width and the break force of its fixed or hinge joint at Start.
 */
using UnityEngine;

public class SpikeMega : MonoBehaviour
{
	void Start()
	{
		transform.localScale = new Vector2(3f, 1f);

		// A fixed joint is checked first; with neither joint present, only the scale changes.
		if (gameObject.GetComponent<FixedJoint2D>() != null)
		{
			FixedJoint2D joint = gameObject.GetComponent<FixedJoint2D>();
			joint.breakForce *= 3f;
		}
		else if (gameObject.GetComponent<HingeJoint2D>() != null)
		{
			HingeJoint2D joint = gameObject.GetComponent<HingeJoint2D>();
			joint.breakForce *= 3f;
		}
	}

	void Update()
	{
	}
}
