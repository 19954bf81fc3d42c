/*
 * Exercises the scenes outside combat through the same input harness: main menu, walking,
 * dialogue, story variables, teleports, encounters, the in-game menu, deck building, the villager
 * and screenshots. Tests move the player by setting its position onto the trigger objects. They
 * advance with Press, Wait and Until, and read back the visible text through Screen. State carried
 * between scenes goes through the DialogueManager instance and its Save, so the tests check
 * variables, party, deck and inventory after a scene load. Helpers find response buttons by their
 * visible text and inventory entries by card name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The jobs outside combat: menus, walking, talking, story, teleports, encounters, the save.</summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// The player is found by its "Player" tag each time, so the value stays correct after a scene
    /// load.
    /// </summary>
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    static void Select(GameObject go) => EventSystem.current.SetSelectedGameObject(go);

    static void Submit(GameObject go)
    {
        Select(go);
        Press("Submit");
    }

    // The button that shows the given text.
    static GameObject Shown(string text) => Engine.Objects.First(g => g.GetComponent<Text>() != null
        && g.GetComponent<Text>().text == text && g.activeInHierarchy).transform.parent.gameObject;

    // Talks to the Elder and takes the response option that shows the given text.
    static void TalkToElder(string option)
    {
        Player.position = Go("Elder").transform.position;
        // The first Fire1 starts the talk and the second advances to the response options.
        Press("Fire1");
        Press("Fire1");
        // The extra frame lets the options appear before one is submitted.
        Engine.Frame();
        Submit(Shown(option));
    }

    [Fact]
    public void MainMenuStartsANewGameOrContinuesTheSavedScene()
    {
        Load("MainMenu");
        // Continue is disabled because the base constructor deleted every saved preference.
        Assert.False(Go("Continue").GetComponent<Button>().interactable);
        Submit(Go("New Game"));
        Engine.Frame();
        Assert.Equal("Town", Scene);

        DialogueManager.Instance.SetVariable("currentScene", "Forest");
        DialogueManager.Instance.Save();
        Load("MainMenu");
        // Saving a currentScene makes Continue available, and Continue loads that scene.
        Assert.True(Go("Continue").GetComponent<Button>().interactable);
        Click("Continue");
        Assert.Equal("Forest", Scene);
    }

    [Fact]
    public void WalkTurnsAndMovesThePlayerButNotOffTheGroundNorDuringTheMenu()
    {
        Load("Town");
        Input.SetAxis("Horizontal", 1);
        Wait(1);
        // The camera is turned 225 degrees: right on the stick walks toward -x, +z.
        Assert.True(Player.position.x < -1 && Player.position.z > 1);
        Assert.True(Vector3.Distance(Player.forward, Quaternion.Euler(0, 225, 0) * Vector3.right) < 0.01f);
        Wait(10);
        // Ten more seconds of walking still leave the player inside these bounds.
        Assert.True(Player.position.x > -15 && Player.position.z < 15);

        Input.SetAxis("Horizontal", 0);
        // YButton opens the menu, and while it is open, vertical input must not move the player.
        Press("YButton");
        Vector3 before = Player.position;
        Input.SetAxis("Vertical", 1);
        Wait(1);
        Input.SetAxis("Vertical", 0);
        Assert.Equal(before, Player.position);
    }

    [Fact]
    public void TalkShowsLinesOneAtATimeAndFollowsTheChosenBranch()
    {
        Load("Town");
        Player.position = Go("Elder").transform.position;
        Press("Fire1");
        // The first line shows the speaker's name in bold above the text.
        Assert.Contains("<B>Elder</B>\nWelcome, traveller.", Screen);
        Assert.Equal("Elder", Go("Portrait").GetComponent<Image>().sprite.name);
        Assert.True(DialogueManager.Instance.hasActiveDialogue);
        Press("Fire1");
        Assert.Contains("Ask for help", Screen);
        Assert.Contains("Leave", Screen);
        Engine.Frame();
        Submit(Shown("Ask for help"));
        Assert.Contains("Take these cards", Screen);
        object gift = null;
        DialogueManager.Instance.GetVariableValue("elderGift", ref gift);
        // Choosing "Ask for help" sets elderGift to 1.
        Assert.Equal(1, gift);

        // The press that closes the last line does not start the talk again.
        Press("Fire1");
        Engine.Frame();
        Assert.False(DialogueManager.Instance.hasActiveDialogue);
        Assert.DoesNotContain("Elder", Screen);

        // Options shown twice in a row replace the first ones.
        var ui = Find<UI_ShowDialogueText>();
        // The option list is shown twice without a frame between, so a leftover first set would
        // give a second "Yes".
        ui.ShowResponsOptions(new[] { "Yes" }, i => { });
        ui.ShowResponsOptions(new[] { "Yes" }, i => { });
        Engine.Frame();
        // This overload counts the items equal to "Yes" and expects exactly one.
        Assert.Single(Screen.Split('\n'), "Yes");
    }

    [Fact]
    public void LeavingTheTalkGivesNothing()
    {
        Load("Town");
        TalkToElder("Leave");
        Assert.False(DialogueManager.Instance.hasActiveDialogue);
        // The dialogue panel is gone after the talk ends.
        Assert.False(Go("DialoguePanel") != null);
        object gift = null;
        DialogueManager.Instance.GetVariableValue("elderGift", ref gift);
        // Taking "Leave" leaves elderGift at 0.
        Assert.Equal(0, gift);
    }

    [Fact]
    public void StoryVariableGivesCardsAndShowsTheObjectAfterItsDelayEachTime()
    {
        Load("Town");
        TalkToElder("Ask for help");
        var inventory = DialogueManager.Instance.cardInventory.inventory;
        // The gift adds one copy of each of the three cards at once.
        Assert.Equal(1, inventory["Poison"]);
        Assert.Equal(1, inventory["Heal ally"]);
        Assert.Equal(1, inventory["Heal party"]);
        Assert.Null(Go("Elder's Chest"));
        // The chest appears only after a delay: it is absent at once and present after 1.1
        // seconds.
        Wait(1.1f);
        GameObject chest = Go("Elder's Chest");
        Assert.NotNull(chest);

        // A second trigger waits the delay again.
        chest.SetActive(false);
        DialogueManager.Instance.SetVariable("elderGift", 2);
        Wait(0.5f);
        Assert.False(chest.activeSelf);
        Wait(0.6f);
        Assert.True(chest.activeSelf);
        // The second trigger also gives the cards again, so Poison is at 2.
        Assert.Equal(2, inventory["Poison"]);
    }

    [Fact]
    public void TeleportSavesAndPutsThePlayerOnTheTargetGate()
    {
        Load("Town");
        DialogueManager.Instance.cardInventory.AddToInventory("Poison");
        Player.position = Go("TownGate").transform.position;
        Until(() => Scene == "Forest");
        Engine.Frame();
        // Only x and z are compared, since the player's height need not match the gate's.
        Assert.Equal(Go("ForestGate").transform.position.x, Player.position.x);
        Assert.Equal(Go("ForestGate").transform.position.z, Player.position.z);
        // The Poison added before the teleport survives the scene change.
        Assert.Equal(1, DialogueManager.Instance.cardInventory.inventory["Poison"]);

        // Standing on the gate it arrived on does not send the player back.
        Wait(1);
        Assert.Equal("Forest", Scene);
        object scene = null;
        DialogueManager.Instance.GetVariableValue("currentScene", ref scene);
        // The teleport also records the new scene in the currentScene variable.
        Assert.Equal("Forest", scene);
    }

    [Fact]
    public void EncounterStartsCombatAndStaysHiddenAfterTheWin()
    {
        Load("Town");
        // The first CombatOnTrigger found is used, and its name finds it again after returning.
        string encounter = Find<CombatOnTrigger>().name;
        Vector3 at = Go(encounter).transform.position;
        Player.position = at;
        Until(() => Scene == "Combat");
        Assert.All(CombatManager.instance.enemies, e => Assert.Contains(e.name, new[] { "Slime", "Cactus Monster" }));
        // The encounter yields between 1 and 6 enemies, each a Slime or a Cactus Monster.
        Assert.InRange(CombatManager.instance.enemies.Count, 1, 6);

        // Integer division halves the total experience: for example, a total of 31 is shown as 15.
        int experience = CombatManager.instance.enemies.Sum(e => e.experienceOnDefeat) / 2;

        // W wins at once, as in the combat debug-key test.
        Key(KeyCode.W);
        Until(() => Scene == "Town");
        Engine.Frame();
        Assert.Equal(at.x, Player.position.x);
        Assert.Equal(at.z, Player.position.z);
        // After a win, the encounter's collider and renderer stay disabled.
        Assert.False(Go(encounter).GetComponent<Collider>().enabled);
        Assert.False(Go(encounter).GetComponentInChildren<Renderer>().enabled);
        Press("YButton");
        Assert.Contains("Exp: " + experience, Screen);
    }

    [Fact]
    public void InGameMenuShowsStatusAndSwitchesToCards()
    {
        Load("Town");
        Assert.Null(Go("InGameMenu"));
        Press("YButton");
        Engine.Frame();
        // Opening the menu turns off player movement, and Cancel turns it back on.
        Assert.False(Find<PlayerMovement>().interactive);
        Assert.Contains("Level: 1", Screen);
        Assert.Contains("Exp: 0", Screen);
        Assert.Contains("Hero", Screen);
        Assert.Contains("Mage", Screen);
        Click("Cards");
        // Cards replaces the status panel with the card inventory panel.
        Assert.False(Go("StatusPanel") != null);
        Assert.NotNull(Go("CardInventoryPanel"));
        Press("Cancel");
        Assert.Null(Go("InGameMenu"));
        Assert.True(Find<PlayerMovement>().interactive);
    }

    /// <summary>
    /// Entries are looked up under the named list by the card name shown on their card.
    /// </summary>
    static UI_CardInventoryEntry Entry(string list, string card) => Go(list).GetComponentsInChildren<UI_CardInventoryEntry>()
        .First(e => e.ui_card.cardNameText.text == card);

    [Fact]
    public void DeckBuildingMovesOneCardPerSubmitAndKeepsItAfterATeleport()
    {
        Load("Town");
        Press("YButton");
        Click("Cards");
        Deck deck = DialogueManager.Instance.deck;
        // Attack is unlimited in the collection, shown as "Inf", and the deck starts with 10
        // copies.
        Assert.Equal("Inf", Entry("CardContent", "Attack").inventoryCountText.text);
        Assert.Equal("10", Entry("DeckContent", "Attack").inventoryCountText.text);

        // Selecting changes nothing; each submit moves one copy.
        Select(Entry("CardContent", "Attack").ui_card.gameObject);
        Wait(0.5f);
        Assert.Equal(15, deck.cardsInDeck.Count);
        Press("Submit");
        Wait(0.5f);
        Assert.Equal(11, deck.CopiesInDeckOfCard("Attack"));
        Assert.Equal("11", Entry("DeckContent", "Attack").inventoryCountText.text);
        Assert.Equal("Inf", Entry("CardContent", "Attack").inventoryCountText.text);
        Submit(Entry("DeckContent", "Firewall").ui_card.gameObject);
        Wait(0.5f);
        // Moving the only Firewall out of the deck gives the inventory one copy.
        Assert.Equal(0, deck.CopiesInDeckOfCard("Firewall"));
        Assert.Equal(1, DialogueManager.Instance.cardInventory.inventory["Firewall"]);
        Submit(Entry("CardContent", "Firewall").ui_card.gameObject);
        Assert.Equal(1, deck.CopiesInDeckOfCard("Firewall"));
        // Moving it back takes the count to zero, and the key is removed.
        Assert.False(DialogueManager.Instance.cardInventory.inventory.ContainsKey("Firewall"));

        EventSystem.current.Click(Entry("CardContent", "Defend").ui_card.gameObject);
        // Clicking an entry shows that card in the large view.
        Assert.Equal("Defend", Find<UI_CardInventory>().largeCardView.cardNameText.text);

        Press("Cancel");
        Player.position = Go("TownGate").transform.position;
        Until(() => Scene == "Forest");
        Engine.Frame();
        // The deck change made in Town is still there in Forest.
        Assert.Equal(11, DialogueManager.Instance.deck.CopiesInDeckOfCard("Attack"));
    }

    [Fact]
    public void SaveKeepsVariablesGoldExperienceDeckAndInventoryForTheNextScene()
    {
        Load("Town");
        DialogueManager manager = DialogueManager.Instance;
        Assert.Equal(15, manager.deck.cardsInDeck.Count);
        manager.SetVariable("elderGift", 3);
        manager.SetVariable("targetTeleport", "Nowhere");
        manager.party.gold = 42;
        manager.party.potentialPartyMembers["Mage"].experience = 32;
        manager.deck.RemoveCardFromDeck("Firewall");
        manager.cardInventory.AddToInventory("Poison");
        manager.cardInventory.AddToInventory("Poison");
        manager.Save();

        Load("Forest");
        manager = DialogueManager.Instance;
        object gift = null, target = null;
        manager.GetVariableValue("elderGift", ref gift);
        manager.GetVariableValue("targetTeleport", ref target);
        Assert.Equal(3, gift);
        Assert.Equal("Nowhere", target);
        Assert.Equal(42, manager.party.gold);
        // Experience of 32 gives level 3 after the reload.
        Assert.Equal(3, manager.party.potentialPartyMembers["Mage"].level);
        Assert.Equal(0, manager.deck.CopiesInDeckOfCard("Firewall"));
        // Removing Firewall takes the deck from 15 to 14.
        Assert.Equal(14, manager.deck.cardsInDeck.Count);
        // One Poison came from the Elder's gift reaction to elderGift, two were added by hand.
        Assert.Equal(3, manager.cardInventory.inventory["Poison"]);
        // Attack is stored as -1, the value the card list shows as "Inf".
        Assert.Equal(-1, manager.cardInventory.inventory["Attack"]);
    }

    [Fact]
    public void VillagerWandersInsideItsBounds()
    {
        Load("Town");
        GameObject villager = Go("Villager");
        Vector3 home = villager.transform.position;
        float farthest = 0, fastest = 0;
        for (int i = 0; i < 400; i++)
        {
            Engine.Frame();
            Vector3 away = villager.transform.position - home;
            // The villager must stay within 4 units of its start on x and z (with 0.01 tolerance)
            // over 400 frames.
            Assert.True(System.Math.Abs(away.x) <= 4.01f && System.Math.Abs(away.z) <= 4.01f);
            farthest = Mathf.Max(farthest, away.magnitude);
            fastest = Mathf.Max(fastest, villager.GetComponent<Animator>().GetFloat("Speed"));
        }
        Assert.True(farthest > 1);
        // The animator's Speed must peak between 0.1 and 0.5, which shows walking without running.
        Assert.InRange(fastest, 0.1f, 0.5f);
    }

    [Fact]
    public void ScreenshotKeyWritesAFile()
    {
        Load("Town");
        string[] before = Directory.GetFiles(dataPath, "Screenshot_*.png");
        Key(KeyCode.P);
        string[] after = Directory.GetFiles(dataPath, "Screenshot_*.png");
        Assert.Single(after.Except(before));
        // Exactly one new file must appear under the data path, named Screenshot_ followed by 12
        // digits, an underscore, a number and .png.
        Assert.Matches(@"Screenshot_\d{12}_\d+\.png$", after.Except(before).Single());
    }
}
