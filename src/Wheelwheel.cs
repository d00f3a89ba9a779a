/*
 * At Start, swaps this object with its first child in the hierarchy: the child takes the old
 * parent, and this object becomes the child's child.
 */
using UnityEngine;

public class Wheelwheel : MonoBehaviour
{
	private Transform oParent;
	private Transform oChild;

	void Start()
	{
		oParent = transform.parent;
		// At least one child is required here, since GetChild(0) throws otherwise.
		oChild = transform.GetChild(0);

		if (oParent != null)
		{
			transform.parent = null;
			oChild.parent = oParent;
			transform.parent = oChild;
		}
	}

	void Update()
	{}

	void OnJointBreak(float breakForce)
	{}
}
