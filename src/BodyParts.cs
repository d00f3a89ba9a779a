/*
 * Unparents this object when one of its 2D joints breaks, so it stops following its parent's
 * transform.
 */
using UnityEngine;

public class BodyParts : MonoBehaviour
{
    void OnJointBreak2D(Joint2D brokenJoint)
    {
        transform.parent = null;
    }
}
