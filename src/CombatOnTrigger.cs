/*
 * Places one-time battle triggers in the world and remembers across scene loads which ones have
 * been used. Each trigger names itself from its position truncated to integers, and looks up that
 * name in the static Encounters list to decide whether it is shown and can collide. When the
 * player enters an active trigger, it stores itself as the teleport target, saves, fills
 * CombatManager.combatSetup with a return to the current scene, marks itself used and fades into
 * the Combat scene. When the scene reloads, Awake moves the player onto the trigger whose name
 * matches the saved target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Encounter
{
    public string name;
    public bool state;
    public Encounter(string name, bool state)
    {
        this.name = name;
        this.state = state;
    }
}
public class CombatOnTrigger : MonoBehaviour {
    public string[] enemyTypeNames;
    Renderer[] renderers;

    public static List<Encounter> Encounters;

    private void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
        if (Encounters == null)
        {
            Debug.Log("Encounters = null");
            Encounters = new List<Encounter>();
        }

        foreach (var e in Encounters)
        {
            Debug.Log("Encounter: " + e.name + " state: " + e.state);
        }
        Vector3 position = transform.position;
        // Position (12.7, 0.2, -3.9) gives Encounter_12_0_-3 because the casts truncate toward
        // zero; two triggers in the same unit cell share one name and one state.
        name = "Encounter_" + (int)position.x + "_" + (int)position.y + "_" + (int)position.z;
        Encounter encounterFound = GetEncounterByName(name);
        if (encounterFound != null)
        {
            EnableEncounter(encounterFound.state);
        }
        else
        {
            EnableEncounter(true);
            Encounters.Add(new Encounter(name, true));
        }
        object targetTeleport = null;
        // Runs after the rename, so the saved target can match the position-based name.
        DialogueManager.Instance.GetVariableValue("targetTeleport", ref targetTeleport);

        if ((string)targetTeleport == gameObject.name)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.transform.position = this.transform.position;
        }
    }

    private Encounter GetEncounterByName(string name)
    {
        if (Encounters == null)
            return null;
        for (int i = 0; i < Encounters.Count; i++)
        {
            if (Encounters[i].name == name)
            {
                return Encounters[i];
            }
        }
        return null;
    }

    private void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (GetEncounterByName(name) == null)
        {
            Debug.Log("foo");
            return;
        }
        if (!GetEncounterByName(name).state)
            return;

        if(other.tag == "Player")
        {
            DialogueManager.Instance.SetVariable("targetTeleport", gameObject.name);
            DialogueManager.Instance.Save();
            CombatManager.combatSetup = new CombatSetup(enemyTypeNames);
            CombatManager.combatSetup.RandomEncounter(enemyTypeNames, 1, 6);
            CombatManager.combatSetup.sceneToLoad = SceneManager.GetActiveScene().name;
            // Marked used before the scene change, so the trigger is hidden when play returns to
            // this scene.
            GetEncounterByName(name).state = false;
            StartCoroutine(ChangeScene("Combat"));
        }
    }

    IEnumerator ChangeScene(string sceneToLoad)
    {
        yield return FindObjectOfType<UI_Fade>().Fade(1); // Fades the screen
        SceneManager.LoadScene(sceneToLoad);
    }

    public void EnableEncounter(bool value)
    {
        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = value;
        }
        GetComponent<Collider>().enabled = value;
    }

    public static void ResetEncounters()
    {
        // Sets every known trigger back to active; triggers already loaded keep their renderer and
        // collider state until their Awake runs again.
        if(Encounters != null && Encounters.Count > 0)
        {
            foreach (var encounter in Encounters)
            {
                encounter.state = true;
            }
        }
    }
}
