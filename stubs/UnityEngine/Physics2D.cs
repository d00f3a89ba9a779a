// Stand-in for Unity's 2D physics components: they hold their values and nothing is simulated.
// Collisions and joint breaks come from the host.

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public float gravityScale = 1;
		public bool isKinematic;
		public float angularVelocity;
		// The forces and torques added so far, for the host to show.
		public Vector2 totalForce;
		public float totalTorque;

		/// <summary>
		/// The force is given in the body's own axes.
		/// </summary>
		public void AddRelativeForce(Vector2 force)
		{
			totalForce += Transform.Rotate(force, transform.eulerAngles.z);
		}

		public void AddTorque(float torque)
		{
			totalTorque += torque;
		}
	}

	public class PhysicsMaterial2D : Object
	{
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class PolygonCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
		// The other object of the collision, its body and the speed at which the two met.
		public GameObject gameObject;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
		public float maxMotorTorque;
	}

	public struct JointSuspension2D
	{
		public float dampingRatio;
		public float frequency;
		public float angle;
	}

	public struct JointTranslationLimits2D
	{
		public float min;
		public float max;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
		public bool autoConfigureConnectedAnchor = true;
	}

	public class FixedJoint2D : AnchoredJoint2D
	{
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
		public bool autoConfigureDistance = true;
		public float distance = 1;
		public float frequency;
		public float dampingRatio;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		private JointMotor2D jointMotor;
		public bool useMotor;

		// Assigning the motor switches it on, as Unity's 2D joints do.
		public JointMotor2D motor
		{
			get { return jointMotor; }
			set { jointMotor = value; useMotor = true; }
		}
	}

	public class SliderJoint2D : AnchoredJoint2D
	{
		private JointMotor2D jointMotor;
		public bool useMotor;
		public bool useLimits;
		public JointTranslationLimits2D limits;
		public bool autoConfigureAngle = true;
		public float angle;

		public JointMotor2D motor
		{
			get { return jointMotor; }
			set { jointMotor = value; useMotor = true; }
		}
	}

	public class WheelJoint2D : AnchoredJoint2D
	{
		private JointMotor2D jointMotor;
		public bool useMotor;
		public JointSuspension2D suspension = new JointSuspension2D { dampingRatio = 0.7f, frequency = 2, angle = 90 };

		public JointMotor2D motor
		{
			get { return jointMotor; }
			set { jointMotor = value; useMotor = true; }
		}
	}

	public class Effector2D : Behaviour
	{
	}

	public class SurfaceEffector2D : Effector2D
	{
		public float speed;
	}

	public class PointEffector2D : Effector2D
	{
		public float forceMagnitude;
	}
}
