/*
 * Builds each scene in code. Register maps scene names to builder methods for Engine. Each builder
 * creates GameObjects, adds components and assigns their public fields directly, so a field left
 * unset here stays at its default when the scene runs. Shared helpers build the pieces that
 * repeat: the canvas, the area layout, fades, cards, portraits, buttons and labels. Objects that
 * other components treat as prefabs are passed through Engine.MakeAsset.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// What the game's scene files would hold: each builder creates a scene's objects and wires their fields.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These keys must match the scene names used elsewhere, such as the Teleport targets set in
    /// Area and Program's default MainMenu.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Town", Town);
        Engine.RegisterScene("Forest", Forest);
        Engine.RegisterScene("Combat", Combat);
        Engine.RegisterScene("GameOver", GameOver);
    }

    public static void MainMenu()
    {
        // The buttons are children of the menu, and their click handlers are the menu's own
        // methods. The label text is what Program's click command can match.
        var menu = Obj("MainMenu", Ui(), typeof(UI_MainMenu)).GetComponent<UI_MainMenu>();
        menu.newGameButton = UiButton(menu.transform, "New Game", "New Game", menu.NewGameButtonClicked);
        menu.continueGameButton = UiButton(menu.transform, "Continue", "Continue", menu.ContinueGameButtonClicked);
    }

    public static void GameOver()
    {
        var menu = Obj("GameOverMenu", Ui(), typeof(UI_GameOverMenu)).GetComponent<UI_GameOverMenu>();
        menu.retryButton = UiButton(menu.transform, "Retry", "Retry", menu.RetryButtonClicked);
        menu.mainMenuButton = UiButton(menu.transform, "Main Menu", "Main Menu", menu.MainMenuButtonClicked);
    }

    public static void Town()
    {
        // The dialogue box comes before the player, so the Fire1 press that starts a talk does not also close its first line.
        var canvas = Ui();
        // Gives the dialogue component its panel, portrait panel and image, its text label and a
        // response-option button prefab. DialogueManager finds this component by type when a talk
        // starts.
        var dialogue = Obj("Dialogue", canvas, typeof(UI_ShowDialogueText)).GetComponent<UI_ShowDialogueText>();
        dialogue.dialoguePanel = Obj("DialoguePanel", dialogue.transform);
        dialogue.characterPortraitPanel = Obj("PortraitPanel", dialogue.dialoguePanel.transform);
        dialogue.characterPortraitImage = Obj("Portrait", dialogue.characterPortraitPanel.transform, typeof(Image)).GetComponent<Image>();
        dialogue.text = UiText(dialogue.dialoguePanel.transform, "DialogueText", "");
        // Built with no parent and no click handler. Its sizeDelta gives each response option a
        // 400x50 rect.
        dialogue.responsOptionPrefab = UiButton(null, "ResponseOption", "", null);
        dialogue.responsOptionPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 50);
        Engine.MakeAsset(dialogue.responsOptionPrefab.gameObject);
        // TownGate leads to the Forest's ForestGate. The Town encounter at (8,0,0) draws Slime and
        // Cactus Monster.
        Area(canvas, "TownGate", "Forest", "ForestGate", new Vector3(8, 0, 0), "Slime", "Cactus Monster");

        // Gets a solid (non-trigger) 1x2x1 box. Its knot "elder" is what
        // NPC_Dialogue.StartDialogue passes to DialogueManager.
        var elder = Obj("Elder", null, typeof(BoxCollider), typeof(NPC_Dialogue));
        elder.transform.position = new Vector3(0, 0, 2);
        Box(elder, false);
        elder.GetComponent<NPC_Dialogue>().knot = "elder";

        // Has no components of its own. It is referenced only by the activation entry below.
        var chest = Obj("Elder's Chest", null);
        chest.transform.position = new Vector3(2, 0, 3);

        var villager = Obj("Villager", null, typeof(NavMeshAgent), typeof(Animator), typeof(AI_MoveToLocation), typeof(AI_WanderWithinRange));
        villager.transform.position = new Vector3(-6, 0, -6);
        villager.GetComponent<AI_WanderWithinRange>().bounds = new Vector3(4, 0, 4);

        // Both components are given the same story variable name, elderGift. The three card names
        // and the chest with its 1f value are the data they act on.
        var gift = Obj("ElderGift", null, typeof(AddCardsToInventoryOnVariableChange), typeof(ActivateGameObjectsOnVariableChange));
        var cards = gift.GetComponent<AddCardsToInventoryOnVariableChange>();
        cards.variableToObserve = "elderGift";
        cards.cardsToAdd = new[] { "Poison", "Heal ally", "Heal party" };
        var show = gift.GetComponent<ActivateGameObjectsOnVariableChange>();
        show.variableToObserve = "elderGift";
        show.objectsToActivate = new[] { new GameObjectToActivate(chest, 1f) };

        Obj("Screenshot", null, typeof(CreateScreenshot));
    }

    public static void Forest()
    {
        // Mirrors the Town gate: ForestGate leads back to Town's TownGate. The forest encounter at
        // (-8,0,4) draws Carnivorous Plant and Forest Golem.
        Area(Ui(), "ForestGate", "Town", "TownGate", new Vector3(-8, 0, 4), "Carnivorous Plant", "Forest Golem");
    }

    // Ground, player, the gate, an encounter, the fade and the in-game menu of an area.
    static void Area(Transform canvas, string gateName, string sceneToLoad, string targetGate, Vector3 encounterAt, params string[] enemies)
    {
        // The ground is a 30x1x30 box centered half a unit down. Its top face sits at y = 0, and
        // it spans -15 to 15 on x and z.
        var ground = Obj("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(30, 1, 30);

        var player = Obj("Player", null, typeof(Animator), typeof(CharacterController), typeof(PlayerMovement));
        // The Player tag is what Program's goto command looks up.
        player.tag = "Player";
        var animator = player.GetComponent<Animator>();
        // Root motion is driven by the Speed parameter with a speed of 3. The character controller
        // is 2 units tall with radius 0.3.
        animator.applyRootMotion = true;
        animator.rootMotionParameter = "Speed";
        animator.rootMotionSpeed = 3f;
        var controller = player.GetComponent<CharacterController>();
        controller.radius = 0.3f;
        controller.height = 2f;

        // Both areas place their gate at (0,0,-10). targetTeleportName names the gate object in
        // the scene being loaded.
        var gate = Obj(gateName, null, typeof(BoxCollider), typeof(Teleport));
        gate.transform.position = new Vector3(0, 0, -10);
        Box(gate, true);
        gate.GetComponent<Teleport>().sceneToLoad = sceneToLoad;
        gate.GetComponent<Teleport>().targetTeleportName = targetGate;

        var encounter = Obj("Encounter", null, typeof(BoxCollider), typeof(CombatOnTrigger));
        encounter.transform.position = encounterAt;
        Box(encounter, true);
        encounter.GetComponent<CombatOnTrigger>().enemyTypeNames = enemies;
        // Adds a child named after the first enemy, for example "Slime Nest", so enemies needs at
        // least one name.
        Obj(enemies[0] + " Nest", encounter.transform, typeof(Renderer));

        Fade(canvas);

        var manager = Obj("MenuManager", canvas, typeof(UI_MenuManager)).GetComponent<UI_MenuManager>();
        var menu = Obj("InGameMenu", canvas, typeof(UI_InGameMenu)).GetComponent<UI_InGameMenu>();
        manager.inGameMenu = menu.gameObject;
        // The same Status button object is the first button of both the in-game menu and its
        // manager.
        menu.firstButton = manager.firstButton = UiButton(menu.transform, "Status", "Status", menu.ShowStatusPanel).gameObject;
        var cardsButton = UiButton(menu.transform, "Cards", "Cards", menu.ShowCardInventoryPanel).gameObject;

        var status = Obj("StatusPanel", menu.transform, typeof(UI_StatusPanel)).GetComponent<UI_StatusPanel>();
        // Builds two status slots, matching the two current members Party starts with. Neither
        // slot gets a level-up label.
        status.characterSlots = new[] { Portrait(status.transform, "Member1", false), Portrait(status.transform, "Member2", false) };
        menu.statusPanel = status.gameObject;

        var inventory = Obj("CardInventoryPanel", menu.transform, typeof(UI_CardInventory)).GetComponent<UI_CardInventory>();
        menu.cardInventoryPanel = inventory.gameObject;
        inventory.cardContentView = Obj("CardContent", inventory.transform);
        inventory.deckContentView = Obj("DeckContent", inventory.transform);
        // The Cards button serves as the inventory's fallback selection.
        inventory.firstButtonFallback = cardsButton;
        inventory.largeCardView = Card(inventory.transform, "LargeCard");
        // The card entry prefab has no parent. A count label and a clickable card (with Button and
        // EventTrigger) are built under it.
        var entry = Engine.MakeAsset(Obj("CardEntry", null, typeof(UI_CardInventoryEntry))).GetComponent<UI_CardInventoryEntry>();
        entry.inventoryCountText = UiText(entry.transform, "Count", "");
        entry.ui_card = Card(entry.transform, "Card", typeof(Button), typeof(EventTrigger));
        inventory.uiCardInventoryEntryPrefab = entry;
    }

    public static void Combat()
    {
        var manager = Obj("CombatManager", null, typeof(AudioSource), typeof(CombatManager)).GetComponent<CombatManager>();
        manager.debugMode = true;
        var canvas = Ui();
        // This fade is also handed to the combat manager as fadeImage.
        manager.fadeImage = Fade(canvas);

        var camera = Obj("Main Camera", null, typeof(Camera));
        // The MainCamera tag lets Camera.main resolve to this camera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1.5f, -8);

        // The enemy prefab's Button becomes visuals.button. SelectionManager adds its targeting
        // listeners to that button through EnemyController's lookup.
        var enemy = Engine.MakeAsset(Obj("Enemy", null, typeof(Animator), typeof(Button), typeof(EnemyVisuals), typeof(AI_PlayRandomCard)));
        var visuals = enemy.GetComponent<EnemyVisuals>();
        visuals.button = enemy.GetComponent<Button>();
        visuals.castFXPrefab = Engine.MakeAsset(new GameObject("CastFX"));
        // EnemyController clones this prefab once per enemy in its Start.
        Obj("Enemies", null, typeof(EnemyController)).GetComponent<EnemyController>().enemyPrefab = visuals;

        var party = Obj("Party", canvas, typeof(UI_FriendlyStats)).GetComponent<UI_FriendlyStats>();
        // Builds four friendly slots. Each slot's Button is what SelectionManager uses to target
        // allies.
        party.friendlySlots = new UI_Friendly[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Obj("Slot" + (i + 1), party.transform, typeof(CanvasGroup), typeof(Button), typeof(UI_Friendly)).GetComponent<UI_Friendly>();
            // x = -450 + i*300 gives -450, -150, 150 and 450, all at y -400 in the canvas's local
            // space.
            slot.transform.localPosition = new Vector3(-450 + i * 300, -400, 0);
            slot.actorNameLabel = UiText(slot.transform, "Name", "");
            slot.hitPointsLabel = UiText(slot.transform, "HitPoints", "");
            slot.characterPortrait = Obj("Portrait", slot.transform, typeof(Image)).GetComponent<Image>();
            party.friendlySlots[i] = slot;
        }

        // The enemy stat prefab carries two labels. UI_EnemyStats receives it as
        // ui_enemyStatPrefab.
        var stat = Engine.MakeAsset(Obj("EnemyStat", null, typeof(RectTransform), typeof(UI_EnemyStat))).GetComponent<UI_EnemyStat>();
        stat.cardsInHandLabel = UiText(stat.transform, "Cards", "");
        stat.hitpointsLabel = UiText(stat.transform, "HitPoints", "");
        Obj("EnemyStats", canvas, typeof(UI_EnemyStats)).GetComponent<UI_EnemyStats>().ui_enemyStatPrefab = stat;

        var hand = Obj("Hand", canvas, typeof(RectTransform), typeof(UI_Hand)).GetComponent<UI_Hand>();
        // Makes a 1200x300 hand area placed 250 units down in the canvas's local space.
        hand.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 300);
        hand.transform.localPosition = new Vector3(0, -250, 0);
        hand.zoomedCardLocation = Obj("ZoomedCardLocation", canvas).transform;
        hand.cardPrefab = Card(null, "Card", typeof(Button), typeof(EventTrigger));
        Engine.MakeAsset(hand.cardPrefab.gameObject);
        var card = hand.cardPrefab;
        // Wires the prefab's own components: a click plays the card, Select and Deselect report
        // focus changes, and Cancel calls OnBetterLookAtCard.
        card.GetComponent<Button>().onClick.AddListener(card.PlayCard);
        var trigger = card.GetComponent<EventTrigger>();
        On(trigger, EventTriggerType.Select, d => card.OnCardBecameSelected());
        On(trigger, EventTriggerType.Deselect, d => card.OnCardBecameDeselected());
        On(trigger, EventTriggerType.Cancel, d => card.OnBetterLookAtCard());

        var library = Obj("Library", canvas, typeof(Text), typeof(UI_Library));
        library.GetComponent<UI_Library>().libraryText = library.GetComponent<Text>();
        Obj("ActionName", canvas, typeof(Text), typeof(UI_ActionName));
        Obj("DebugEnemyStats", canvas, typeof(Text), typeof(UI_Debug_EnemyStats));
        Obj("DebugFriendlyStats", canvas, typeof(Text), typeof(UI_Debug_FriendlyStats));

        // The manager gets the hand, which it disables while a target is picked, and the arrow it
        // shows meanwhile.
        var selection = Obj("SelectionManager", null, typeof(SelectionManager)).GetComponent<SelectionManager>();
        selection.hand = hand;
        selection.selectionArrow = Obj("SelectionArrow", canvas, typeof(Image), typeof(UI_SelectionArrow)).GetComponent<UI_SelectionArrow>();

        var sfx = Obj("SFX", null, typeof(SFX_Manager)).GetComponent<SFX_Manager>();
        sfx.SfxCamera2D = Obj("SfxCamera2D", null, typeof(Camera), typeof(UI_SFX_Camera)).GetComponent<Camera>();

        var end = Obj("CombatEnd", canvas, typeof(CombatEndController)).GetComponent<CombatEndController>();
        end.combatEndPanel = Obj("CombatEndPanel", end.transform);
        end.characterPortraits = new UI_VictoryCharacterPortrait[4];
        // Builds four victory portraits, each with a level-up label, unlike the two status slots.
        for (int i = 0; i < 4; i++)
            end.characterPortraits[i] = Portrait(end.combatEndPanel.transform, "Victory" + (i + 1), true);
        end.goldFoundLabel = UiText(end.combatEndPanel.transform, "GoldFound", "");
        end.partyGoldLabel = UiText(end.combatEndPanel.transform, "PartyGold", "");
    }

    // The event system and a 1920x1080 canvas whose children stand at screen positions.
    static Transform Ui()
    {
        // Each call adds a new EventSystem as well as a canvas. Every builder calls Ui exactly
        // once.
        Obj("EventSystem", null, typeof(EventSystem));
        var canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas)).GetComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(1920, 1080);
        // Placing the 1920x1080 canvas at (960,540) puts its center in the middle of that screen
        // size.
        canvas.position = new Vector3(960, 540, 0);
        return canvas;
    }

    static UI_Fade Fade(Transform canvas)
    {
        var fade = Obj("Fade", canvas, typeof(Image), typeof(CanvasGroup), typeof(UI_Fade));
        // Alpha 0 starts the fade fully transparent.
        fade.GetComponent<CanvasGroup>().alpha = 0;
        return fade.GetComponent<UI_Fade>();
    }

    static UI_Card Card(Transform parent, string name, params Type[] more)
    {
        // Every card gets Image, CanvasGroup and UI_Card. Extra types such as Button and
        // EventTrigger are added afterwards, one by one.
        var types = new Type[] { typeof(Image), typeof(CanvasGroup), typeof(UI_Card) };
        var card = Obj(name, parent, types).GetComponent<UI_Card>();
        foreach (var type in more) card.gameObject.AddComponent(type);
        card.cardNameText = UiText(card.transform, "Name", "");
        card.actionPointCostText = UiText(card.transform, "Cost", "");
        card.cardText = UiText(card.transform, "Text", "");
        card.cardNumberText = UiText(card.transform, "Number", "");
        card.maxInDeckText = UiText(card.transform, "MaxInDeck", "");
        card.cardImage = Obj("CardImage", card.transform, typeof(Image)).GetComponent<Image>();
        return card;
    }

    static UI_VictoryCharacterPortrait Portrait(Transform parent, string name, bool levelUp)
    {
        var p = Obj(name, parent, typeof(UI_VictoryCharacterPortrait)).GetComponent<UI_VictoryCharacterPortrait>();
        p.characterPortrait = Obj("Portrait", p.transform, typeof(Image)).GetComponent<Image>();
        p.nameLabel = UiText(p.transform, "Name", "");
        p.levelLabel = UiText(p.transform, "Level", "");
        p.experienceLabel = UiText(p.transform, "Experience", "");
        p.experienceToNextLevelLabel = UiText(p.transform, "NextLevel", "");
        p.attributesLabel = UiText(p.transform, "Attributes", "");
        // Only portraits built with levelUp get this label. For the others, levelupLabel stays
        // null.
        if (levelUp)
            p.levelupLabel = UiText(p.transform, "LevelUp", "Level up!");
        return p;
    }

    static void Box(GameObject go, bool trigger)
    {
        var box = go.GetComponent<BoxCollider>();
        // Centering 1 unit up makes a height-2 box span y 0 to 2, resting on the ground's top
        // face. Triggers are 2x2x2 and solid boxes 1x2x1.
        box.center = new Vector3(0, 1, 0);
        box.size = trigger ? new Vector3(2, 2, 2) : new Vector3(1, 2, 1);
        box.isTrigger = trigger;
    }

    static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> action)
    {
        // Each call appends a new entry, so two calls for one event type give two entries.
        var entry = new EventTrigger.Entry();
        entry.eventID = id;
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static Text UiText(Transform parent, string name, string text)
    {
        var label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button UiButton(Transform parent, string name, string label, UnityAction onClick)
    {
        var button = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        // The label child is always named Text. Its visible text is what Program's click and
        // select lookup can match.
        UiText(button.transform, "Text", label);
        // A null onClick leaves the button without listeners, as for the response-option prefab.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }
}
