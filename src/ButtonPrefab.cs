/*
 * Gives UI buttons simple entry points that forward each click to the Game Manager's IngameGUIM or
 * GM component. Both components are looked up once in Start by the exact object name "Game
 * Manager", so that object must exist in the scene before any click arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPrefab : MonoBehaviour
{
  GM gm;
  IngameGUIM igGUIM;

  void Start()
  {
    // Both components are read from one object; if either is missing, the clicks forwarded to it
    // throw a null reference.
    gm = GameObject.Find("Game Manager").GetComponent<GM>();
    igGUIM = GameObject.Find("Game Manager").GetComponent<IngameGUIM>();
  }

  //Ingame GUI methods:
  public void ClickResume()
  {
    igGUIM.ClickResume();
  }
  public void ClickRestart()
  {
    igGUIM.ClickRestart();
  }
  public void ClickExit()
  {
    igGUIM.ClickExit();
  }
  public void ClickEscape()
  {
    igGUIM.ClickEscape();
  }
  public void ClickPause()
  {
    igGUIM.ClickPause();
  }


  public void ClickVehicles()
  {
    igGUIM.ClickVehicles();
  }


  public void ClickSaveP1()
  {
    igGUIM.ClickSaveP1();
  }
  public void ClickSaveP2()
  {
    igGUIM.ClickSaveP2();
  }
  public void ClickConfirmSaveP1()
  {
    igGUIM.ClickConfirmSaveP1();
  }
  public void ClickDontSave()
  {
    igGUIM.ClickDontSave();
  }
  public void ClickConfirmSaveP2()
  {
    igGUIM.ClickConfirmSaveP2();
  }
  //saveMenu buttons


  public void ClickDeleteVehicle()
  {
    igGUIM.ClickDeleteVehicle();
  }
  //loadMenu buttons


  public void ClickVehicle(GameObject go)
  {
    // Passes the clicked vehicle entry's GameObject through unchanged.
    igGUIM.ClickVehicle(go);
  }
  public void ClickLoadVehicleP1()
  {
    igGUIM.ClickLoadVehicleP1();
  }
  public void ClickLoadVehicleP2()
  {
    igGUIM.ClickLoadVehicleP2();
  }

  public void ClickTrashMenu()
  {
    igGUIM.ClickTrashMenu();
  }
  public void ClickP1Trash()
  {
    igGUIM.ClickP1Trash();
  }
  public void ClickP2Trash()
  {
    igGUIM.ClickP2Trash();
  }
  public void ClickConfirmTrash()
  {
    igGUIM.ClickConfirmTrash();
  }
  public void ClickCancelTrash()
  {
    igGUIM.ClickCancelTrash();
  }
  //END of ingame bg methods


  //Final methods:
  public void ClickPart(int index)
  {
    // Only ClickPart and GoGame go to GM rather than IngameGUIM, and index is forwarded as given.
    gm.ClickPart(index);
  }
  public void GoGame()
  {
    gm.GoGame();
  }
}
