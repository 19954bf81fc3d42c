/*
 * Awake parses the story text into global variables and named knots and creates the party, deck
 * and card inventory. It then either restores them from the saved JSON or adds the default deck,
 * and finally recalculates every potential member's stats. StartDialogue loads character portraits
 * into the scene's UI_ShowDialogueText and hands control to RunKnot, which steps through a knot's
 * lines and resumes from UI callbacks. SetVariable notifies observers registered per name, and
 * Save writes the same fields that Awake reads back.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the story (Resources/Story.txt), its variables, the party, deck and card inventory, and
/// keeps them under PlayerPrefs "storySave". One per scene, so each scene starts from the save.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    static DialogueManager instance;

    public static DialogueManager Instance
    {
        // Resolves the instance lazily: the cached one, else one already in the scene, else a new
        // GameObject carrying this component.
        get
        {
            if (instance == null)
                instance = FindObjectOfType<DialogueManager>();
            if (instance == null)
                instance = new GameObject("DialogueManager").AddComponent<DialogueManager>();
            return instance;
        }
    }

    public Party party;
    public Deck deck;
    public CardInventory cardInventory;
    public bool hasActiveDialogue;
    public bool windowShouldClose;

    Dictionary<string, object> variables = new Dictionary<string, object>();
    Dictionary<string, System.Action<string, object>> observers = new Dictionary<string, System.Action<string, object>>();
    Dictionary<string, List<string>> knots = new Dictionary<string, List<string>>();
    UI_ShowDialogueText ui;

    void Awake()
    {
        ParseStory(Resources.Load<TextAsset>("Story").text);

        party = new Party();
        deck = new Deck();
        cardInventory = new CardInventory();

        if (PlayerPrefs.HasKey("storySave"))
        {
            JsonElement save = JsonDocument.Parse(PlayerPrefs.GetString("storySave")).RootElement;
            foreach (var v in save.GetProperty("variables").EnumerateObject())
                variables[v.Name] = v.Value.ValueKind == JsonValueKind.Number ? v.Value.GetInt32() : v.Value.GetString();
            party.gold = save.GetProperty("gold").GetInt32();
            foreach (var e in save.GetProperty("experience").EnumerateObject())
                party.potentialPartyMembers[e.Name].experience = e.Value.GetInt32();
            deck.LoadFriendlyDeck(save.GetProperty("deck").GetString());
            cardInventory.LoadInventory(save.GetProperty("inventory").GetString());
        }
        else
        {
            deck.AddDefaultFriendlyDeckCards();
        }

        // Stats are calculated after experience is restored, so they reflect the loaded values.
        foreach (var member in party.potentialPartyMembers.Values)
            member.CalculateStats();
    }

    void Update()
    {
        // The close flag lasts until this component's next Update. A StartDialogue that arrives
        // between closing and that Update is ignored.
        windowShouldClose = false;
    }

    public void Save()
    {
        var experience = new Dictionary<string, int>();
        foreach (var member in party.potentialPartyMembers)
            experience[member.Key] = member.Value.experience;

        // Uses the same keys that Awake reads. Variables are serialized as a map of their int or
        // string values.
        var save = new Dictionary<string, object>
        {
            { "variables", variables },
            { "gold", party.gold },
            { "experience", experience },
            { "deck", deck.SaveFriendlyDeck() },
            { "inventory", cardInventory.SaveInventory() }
        };
        PlayerPrefs.SetString("storySave", JsonSerializer.Serialize(save));
        PlayerPrefs.Save();
    }

    public bool GetVariableValue(string name, ref object value)
    {
        // Returns false and leaves value untouched when the name is unknown.
        if (!variables.ContainsKey(name))
            return false;
        value = variables[name];
        return true;
    }

    public object SetVariable(string name, object value)
    {
        variables[name] = value;
        // Observers run synchronously with the new value. The return value is whatever is stored
        // after they ran, so a change made by an observer is what the caller sees.
        if (observers.TryGetValue(name, out var observer))
            observer(name, value);
        return variables[name];
    }

    public void ObserveVariable(string name, System.Action<string, object> observer)
    {
        observers.TryGetValue(name, out var observersSoFar);
        // Delegates combine: a missing entry plus the observer is just the observer, and later
        // calls append. The same observer added twice runs twice.
        observers[name] = observersSoFar + observer;
    }

    public void StartDialogue(string knot)
    {
        // Ignored while a dialogue runs or right after one has closed.
        if (hasActiveDialogue || windowShouldClose)
            return;

        ui = FindObjectOfType<UI_ShowDialogueText>();
        // Portraits are registered again on every start, keyed by sprite name.
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("CharacterPortraits"))
            ui.RegisterCharacterPortrait(sprite.name, sprite);

        hasActiveDialogue = true;
        RunKnot(knot, 0);
    }

    /// <summary>
    /// Runs the knot from the given line until a line or the response options are shown; their
    /// callbacks carry on from there. END or the knot's end closes the dialogue.
    /// </summary>
    void RunKnot(string knot, int index)
    {
        // The knot name END gives no lines, so it goes straight to closing. Any other unknown name
        // throws KeyNotFoundException.
        List<string> lines = knot == "END" ? new List<string>() : knots[knot];
        for (; index < lines.Count; index++)
        {
            string line = lines[index];
            if (line == "END")
                break;

            if (line.StartsWith("->"))
            {
                // A divert replaces the current run, so lines after it in this knot are never
                // reached.
                RunKnot(line.Substring(2).Trim(), 0);
                return;
            }

            if (line.StartsWith("~"))
            {
                // "~ gold = 5" gives the name gold and the value 5. Only the first '=' splits the
                // line.
                string[] parts = line.Substring(1).Split('=', 2);
                SetVariable(parts[0].Trim(), ParseValue(parts[1]));
                continue;
            }

            if (line.StartsWith("*"))
            {
                var texts = new List<string>();
                var targets = new List<string>();
                // Consumes every consecutive * line as one option group. "* Yes -> shop" gives the
                // text Yes and the target knot shop.
                for (; index < lines.Count && lines[index].StartsWith("*"); index++)
                {
                    string[] parts = lines[index].Substring(1).Split("->");
                    texts.Add(parts[0].Trim());
                    targets.Add(parts[1].Trim());
                }
                // The index of the chosen option picks its target knot.
                ui.ShowResponsOptions(texts.ToArray(), i => RunKnot(targets[i], 0));
                return;
            }

            // The callback resumes on the line after the one shown.
            int next = index + 1;
            ui.Show(line, () => RunKnot(knot, next));
            return;
        }

        // Reached on an END line, when the lines run out, or for the END knot.
        ui.dialoguePanel.SetActive(false);
        hasActiveDialogue = false;
        windowShouldClose = true;
    }

    void ParseStory(string story)
    {
        List<string> currentKnot = null;
        // Each line is trimmed, which also drops a trailing \r from \r\n line endings.
        foreach (string rawLine in story.Split('\n'))
        {
            string line = rawLine.Trim();
            // VAR lines count as global wherever they appear, because they are checked before knot
            // headers.
            if (line.StartsWith("VAR "))
            {
                string[] parts = line.Substring(4).Split('=', 2);
                variables[parts[0].Trim()] = ParseValue(parts[1]);
            }
            else if (line.StartsWith("==="))
            {
                currentKnot = new List<string>();
                // The knot name is the header after its first three characters, trimmed. A
                // repeated name replaces the earlier knot.
                knots[line.Substring(3).Trim()] = currentKnot;
            }
            else if (line != string.Empty && currentKnot != null)
            {
                // Non-empty lines before the first header are dropped.
                currentKnot.Add(line);
            }
        }
    }

    static object ParseValue(string value)
    {
        value = value.Trim();
        // A quoted value loses its surrounding quotes and stays a string. Anything unquoted must
        // be an integer, or int.Parse throws.
        if (value.StartsWith("\""))
            return value.Trim('"');
        return int.Parse(value);
    }
}
