/*
 * Runs the attached SurfaceEffector2D at its authored speed only while the vehicle's piston button
 * is held, the part is alive and the game is unpaused.
 */
using UnityEngine;

public class Accelerator : MonoBehaviour
{
  public Vehicle vehicle;
  SurfaceEffector2D effector;
  float initialSpeed;

  public bool dead = false;

  void Start()
  {
    effector = gameObject.GetComponent<SurfaceEffector2D>();
    // The authored speed is saved for Update, then zeroed so nothing moves before input.
    initialSpeed = effector.speed;
    effector.speed = 0;
  }

  void Update()
  {
    if (Input.GetButton(vehicle.piston) && !dead && !(Time.timeScale == 0))
    {
      effector.speed = initialSpeed;
      effector.enabled = true;
    }
    else
    {
      effector.speed = 0;
      effector.enabled = false;
    }
  }
}
