/*
 * Destroys its object once 30 seconds of level time have passed since Start.
 */
using UnityEngine;

public class FallingScript : MonoBehaviour
{
  float initialTime;
  void Start()
  {
    initialTime = Time.timeSinceLevelLoad;
  }
  void Update()
  {
    if (Time.timeSinceLevelLoad - initialTime > 30)
    {
      Destroy(gameObject);
    }
  }
}
