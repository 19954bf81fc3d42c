/*
 * Hides this object's Image at Start and shows it again when ShowSelectionArrow is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectionArrow : MonoBehaviour {

    Image arrow;

	void Start () {
        // Start must run before Update or ShowSelectionArrow, because arrow is only assigned here.
        arrow = GetComponent<Image>();
        arrow.enabled = false;
    }
	
	
	void Update () {
        if (!arrow.enabled) {
            return;
        }
        
    }

    public void ShowSelectionArrow(CardData card) {
        arrow.enabled = true;
    }
}
