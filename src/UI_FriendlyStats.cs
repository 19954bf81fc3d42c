using UnityEngine;
using System.Collections.Generic;

public class UI_FriendlyStats : MonoBehaviour {
    public static UI_FriendlyStats instance;

    public UI_Friendly[] friendlySlots;

    void Awake() {
        instance = this;
    }

    void Start() {
        List<CombatActor> friendlies = CombatManager.instance.friendlies;
        for (int i = 0; i < friendlies.Count; i++) {
            friendlySlots[i].AssignCombatActor(friendlies[i], Resources.Load<Sprite>("CharacterPortraits/" + friendlies[i].name));
        }
    }

    public Vector3 GetCharacterPortraitPosition(string name) {
        foreach (UI_Friendly slot in friendlySlots) {
            if (slot.actor != null && slot.actor.name == name) {
                return slot.transform.position;
            }
        }
        return Vector3.zero;
    }

    public Vector3 GetMiddleOfCharacterPortraitsPosition() {
        Vector3 sum = Vector3.zero;
        int count = 0;
        foreach (UI_Friendly slot in friendlySlots) {
            if (slot.actor != null) {
                sum += slot.transform.position;
                count++;
            }
        }
        return sum / count;
    }
}
