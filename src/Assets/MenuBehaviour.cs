/*
 * Handles the main menu buttons by swapping which panel is active. Play starts the camera, title
 * and menu animations, then waits 1.5 s in a coroutine before loading scene index 1, so the
 * animations have time to play.
 */
using UnityEngine;
using System.Collections;

public class MenuBehaviour: MonoBehaviour {

  public Animator camAnim, titleAnim;
  public GameObject mainMenu;
  public GameObject optionsMenu;
  public GameObject aboutText;
	
  public void clickOptionsButton() {
    mainMenu.SetActive(false);
    optionsMenu.SetActive(true);
  }

  public void clickOptionsBackButton() {
    optionsMenu.SetActive(false);
    mainMenu.SetActive(true);
  }

  public void clickAboutButton() {
    mainMenu.SetActive(false);
    aboutText.SetActive(true);
  }

  public void clickAboutBackButton() {
    aboutText.SetActive(false);
    mainMenu.SetActive(true);
  }

  public void clickExitButton() {
    Application.Quit();
  }

  public void clickPlayButton () {
    camAnim.SetBool("PlayPressed", true);
    titleAnim.SetBool("PlayPressed", true);
    mainMenu.GetComponent<Animator>().SetTrigger("move");

    StartCoroutine(waitAndLoadGame());
  }

  IEnumerator waitAndLoadGame () {
    yield return new WaitForSeconds(1.5f);
    Application.LoadLevel(1);
  }
}
