/*
 * Makes a part explode on its vehicle's bomb button or on a hard impact. Explode enlarges the
 * part, drops its solid colliders and switches on a point-effector push, and dur then counts
 * frames until the object is destroyed.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
  public Vehicle vehicle;
  PointEffector2D effector;
  Rigidbody2D body;
  int dur = 0;
  public int imp = 1;

  public bool dead = false;

  void Start()
  {
    effector = gameObject.GetComponent<PointEffector2D>();
    body = gameObject.GetComponent<Rigidbody2D>();
  }
  void Update()
  {
    // After a button press, Explode sets the force and dur becomes 1, so the next frame destroys
    // the object and the push lasts about one frame.
    if (dur == 1)
    {
      Destroy(gameObject);
    }
    if (effector.forceMagnitude == 3000 * imp)
    {
      dur++;
    }
    if (!dead && vehicle != null && Input.GetButtonDown(vehicle.bomb) && !(Time.timeScale == 0))
    {
      Explode();
      dur++;
    }
  }
  void Explode()
  {
    body.isKinematic = true;
    CircleCollider2D[] colls = gameObject.GetComponents<CircleCollider2D>();
    for (int i = 0; i < colls.Length; i++)
    {
      // Only solid circle colliders are destroyed and trigger ones stay; Destroy is deferred, so
      // the re-fetched array keeps the same indices.
      if (colls[i].isTrigger == false)
        Destroy(gameObject.GetComponents<CircleCollider2D>()[i]);
    }
    Destroy(gameObject.GetComponent<BoxCollider2D>());
    transform.localScale = new Vector2(5.0f, 5.0f);
    effector.forceMagnitude = 3000 * imp;
  }

  void OnCollisionEnter2D(Collision2D coll)
  {
    // Fires only before any countdown: impacts above 15 with anything but an accelerator or a
    // bomb, or above 30 against another bomb.
    if ((coll.relativeVelocity.magnitude > 15 && dur == 0 && coll.gameObject.GetComponent<Accelerator>() == null && coll.gameObject.GetComponent<Bomb>() == null)
      || (coll.relativeVelocity.magnitude > 30 && coll.gameObject.GetComponent<Bomb>() && dur == 0))
    {
      Explode();
      Debug.Log(coll.gameObject.name);
    }
  }
}
