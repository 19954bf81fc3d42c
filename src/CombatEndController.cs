/*
 * Shows the post-combat reward screen. ShowVictoryPanel totals gold and experience from the combat
 * manager's enemies and shows them for up to one second. It then grants them to the party and
 * shows the new totals for up to four seconds, and pressing Fire1 cuts either wait short. The
 * caller waits on the returned coroutine before moving on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CombatEndController : MonoBehaviour {

    public GameObject combatEndPanel;
    public UI_VictoryCharacterPortrait[] characterPortraits;
    public Text goldFoundLabel;
    public Text partyGoldLabel;

    Party party;

    int goldToAdd = 0;
    int experienceToAdd = 0;
    bool next;

    void Init(Party party)
    {
        this.party = party;
        // The totals add to any earlier amounts; AddExperienceAndGold sets them back to zero after
        // granting.
        foreach (var enemy in CombatManager.instance.enemies)
        {
            goldToAdd += enemy.goldOnDefeat;
            experienceToAdd += enemy.experienceOnDefeat;
        }
    }

    public IEnumerator ShowVictoryPanel(Party party)
    {
        combatEndPanel.SetActive(true);
        Init(party);
        UpdateWindow();
        // Cleared before each wait so that a press made earlier does not skip it.
        next = false;
        float t = 0;
        while(t < 1f && next == false)
        {
            t += Time.deltaTime;
            yield return null;
        }
        AddExperienceAndGold();
        UpdateWindow();
        next = false;

        t = 0;
        while (t < 4f && next == false)
        {
            t += Time.deltaTime;
            yield return null;
        }
    }

    void UpdateWindow()
    {
        for (int i = 0; i < characterPortraits.Length; i++)
        {
            if(i < CombatManager.instance.friendlies.Count)
            {
                characterPortraits[i].gameObject.SetActive(true);
                characterPortraits[i].ShowStats(CombatManager.instance.friendlies[i]);
            } 
            else
            {
                characterPortraits[i].gameObject.SetActive(false);
            }
        }
        goldFoundLabel.text = "Gold: " + goldToAdd;
        partyGoldLabel.text = "Party Gold: " + party.gold;
    }

    void AddExperienceAndGold()
    {
        // Integer division: 25 experience over 2 party members gives 12 each, and the remainder is
        // dropped; the list must not be empty.
        int splitExperience = experienceToAdd / CombatManager.instance.friendlies.Count;
        foreach (var friendly in CombatManager.instance.friendlies)
        {
            friendly.character.AddExperience(splitExperience);
        }
        party.gold += goldToAdd;
        experienceToAdd = 0;
        goldToAdd = 0;
    }

    private void Start()
    {
        combatEndPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	    if(Input.GetButtonDown("Fire1"))
        {
            next = true;
        }
	}
}
