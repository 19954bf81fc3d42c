/*
 * Main menu that focuses New Game at Start and enables Continue only when a storySave key exists
 * in PlayerPrefs. New Game deletes that key before loading Town. Continue reads the currentScene
 * variable from the DialogueManager and loads the scene it names.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UI_MainMenu : MonoBehaviour {

    public Button newGameButton;

    public Button continueGameButton;


    // Use this for initialization
    void Start () {
        StartCoroutine(SelectFirstObjectCR(newGameButton.gameObject));

        if (PlayerPrefs.HasKey("storySave")) {
            continueGameButton.interactable = true;
        } else {
            continueGameButton.interactable = false;
        }
    }


    public void NewGameButtonClicked() {
        PlayerPrefs.DeleteKey("storySave");

        SceneManager.LoadScene("Town");
    }

    public void ContinueGameButtonClicked() {
        object sceneObject = null;
        // The value comes back through the ref argument, and a non-string value makes the cast
        // throw InvalidCastException.
        DialogueManager.Instance.GetVariableValue("currentScene", ref sceneObject);
        SceneManager.LoadScene((string)sceneObject);
    }

    IEnumerator SelectFirstObjectCR(GameObject firstButton) {
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }

    
}
