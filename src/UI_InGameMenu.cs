/*
 * In-game menu that, each time it is enabled, focuses its first button one frame later and opens
 * on the status panel. ShowStatusPanel and ShowCardInventoryPanel switch between the two panels so
 * that one is active at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class UI_InGameMenu : MonoBehaviour {

    public GameObject statusPanel;
    public GameObject cardInventoryPanel;
    public GameObject firstButton;

    public void OnEnable() {
        StartCoroutine(SelectFirstObjectCR(firstButton));
        ShowStatusPanel();
    }

    IEnumerator SelectFirstObjectCR(GameObject firstButton) {
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }


    public void ShowStatusPanel() {
        statusPanel.SetActive(true);
        cardInventoryPanel.SetActive(false);
    }

    public void ShowCardInventoryPanel() {
        statusPanel.SetActive(false);
        cardInventoryPanel.SetActive(true);
    }
}
