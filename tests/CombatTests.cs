/*
 * Runs the Combat scene through the shared harness and checks its behaviour. Each test sets up a
 * fight with Fight, then changes stats or hands directly, or plays through input. The input path
 * selects a hand card, presses Submit to pick a target and presses Submit again to play. Card
 * effects are also checked alone by calling a card's immediateEffect through Cast. The test waits
 * on turn state with Until and reads results from actors, labels and the CanvasGroup alpha of
 * cards and slots. Console output goes to a buffer for each test, and Dispose rejects any logged
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Drives the Combat scene as the example builds it. Every test also fails when a script logs an
/// exception, since the engine logs those and goes on.
/// </summary>
public class CombatTests : GameTest, IDisposable
{
    /// <summary>
    /// The real console is kept so that Dispose can restore it after the redirect in the
    /// constructor.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own log.
    /// </summary>
    public CombatTests() => Console.SetOut(log);

    public void Dispose()
    {
        Console.SetOut(console);
        // The engine logs script exceptions and carries on, so this check is what fails a test for
        // them.
        Assert.DoesNotContain("Exception:", log.ToString());
    }

    static CombatManager Combat => CombatManager.instance;
    /// <summary>
    /// Friendlies are indexed by position: slot 0 is expected to be the Hero and slot 1 the Mage,
    /// as the turn-order test's names confirm.
    /// </summary>
    static CombatActor Hero => Combat.friendlies[0];
    static CombatActor Mage => Combat.friendlies[1];
    static CombatActor Enemy(int i = 0) => Combat.enemies[i];

    static void Fight(params string[] enemies)
    {
        // The setup must be stored before the scene loads, because the scene reads it while it
        // starts.
        CombatManager.combatSetup = new CombatSetup(enemies);
        Load("Combat");
    }

    static CardData Card(string name) => FriendlyCards.CardCloneByName(name);

    // Puts the card on top of the party's shared library and draws it.
    static CardData Give(string name)
    {
        var card = Card(name);
        // Index 0 puts the card on top, so DrawCard takes this exact instance and callers can set
        // its target afterwards.
        Hero.library.Insert(0, card);
        Hero.DrawCard();
        return card;
    }

    static void Cast(CombatActor actor, CardData card, CombatActor target = null)
    {
        card.target = target;
        // This calls the effect directly, without Combat.PlayCard, so the turn, the animations and
        // the hand are left out.
        card.immediateEffect(actor, card);
    }

    /// <summary>
    /// This collects every UI_Card in the scene, whatever its owner.
    /// </summary>
    static UI_Card[] HandCards => Engine.Objects.Select(g => g.GetComponent<UI_Card>()).Where(c => c != null).ToArray();
    static UI_Card InHand(string name) => HandCards.First(c => c.cardNameText.text == name);
    static float Alpha(Component c) => Alpha(c.gameObject);
    /// <summary>
    /// An alpha of 1 marks a card or slot as usable and 0.5 as not, as the hand and slot assertions
    /// expect.
    /// </summary>
    static float Alpha(GameObject g) => g.GetComponent<CanvasGroup>().alpha;
    static string Label(string name) => Go(name).GetComponent<Text>().text;
    /// <summary>
    /// This matches whole lines only, so "Gold: 0" does not match "Party Gold: 0".
    /// </summary>
    static bool Shows(string line) => Screen.Split('\n').Contains(line);

    // Until the actor waits for its card, then two frames more for the hand to select its new card.
    static void TurnOf(CombatActor actor)
    {
        Until(() => Combat.currentActor == actor && !actor.hasActed);
        Wait(0.1f);
    }

    // Plays the party's turns, an Attack where one is playable, its target the first offered.
    static void PlayPartyTurns()
    {
        while (true)
        {
            // The wait ends either when combat ends or when a living party member's turn has not
            // yet been played.
            Until(() => !Combat.combatActive || Combat.friendlies.Contains(Combat.currentActor) && !Combat.currentActor.hasActed);
            if (!Combat.combatActive)
                return;
            var actor = Combat.currentActor;
            Wait(0.1f);
            // OrderBy on a bool puts false first, so playable Attack cards lead. First throws if
            // no card has full alpha.
            var card = HandCards.Where(c => Alpha(c) == 1).OrderBy(c => c.cardNameText.text != "Attack").First();
            EventSystem.current.SetSelectedGameObject(card.gameObject);
            // The first Submit chooses the card and moves the selection to a target. The second
            // Submit plays it on that target.
            Press("Submit");
            Press("Submit");
            // The one-second limit makes a play that never happens fail quickly instead of after
            // the default 30 seconds.
            Until(() => actor.hasActed, 1);
        }
    }

    static CardData NextCardOf(CombatActor actor)
    {
        CardData played = null;
        // The handler records each play, but Until returns at the first one, so the result is the
        // next card played.
        actor.OnPlayCard += (a, c) => played = c;
        Until(() => played != null);
        return played;
    }

    [Fact]
    public void RoundsRunInSpeedOrderUntilTheEnemyIsDown()
    {
        Fight("Slime");
        Mage.Speed = 6;
        Hero.Speed = 4;
        var turns = new List<string>();
        // The event can pass null, and null is not a turn, so it is filtered out.
        Combat.OnCombatActorChanged += a => { if (a != null) turns.Add(a.name); };
        PlayPartyTurns();
        // With speeds of 6 and 4, the expected order has the Mage first and the Hero after the
        // Slime.
        Assert.Equal(new[] { "Mage", "Slime", "Hero" }, turns.Take(3));
        Assert.False(Enemy().isAlive);
        Until(() => Go("CombatEndPanel") != null);
    }

    [Fact]
    public void AnActorWithAnEmptyLibraryReshufflesInsteadOfActing()
    {
        Fight("Slime");
        // Speed 9 makes the Slime act first, so its empty library is handled before any party
        // turn.
        Enemy().Speed = 9;
        Enemy().library.Clear();
        Until(() => Enemy().library.Count > 0);
        // After the reshuffle, the library holds 7 cards and the hand holds 1.
        Assert.Equal(7, Enemy().library.Count);
        Assert.Single(Enemy().hand);
        Assert.Equal("Slime shuffles library.", Label("ActionName"));
    }

    [Fact]
    public void HandShowsTheCards_SelectedZooms_AttackAsksForATargetThenHits()
    {
        Fight("Slime");
        Give("Firewall");
        Give("Attack");
        Mage.Speed = 9;
        // The hand is the Mage's, and Firewall shows at half alpha because the Mage may not play
        // it.
        TurnOf(Mage);
        Assert.Equal(Mage.hand.Count, HandCards.Length);
        var attack = InHand("Attack");
        Assert.Equal(1f, Alpha(attack));
        Assert.Equal(0.5f, Alpha(InHand("Firewall")));
        EventSystem.current.SetSelectedGameObject(attack.gameObject);
        Wait(0.2f);
        // A selected card zooms to 0.35 scale, and Cancel lets it return to 1.
        Assert.Equal(0.35f, attack.transform.localScale.x, 3);
        Press("Cancel");
        Wait(0.6f);
        Assert.Equal(1f, attack.transform.localScale.x, 3);

        Press("Submit");
        Assert.Same(Go("Slime"), EventSystem.current.currentSelectedGameObject);
        // While a target is being chosen, no hand card can be pressed.
        Assert.All(HandCards, c => Assert.False(c.GetComponent<Button>().interactable));
        Press("Submit");
        // The Slime's 5 hit points lose an attack of 5 less its defense of 2, which leaves 2.
        Assert.Equal(5 - (5 - 2), Enemy().RemainingHitPoints);
    }

    [Fact]
    public void FirewallHitsEveryEnemy_EarthquakeEveryFriendly_HealsMend()
    {
        Fight("Slime", "Cactus Monster");
        Hero.Magic = 10;
        Cast(Hero, Card("Firewall"));
        // With Magic 10, Firewall takes 2 from each enemy: Slime 5 goes to 3 and Cactus Monster 10
        // goes to 8.
        Assert.Equal(new[] { 5 - 2, 10 - 2 }, Combat.enemies.Select(e => e.RemainingHitPoints));
        Enemy(1).Magic = 18;
        Cast(Enemy(1), EnemyCards.CardCloneByName("Earthquake"));
        Assert.Equal(new[] { 10 - 8, 10 - 8 }, Combat.friendlies.Select(f => f.RemainingHitPoints));
        Cast(Mage, Card("Heal ally"), Hero);
        // Heal ally restores 7 to the Hero's 2.
        Assert.Equal(2 + 7, Hero.RemainingHitPoints);
        Cast(Mage, Card("Heal party"));
        // Heal party adds 5 to each: the Hero's 9 stops at the 10 maximum and the Mage goes from 2
        // to 7.
        Assert.Equal(new[] { 10, 2 + 5 }, Combat.friendlies.Select(f => f.RemainingHitPoints));
    }

    [Fact]
    public void PoisonKillsAtTheStartOfTheTargetsTurn_AndTheFightGoesOn()
    {
        Fight("Slime", "Cactus Monster");
        Enemy().Speed = 9;
        Hero.Magic = 10;
        Cast(Hero, Card("Poison"), Enemy());
        // Poison does no damage at cast time. The damage comes later, at the start of the Slime's
        // turn.
        Assert.Equal(5, Enemy().RemainingHitPoints);
        Until(() => !Enemy().isAlive);
        Until(() => Combat.currentActor == Hero);
        // The Cactus Monster is still alive, so the Slime's death does not end combat.
        Assert.True(Combat.combatActive);
    }

    [Fact]
    public void DefendAndShatterArmorAreUndoneWhenTheyRunOut()
    {
        Fight("Slime");
        Cast(Hero, Card("Defend"));
        Cast(Hero, Card("Shatter armor"), Enemy());
        for (int turn = 1; turn <= 3; turn++)
        {
            // Defend raises the Hero's defense of 5 to 7.5, and Shatter armor lowers the Slime's 2
            // to 1, for three ticks.
            Assert.Equal(5 * 1.5f, Hero.Defense, 3);
            Assert.Equal(2 * 0.5f, Enemy().Defense, 3);
            Hero.PerformEffectsOverTime();
            Enemy().PerformEffectsOverTime();
        }
        // After the third tick, both effects expire, their stat changes are reversed and the
        // effect lists are empty.
        Assert.Equal(5f, Hero.Defense, 3);
        Assert.Equal(2f, Enemy().Defense, 3);
        Assert.Empty(Hero.effectsOverTime);
        Assert.Empty(Enemy().effectsOverTime);
    }

    [Fact]
    public void TheEnemyPlaysACardAtALivingPartyMemberOnItsTurn()
    {
        Fight("Slime");
        Enemy().Speed = 9;
        Hero.Die();
        // With the Hero dead, the only living target left is the Mage.
        Assert.Same(Mage, NextCardOf(Enemy()).target);
        Assert.Single(Enemy().hand);
    }

    [Fact]
    public void DisplaysShowSlotsEnemyStatsLibraryActionsAndEffects()
    {
        Fight("Slime");
        Enemy().Speed = 9;
        Hero.Speed = 8;
        // The short wait lets the labels refresh after the speed changes.
        Wait(0.05f);
        var slot = Go("Hero").GetComponent<UI_Friendly>();
        Assert.Equal("<B>Hero</B>", slot.actorNameLabel.text);
        Assert.Equal("10 / 10", slot.hitPointsLabel.text);
        var stat = Find<UI_EnemyStat>();
        // The label shows the Slime's hand count of 1 out of 6.
        Assert.Equal("1 cards/6", stat.cardsInHandLabel.text);
        Assert.Equal("5/5", stat.hitpointsLabel.text);
        Assert.Equal("13 cards", Label("Library"));
        Assert.Contains("<B>Slime:</B> Atk: 6 Def: 2 Mag: 5 MDef: 5 Spd: 9", Label("DebugEnemyStats"));
        Assert.Contains("<B>Hero:</B> Atk: 5 Def: 5 Mag: 5 MDef: 5 Spd: 8", Label("DebugFriendlyStats"));

        var played = NextCardOf(Enemy());
        Assert.Equal(played.name, Label("ActionName"));
        var animator = Go("Slime").GetComponent<Animator>();
        Assert.True(animator.GetBool(played.cardType == CardData.CardType.Spell ? "Cast" : "PhysicalAttack"));

        TurnOf(Hero);
        Assert.Equal(1f, Alpha(slot));
        Assert.Equal(0.5f, Alpha(Go("Mage")));
        var attack = Give("Attack");
        attack.target = Enemy();
        Combat.PlayCard(Hero, attack);
        Assert.True(animator.GetBool("TakeDamage"));
        // The played card's effect is instantiated under SFX, and Unity's "(Clone)" suffix ends
        // its name.
        Assert.Equal("Attack_3D_IE(Clone)", Go("SFX").transform.GetChild(0).name);
    }

    [Fact]
    public void VictoryShowsPaysSavesAndGoesBack_Fire1SkipsTheWaits()
    {
        Fight("Slime", "Cactus Monster");
        CombatManager.combatSetup.sceneToLoad = "Forest";
        foreach (var enemy in Combat.enemies)
            enemy.Die();
        Until(() => Go("CombatEndPanel") != null);
        // Gold is first shown as the fight's reward. Fire1 then skips ahead to the party total and
        // to the experience.
        Assert.True(Shows("Gold: 30") && Shows("Party Gold: 0"));
        Assert.False(Shows("Level up!"));
        Press("Fire1");
        Assert.True(Shows("Gold: 0") && Shows("Party Gold: 30"));
        // The experience test shows that 11 experience already reaches level 2, so 15 does too.
        Assert.True(Shows("Exp: 15") && Shows("Level: 2") && Shows("Level up!"));
        Press("Fire1");
        Wait(1);
        // The scene set in sceneToLoad is loaded after the second Fire1.
        Assert.Equal("Forest", Scene);
        Assert.True(PlayerPrefs.HasKey("storySave"));
        Assert.Equal(30, DialogueManager.Instance.party.gold);
        Assert.Equal(15, DialogueManager.Instance.party.potentialPartyMembers["Mage"].experience);
    }

    [Fact]
    public void LosingLeadsToGameOver_RetryFightsAgain_MainMenuGoesBack()
    {
        Fight("Slime");
        foreach (var friendly in Combat.friendlies)
            friendly.Die();
        Until(() => Scene == "GameOver");
        Click("Retry");
        Assert.Equal("Combat", Scene);
        // The same enemies fight again: only the new fight's action name shows their shuffle.
        Engine.Frame();
        // ShuffleDeck sets the action label again, so a label left from the previous fight's
        // objects cannot pass.
        Enemy().ShuffleDeck();
        Assert.Equal("Slime shuffles library.", Label("ActionName"));
        // No message about a coroutine that couldn't be started may appear in the log after the
        // reload.
        Assert.DoesNotContain("couldn't be started", log.ToString());
        Load("GameOver");
        Click("Main Menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void DebugKeys_WWinsAndLLosesAtOnce()
    {
        Fight("Slime");
        Key(KeyCode.W);
        Assert.NotNull(Go("CombatEndPanel"));
        // Reloading uses the same combatSetup as before, because Fight left it set.
        Load("Combat");
        Key(KeyCode.L);
        Wait(1);
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void Damage_PhysicalLessDefense_SpellLessMagicDefense_NeverBelowZero()
    {
        Fight("Slime");
        Hero.Defense = 1;
        Enemy().Magic = 9;
        Cast(Enemy(), EnemyCards.CardCloneByName("Attack"), Hero);
        // Physical: the Slime's attack of 6 less the Hero's defense of 1 is 5, so 10 goes to 5.
        Assert.Equal(10 - (6 - 1), Hero.RemainingHitPoints);
        Cast(Enemy(), EnemyCards.CardCloneByName("Fire"), Hero);
        // Spell: magic 9 less the Hero's magic defense of 5 is 4, so 5 goes to 1.
        Assert.Equal(5 - (9 - 5), Hero.RemainingHitPoints);
        Hero.TakeDamage(3, CardData.CardType.Spell);
        // A spell of 3 against magic defense 5 would be negative, so it deals 0 and the Hero keeps
        // 1.
        Assert.Equal(1, Hero.RemainingHitPoints);
    }

    [Fact]
    public void EffectsOverTime_TickEachTurn_AndASecondCastExtendsRatherThanStacks()
    {
        Fight("Cactus Monster");
        Hero.Magic = 7;
        var poison = Card("Poison");
        Cast(Hero, poison, Enemy());
        Cast(Hero, poison, Enemy());
        var effect = Assert.Single(Enemy().effectsOverTime);
        // The second cast adds its 3 turns to the existing effect instead of adding a second
        // effect, which gives 6.
        Assert.Equal(6, effect.remainingTurns);
        Enemy().PerformEffectsOverTime();
        Enemy().PerformEffectsOverTime();
        // Each tick deals magic 7 less magic defense 5, which is 2. Two ticks take the Cactus
        // Monster from 10 to 6.
        Assert.Equal(10 - 2 * (7 - 5), Enemy().RemainingHitPoints);
        Assert.Equal(4, effect.remainingTurns);
    }

    [Fact]
    public void CanPlayCard_NeedsTheCurrentLivingActorOfTheCardsElement()
    {
        Fight("Slime");
        var firewall = Card("Firewall");
        Combat.currentActor = Mage;
        // The Mage is the current actor, but Firewall is not of its element.
        Assert.False(Mage.CanPlayCard(firewall));
        Assert.True(Mage.CanPlayCard(Card("Attack")));
        // The Hero has the right element, but it is not the Hero's turn.
        Assert.False(Hero.CanPlayCard(firewall));
        Combat.currentActor = Hero;
        Assert.True(Hero.CanPlayCard(firewall));
        Hero.Die();
        // A dead actor cannot play, even on its own turn.
        Assert.False(Hero.CanPlayCard(firewall));
    }

    [Fact]
    public void Experience_11_ReachesLevel2_StatsTimes1Point2()
    {
        var character = new StatsBasedCharacter();
        character.AddExperience(10);
        Assert.Equal(1, character.level);
        character.AddExperience(1);
        Assert.Equal(2, character.level);
        // Crossing the 10-experience threshold multiplies each base stat of 5 by 1.2, which gives
        // 6.
        Assert.Equal(5 * 1.2f, character.currAtk, 3);
        Assert.Equal(5 * 1.2f, character.currSpd, 3);
    }
}
