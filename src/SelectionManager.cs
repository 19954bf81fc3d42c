/*
 * Lets the player pick a target for a card. It disables the hand, shows the arrow, collects each
 * living actor on the card's required side with its clickable button, and selects the first of
 * those buttons. A click stores that actor in card.target, clears the listeners from all candidate
 * buttons and re-enables the hand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SelectionManager : MonoBehaviour {
    public static SelectionManager instance;

    public UI_Hand hand;
    public UI_SelectionArrow selectionArrow;

    void Awake() {
        instance = this;
    }

    public void SelectTargetForCard(CardData card) {
        hand.DisableHandInteraction();
        selectionArrow.ShowSelectionArrow(card);

        List<CombatActor> candidates = new List<CombatActor>();
        List<Button> buttons = new List<Button>();
        if (card.requiredTargetType == CardData.TargetType.Enemy) {
            foreach (CombatActor enemy in CombatManager.instance.enemies) {
                if (enemy.isAlive) {
                    candidates.Add(enemy);
                    buttons.Add(EnemyController.instance.GetVisualsForEnemy(enemy).button);
                }
            }
        } else if (card.requiredTargetType == CardData.TargetType.Friendly) {
            foreach (CombatActor friendly in CombatManager.instance.friendlies) {
                // Candidates follow the order of the friendlies list. Each friendly is paired with
                // the slot whose actor it is.
                foreach (UI_Friendly slot in UI_FriendlyStats.instance.friendlySlots) {
                    if (friendly.isAlive && slot.actor == friendly) {
                        candidates.Add(friendly);
                        buttons.Add(slot.GetComponent<Button>());
                    }
                }
            }
        }

        for (int i = 0; i < buttons.Count; i++) {
            // Copying the actor per iteration gives each listener its own actor rather than the
            // shared loop index.
            CombatActor candidate = candidates[i];
            buttons[i].onClick.AddListener(() => {
                card.target = candidate;
                foreach (Button button in buttons) {
                    // Clearing every candidate's listeners stops a second click from setting the
                    // target again.
                    button.onClick.RemoveAllListeners();
                }
                hand.EnableHandInteraction();
            });
        }

        if (buttons.Count > 0) {
            EventSystem.current.SetSelectedGameObject(buttons[0].gameObject);
        }
    }
}
