/*
 * Acts as a vehicle's core: it decides when its player has lost and shuts that player's parts
 * down. A hit from anything outside its own player, or any broken joint on it, calls Die once. Die
 * swaps the sprite, applies the deathType penalty and asks IngameGUIM for the victory menu.
 * GiveDeath finds the player's parts by tag and sets their dead flags, which parts such as
 * Accelerator and Bomb check before acting on input.
 */
using UnityEngine;

public class Centre : MonoBehaviour
{
  int playerNum;
  SpriteRenderer sprite;
  public Sprite spritesprite;

  public int deathType;
  bool dead = false;

  public IngameGUIM igGUIM;

  void Start()
  {
    GameObject manager = GameObject.Find("Game Manager");
    if (manager != null)
      igGUIM = manager.GetComponent<IngameGUIM>();
    sprite = gameObject.GetComponent<SpriteRenderer>();
    // The player number comes from the tag; any other tag leaves it at 0, so neither collision
    // branch can match.
    if (gameObject.tag == "P1 Centre")
    {
      playerNum = 1;
    }
    else if (gameObject.tag == "P2 Centre")
    {
      playerNum = 2;
    }
  }
  void Update()
  {

  }

  void OnCollisionEnter2D(Collision2D coll)
  {
    // The player's own parts, bodies and centres are ignored, and so is any bomb, so only foreign
    // objects kill.
    if (playerNum == 1 && coll.gameObject.tag != "P1" && coll.gameObject.GetComponent<Bomb>() == null
            && coll.gameObject.tag != "P1 Centre" && coll.gameObject.tag != "P1 Body")
    {
      if (!dead)
      {
        Die();
        // dead is set after Die returns, and the check above keeps Die to a single run per centre.
        dead = true;
      }
    }
    else if (playerNum == 2 && coll.gameObject.tag != "P2" && coll.gameObject.GetComponent<Bomb>() == null
            && coll.gameObject.tag != "P2 Centre" && coll.gameObject.tag != "P2 Body")
    {
      if (!dead)
      {
        Die();
        dead = true;
      }
    }
  }
  void OnJointBreak2D(Joint2D brokenJoint)
  {
    if (!dead)
    {
      Die();
      dead = true;
    }
  }
  //Joint breaking activates Die()

  void Die()
  {
    sprite.sprite = spritesprite;
    // Activates dying sprite of vehicleCentre
    if (deathType == 0)
    {

    }
    else if (deathType == 1)
    {
      // Type 1 only disables the parts; type 2 also removes this object's hinge joint, cutting the
      // centre loose.
      GiveDeath(playerNum);
    }
    else if (deathType == 2)
    {
      GiveDeath(playerNum);
      Destroy(gameObject.GetComponent<HingeJoint2D>());
    }
    // Passes the losing player's number, and is skipped when no manager was found or it has no
    // state objects.
    if (igGUIM != null && igGUIM.stateGOs.Length > 0)
    {
      igGUIM.DoVictoryMenu(playerNum);
    }
  }


  void GiveDeath(int plyerNum)
  {
    // The tag is built from the number, so 2 gives "P2"; objects tagged "P2 Body" or "P2 Centre"
    // are not included.
    GameObject[] p = GameObject.FindGameObjectsWithTag("P" + plyerNum);
    for (int i = 0; i < p.Length; i++)
    {
      Wheel[] wheels = p[i].GetComponents<Wheel>();
      Gyro[] gyros = p[i].GetComponents<Gyro>();
      Jet[] jets = p[i].GetComponents<Jet>();
      Spring[] springs = p[i].GetComponents<Spring>();
      Piston[] pistons = p[i].GetComponents<Piston>();
      Rothinge[] rothinges = p[i].GetComponents<Rothinge>();
      Accelerator[] accelerators = p[i].GetComponents<Accelerator>();
      Shift[] shifts = p[i].GetComponents<Shift>();
      Bomb[] bombs = p[i].GetComponents<Bomb>();

      if (wheels != null)
        Deadify(wheels);
      if (gyros != null)
        Deadify(gyros);
      if (jets != null)
        Deadify(jets);
      if (springs != null)
        Deadify(springs);
      if (pistons != null)
        Deadify(pistons);
      if (rothinges != null)
        Deadify(rothinges);
      if (accelerators != null)
        Deadify(accelerators);
      if (shifts != null)
        Deadify(shifts);
      if (bombs != null)
        Deadify(bombs);
    }
  }
  /// <summary>
  /// There is one overload per part type, each setting dead on every element; an empty array does
  /// nothing.
  /// </summary>
  void Deadify(Wheel[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Gyro[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Jet[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Spring[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Piston[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Rothinge[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Accelerator[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Shift[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
  void Deadify(Bomb[] comp)
  {
    for (int i = 0; i < comp.Length; i++)
    {
      comp[i].dead = true;
    }
  }
}
