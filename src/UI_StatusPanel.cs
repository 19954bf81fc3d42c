/*
 * On each enable, fills the character slots with the current party. Slot i shows stats for a new
 * CombatActor built from the i-th current member and that member's entry in potentialPartyMembers.
 * Slots beyond the party size are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UI_StatusPanel : MonoBehaviour {

    public UI_VictoryCharacterPortrait[] characterSlots;

	
	void OnEnable () {
        Party party = DialogueManager.Instance.party;

        for (int i=0; i< characterSlots.Length; i++) {
            if (i < party.currentPartyMembers.Count) {
                CombatActor actor = new CombatActor(party.currentPartyMembers[i], party.potentialPartyMembers[party.currentPartyMembers[i]]);
                characterSlots[i].gameObject.SetActive(true);
                characterSlots[i].ShowStats(actor);
            } else {
                characterSlots[i].gameObject.SetActive(false);
            }
        }

	}
}
