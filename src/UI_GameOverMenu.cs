/*
 * Game-over menu whose two buttons load the Combat scene or the MainMenu scene. It gives the retry
 * button keyboard and gamepad focus at Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UI_GameOverMenu : MonoBehaviour {

    public Button retryButton;

    public Button mainMenuButton;

	// Use this for initialization
	void Start () {
        StartCoroutine(SelectFirstObjectCR(this.retryButton.gameObject));
	}



    public void RetryButtonClicked() {
        SceneManager.LoadScene("Combat");
    }

    public void MainMenuButtonClicked() {
        SceneManager.LoadScene("MainMenu");
    }

    IEnumerator SelectFirstObjectCR(GameObject firstButton) {
        // Selection is cleared now and set one frame later, so the new selection is applied after
        // this frame's Start calls.
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }
   
}
