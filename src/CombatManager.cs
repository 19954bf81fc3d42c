/*
 * Runs a turn-based battle scene that other scripts reach through the static instance. Awake
 * builds the party side from the dialogue manager's party, with the first member holding the deck
 * and the rest sharing that member's library and hand. It takes enemies from the static
 * combatSetup, or sets up a random slime and cactus encounter if none was set, and starts the
 * music. Start deals the opening cards and starts Combat, which repeats rounds until one side has
 * nobody alive. Combat then runs the win or loss sequence, which ends in a scene load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class CombatManager : MonoBehaviour
{

    public UI_Fade fadeImage;

    /// <summary>
    /// Set in Awake; other scripts read it to reach the active battle.
    /// </summary>
    public static CombatManager instance;
    /// <summary>
    /// Static so that a trigger in another scene can fill it before this scene loads; it keeps its
    /// value after combat ends.
    /// </summary>
    public static CombatSetup combatSetup;
    public bool debugMode;

    public bool combatActive { get; protected set; }

    /// <summary>
    /// Raised with the actor whose turn begins, and with null when a turn ends.
    /// </summary>
    public event Action<CombatActor> OnCombatActorChanged;

    System.Action cb_onCombatStart;
    public System.Action cb_onCombatWon;
    System.Action cb_onCombatLost;

    public List<CombatActor> enemies;
    public List<CombatActor> friendlies;

    public CombatActor currentActor;
    public List<CombatActor> allActors;

    int roundCount = 0;

    public Party party;

    void Awake()
    {
        instance = this;

        enemies = new List<CombatActor>();
        friendlies = new List<CombatActor>();
        combatActive = false;

        party = DialogueManager.Instance.party;
        Deck deckForCombat = DialogueManager.Instance.deck;

        foreach (var partyMember in party.currentPartyMembers)
        {
            // potentialPartyMembers is indexed by the member key to get that member's data.
            var combatActor = new CombatActor(partyMember, party.potentialPartyMembers[partyMember]);
            combatActor.character.CalculateStats();
            friendlies.Add(combatActor);

            if(friendlies.Count == 1)
            {
                combatActor.AssignDeck(deckForCombat);
            } else
            {
                combatActor.AssignSharedLibraryAndHand(friendlies[0]);
            }
        }

        if(combatSetup == null)
        {
            var newSetup = new CombatSetup();
            var enemiesToSpawn = new string[] { "Slime", "Cactus Monster" };
            newSetup.RandomEncounter(enemiesToSpawn, 1, 6);
            combatSetup = newSetup;
        }
        enemies = combatSetup.enemies;
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("BGMusic/" + combatSetup.bgMusic);
        GetComponent<AudioSource>().Play();

        // Built after enemies is replaced by the setup's list, so allActors and enemies refer to
        // the same enemy objects.
        allActors = new List<CombatActor>(enemies);
        allActors.AddRange(friendlies);
    }

    void Start()
    {
        // The player gets 2 cards, other actors gets 1
        friendlies[0].DrawCards(2);

        foreach (var enemy in enemies)
        {
            enemy.DrawCards(1);
        }
        StartCoroutine(Combat());
    }

    public bool PlayCard(CombatActor actor, CardData card)
    {
        // Plays are refused outside an active combat, both before Combat starts and after it ends.
        if (!combatActive) return false;    
        
        return actor.PlayCard(card);
    }

    IEnumerator CombatRound()
    {
        roundCount++;
        Debug.Log("Start of round: " + roundCount);

        yield return new WaitForSeconds(1.0f);

        //  Sort actors based on speed
        var allActorsInRound = new List<CombatActor>(allActors);
        // Sorted by descending Speed, so the fastest acts first; List.Sort is not stable, so
        // actors with equal speed may come in either order.
        allActorsInRound.Sort( delegate(CombatActor a, CombatActor b)
        {
           return b.Speed.CompareTo(a.Speed); 
        });

        // Make each actor perform their actions
        while (allActorsInRound.Count > 0 && AliveCount(friendlies) > 0 && AliveCount(enemies) > 0)
        {
            // Set the turn holder to the next in line
            ChangeCurrentCombatActor(allActorsInRound[0]);
            // Dead actors are dropped without the one-second wait, and the round ends early once
            // either side has no one alive.
            if (currentActor.isAlive)
            {
                Debug.Log(currentActor.name + " is the new currentActor");
                currentActor.PerformEffectsOverTime();

                // Turn can't be performed unless there are cards to draw
                if (currentActor.DrawCard())
                {
                    // Act runs as a nested coroutine, so the round waits until the actor finishes;
                    // when no card can be drawn, the turn is spent shuffling instead.
                    yield return StartCoroutine(currentActor.Act());
                }
                else
                {
                    currentActor.ShuffleDeck();
                }

                allActorsInRound.Remove(currentActor);
                // Clearing the actor between turns means a check such as AI_PlayRandomCard's
                // matches no one during the pause.
                ChangeCurrentCombatActor(null);

                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                // Player won't take their turn if not alive
                allActorsInRound.Remove(currentActor);
                yield return null;
            }
        }
        Debug.Log("End of round: " + roundCount);
    }

    void ChangeCurrentCombatActor(CombatActor actor)
    {
        currentActor = actor;
        if (OnCombatActorChanged != null)
            OnCombatActorChanged(currentActor);
    }

    IEnumerator Combat()
    {
        Debug.Log("Start of combat");

        combatActive = true;

        // Each round is awaited in full before the alive counts are checked again.
        while (AliveCount(enemies) > 0 && AliveCount(friendlies) > 0)
        {
            yield return StartCoroutine(CombatRound());
        }

        Debug.Log("Combat finished.");
        combatActive = false;

        if (AliveCount(friendlies) > 0)
        {
            Debug.Log("Player won");
            if (cb_onCombatWon != null)
                cb_onCombatWon();
            StartCoroutine(CombatWon(combatSetup.sceneToLoad));
        }
        else
        {
            Debug.Log("Player lost");
            if (cb_onCombatLost != null)
                cb_onCombatLost();
            StartCoroutine(CombatLost());
        }
    }

    int AliveCount(List<CombatActor> actors)
    {
        int aliveCount = 0;
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].isAlive)
                aliveCount++;
        }
        return aliveCount;
    }

    void Update()
    {
        // Debug button to quit combat
        if(debugMode && Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("(Debug) Player won");
            if (cb_onCombatWon != null)
                cb_onCombatWon();
            StartCoroutine(CombatWon(combatSetup.sceneToLoad));
        }
        if (debugMode && Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log("(Debug) Player lost");
            if (cb_onCombatLost != null)
                cb_onCombatLost();
            StartCoroutine(CombatLost());
        }
    }

    IEnumerator CombatWon(string sceneToLoad)
    {
        CombatEndController cep = FindObjectOfType<CombatEndController>();
        // Waits for the victory panel to finish, then saves before fading, so the saved state
        // includes the granted rewards.
        yield return cep.ShowVictoryPanel(party);
        DialogueManager.Instance.Save();
        yield return fadeImage.Fade(1); // Fades the screen
        SceneManager.LoadScene(sceneToLoad);
    }

    IEnumerator CombatLost()
    {        
        yield return fadeImage.Fade(1); // Fades the screen
        SceneManager.LoadScene("GameOver");
    }
}
