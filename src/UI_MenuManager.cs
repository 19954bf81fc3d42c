/*
 * Toggles the in-game menu. YButton opens it and stops player movement input, and Cancel closes it
 * and restores movement. The menu starts hidden.
 */
using UnityEngine;


public class UI_MenuManager : MonoBehaviour {


    public GameObject inGameMenu;

    public GameObject firstButton;

    
    void Start () {
        inGameMenu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        // Closing is checked before opening, so if both buttons are pressed on the same frame
        // while the menu is open, it closes and reopens.
        if (Input.GetButtonDown("Cancel") && inGameMenu.activeSelf) {
            Object.FindObjectOfType<PlayerMovement>().interactive = true;
            inGameMenu.SetActive(false);
        }

        if (Input.GetButtonDown("YButton") && !inGameMenu.activeSelf) {
            Object.FindObjectOfType<PlayerMovement>().interactive = false;
            inGameMenu.SetActive(true);
        }
    }
}
