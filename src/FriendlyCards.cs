/*
 * Builds the player's card catalogue lazily on first access and returns copies of those prototypes
 * by name. FillCardPrototypes creates each CardData with its targeting, element, numbers and
 * action delegates. It then numbers the cards by list position and indexes them by name.
 * CardCloneByName returns the Clone of the matching prototype rather than the stored object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/*
OBJETIVO 
Esta clase describe un conjunto de cartas que los personajes del jugador pueden utilizar
 */
public static class FriendlyCards
{
    /// <summary>
    /// Stays null until first use; the list and the dictionary are always built together by
    /// FillCardPrototypes.
    /// </summary>
    private static List<CardData> _cardPrototypes;
    private static Dictionary<string, CardData> _cardByNameDictionary;

    /// <summary>
    /// Reading this property builds the catalogue if needed, so callers make no separate
    /// initialization call.
    /// </summary>
    public static List<CardData> CardPrototypes
    {
        get
        {
            if( _cardPrototypes == null )
            {
                FillCardPrototypes();
            }
            return _cardPrototypes;
        }
    }

    private static void FillCardPrototypes()
    {
        // Starts a new list, so every call rebuilds all cards from scratch.
        _cardPrototypes = new List<CardData>();
        CardData newCard;

        newCard = new CardData( "Attack", "Attack with your default weapon", CardData.TargetType.Enemy, CardData.Element.None, 1, -1, 0, CardActions.AttackTarget, null, 0, CardData.CardType.PhysicalAttack );
        _cardPrototypes.Add( newCard );

        //  HACE DAÑO  //////////////////////////////////////////////////
        newCard = new CardData( "Poison", "Poison one enemy. Deals damage over time.", CardData.TargetType.Enemy, CardData.Element.None, 1, 3, 2, CardActions.AddEffectOverTimeToEnemy, CardActions.DoDamageToSpecificEnemy, 3, CardData.CardType.Spell );
        _cardPrototypes.Add( newCard );

        //  HACE DAÑO  //////////////////////////////////////////////////
        newCard = new CardData( "Firewall", "Deals fire damage to all enemies.", CardData.TargetType.AllEnemies, CardData.Element.Fire, 2, 3, 2, ( CombatActor actor, CardData card ) => CardActions.DoDamageToAllEnemies( actor, card, 0.75f ), null, 0, CardData.CardType.Spell );
        _cardPrototypes.Add( newCard );

        //  CURA  //////////////////////////////////////////////////
        newCard = new CardData( "Heal party", "Heals all party members for 25% of max hitpoints.", CardData.TargetType.AllFriendlies, CardData.Element.Water, 2, 3, 2, ( CombatActor actor, CardData card ) => CardActions.HealAll( actor, card, 0.5f ), null, 0, CardData.CardType.Spell );
        _cardPrototypes.Add( newCard );

        newCard = new CardData( "Heal ally", "Heals one party members for 50% of max hitpoints.", CardData.TargetType.Friendly, CardData.Element.Water, 2, 3, 2, ( CombatActor actor, CardData card ) => CardActions.Heal( actor, card, 0.75f ), null, 0, CardData.CardType.Spell );
        _cardPrototypes.Add( newCard );

        //  INCREASE STAT  //////////////////////////////////////////////////
        newCard = new CardData( "Defend", "Increases defence for three turns.", CardData.TargetType.Self, CardData.Element.None, 2, -1, 2, ( CombatActor actor, CardData card ) => CardActions.IncreaseOwnDefense( actor, card, 1.5f ), CardActions.Skip, 3, CardData.CardType.Spell );
        // The end factor undoes the start factor arithmetically, since 1.5 × 2/3 = 1.
        newCard.OnEndEffectOverTime = ( CombatActor actor, CardData card ) => CardActions.IncreaseOwnDefense( actor, card, 2f / 3f );
        _cardPrototypes.Add( newCard );

        //  DECREASE STAT  //////////////////////////////////////////////////
        newCard = new CardData( "Shatter armor", "Decreases defense for three turns.", CardData.TargetType.Enemy, CardData.Element.Air, 2, 3, 2, ( CombatActor actor, CardData card ) => CardActions.DecreaseEnemyDefense( actor, card, 0.5f ), CardActions.Skip, 3, CardData.CardType.Spell );
        // Same pairing as Defend: 0.5 × 2 = 1.
        newCard.OnEndEffectOverTime = ( CombatActor actor, CardData card ) => CardActions.DecreaseEnemyDefense( actor, card, 2f );


        _cardPrototypes.Add( newCard );

        // Numbers follow insertion order, so Attack gets 0 and Shatter armor gets 6; reordering
        // the Add calls changes every later number.
        AssignCardNumbers();

        AssignCardsToDictionary();
    }

    private static void AssignCardNumbers()
    {
        for( int ii = 0; ii < _cardPrototypes.Count; ii++ )
        {
            _cardPrototypes[ ii ].cardNumber = ii;
        }
    }

    private static void AssignCardsToDictionary()
    {
        // Dictionary.Add throws on a repeated key, so every card name must be unique.
        _cardByNameDictionary = new Dictionary<string, CardData>();
        foreach( var card in _cardPrototypes )
        {
            _cardByNameDictionary.Add( card.name, card );
        }
    }

    public static CardData CardCloneByName( string cardPrototypeName )
    {
        // Checks the dictionary instead of the list, which works because the same call fills both.
        if( _cardByNameDictionary == null )
        {
            FillCardPrototypes();
        }
        // An unknown name logs an error and returns null instead of throwing, so callers must
        // check the result.
        if( _cardByNameDictionary.ContainsKey( cardPrototypeName ) )
        {
            return _cardByNameDictionary[ cardPrototypeName ].Clone();
        }
        else
        {
            Debug.LogError( "No card prototype with name: " + cardPrototypeName + " in FriendlyCards." );
        }
        return null;
    }
}
