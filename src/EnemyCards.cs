/*
 * Builds the enemy card prototypes on first use, renumbers them by list position and indexes them
 * by name; CardCloneByName returns clones of them.
 */
using UnityEngine;
using System.Collections.Generic;
public static class EnemyCards {
	private static List<CardData> _cardPrototypes;

	public static List<CardData> CardPrototypes{ get{
			if(_cardPrototypes == null) {
				FillCardPrototypes();
			}
			return _cardPrototypes;
		} }
	private static void FillCardPrototypes() {
		_cardPrototypes = new List<CardData>();
		
		CardData attackCard = new CardData("Attack", "Attack with your default weapon", CardData.TargetType.Friendly, CardData.Element.None, 1, -1, 0, CardActions.AttackPlayer, null, 0, CardData.CardType.PhysicalAttack);
		_cardPrototypes.Add(attackCard);
		
		CardData fireCard = new CardData("Fire", "Fire damage", CardData.TargetType.Friendly, CardData.Element.Fire, 1, -1, 1, CardActions.AttackPlayer, null, 0, CardData.CardType.Spell);
		_cardPrototypes.Add(fireCard);
		
		CardData poisonCard = new CardData("Poison", "Poison one enemy. Deals damage over time.", CardData.TargetType.Friendly, CardData.Element.None, 1, 3, 2, CardActions.AddEffectOverTimeToPlayer, CardActions.DoDamageToSpecificPlayer, 3, CardData.CardType.Spell);
		_cardPrototypes.Add(poisonCard);

		// The lambda passes a fixed factor so the call fits the two-argument Action signature. The
		// per-turn delegate is CardActions.Skip, and the 3-turn duration sets when
		// OnEndEffectOverTime runs.
		CardData defenseCard = new CardData("Shatter armor", "Decreases defense for three turns.", CardData.TargetType.Friendly, CardData.Element.None, 2, 3, 2
			, (CombatActor actor, CardData card) => {CardActions.DecreaseFriendlyDefense(actor, card, 0.5f);}
			, CardActions.Skip, 3, CardData.CardType.Spell);
		// Assigned after construction because the constructor has no parameter for it; clones
		// carry it over.
		defenseCard.OnEndEffectOverTime = (CombatActor actor, CardData card) => {CardActions.DecreaseFriendlyDefense(actor, card, 2);};
		_cardPrototypes.Add(defenseCard);

		// Element Earth limits play to Earth actors such as the Forest Golem.
		CardData quakeCard = new CardData("Earthquake", "Damage all friendlies.", CardData.TargetType.AllFriendlies, CardData.Element.Earth, 2, 3, 2
			, (CombatActor actor, CardData card) => {CardActions.DoDamageToAllFriendlies(actor, card, 0.75f);}
			, null, 0, CardData.CardType.Spell);
		_cardPrototypes.Add(quakeCard);

		AssignCardNumbers();


		AssignCardsToDictionary();
	}
	/// <summary>
	/// Replaces the numbers given to the constructors with list positions: Attack 0, Fire 1, Poison
	/// 2, Shatter armor 3, Earthquake 4.
	/// </summary>
	private static void AssignCardNumbers() {
		for(int i = 0; i < _cardPrototypes.Count; i++) {
			CardPrototypes[i].cardNumber = i;
		}
	}
	
	private static Dictionary<string, CardData> _cardByNameDictionary;
	/// <summary>
	/// A repeated card name would make Dictionary.Add throw.
	/// </summary>
	private static void AssignCardsToDictionary() {
		_cardByNameDictionary = new Dictionary<string, CardData>();
		foreach(CardData card in _cardPrototypes) {
			_cardByNameDictionary.Add(card.name, card);
		}
	}
	/// <summary>
	/// An unknown name logs an error and returns null.
	/// </summary>
	public static CardData CardCloneByName(string cardPrototypeName) {
		if(_cardByNameDictionary == null) {
			FillCardPrototypes();
		}
		if(_cardByNameDictionary.ContainsKey(cardPrototypeName)) {
			return _cardByNameDictionary[cardPrototypeName].Clone();
		}
		Debug.LogError("No card prototype with name: " + cardPrototypeName + " in EnemyCards.");
		return null;
	}
}
