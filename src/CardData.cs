/*
 * Holds one card's rules, effect delegates and current target. Its copy constructor and Clone let
 * every deck or effect entry own a separate copy of a shared prototype, while the effect delegates
 * themselves stay shared between copies.
 */
using UnityEngine;
using System;

public class CardData {
	public enum Element {
		None, Fire, Ice, Water, Air, Earth
	}
	
	public enum CardType {
		PhysicalAttack, Spell
	}
	
	public enum TargetType {
		Self, Enemy, Friendly, AllEnemies, AllFriendlies
	}
	
	public string name = "card"; // this name is used as the key in dictionaries to reference specific cardData prototypes
	public string cardText = "default";
	
	/// <summary>
	/// None makes the card playable by any actor; any other value limits CombatActor.CanPlayCard to
	/// actors of that element.
	/// </summary>
	public Element element;
	public int actionPointCost = 1;
	/// <summary>
	/// -1 means there is no copy limit; CardInventory gives such cards an unlimited count.
	/// </summary>
	public int maxInDeck = -1;
	public int cardNumber;
	
	public Action<CombatActor, CardData> immediateEffect;
	public Action<CombatActor, CardData> effectOverTime;
	/// <summary>
	/// The long constructor takes no value for this, so it is assigned after construction; the copy
	/// constructor carries it over, so clones keep it.
	/// </summary>
	public Action<CombatActor, CardData> OnEndEffectOverTime;
	public int effectDuration;
	public CardType cardType;
	
	/// <summary>
	/// This belongs to each copy; ShuffleDeck clears it on every card of the deck.
	/// </summary>
	public CombatActor target;
	public TargetType requiredTargetType;
	
	
	public CardData(string name, string cardText, TargetType requiredTargetType, Element element, int actionPointCost, int maxInDeck, int cardNumber, Action<CombatActor, CardData> immediateEffect,
		Action<CombatActor, CardData> effectOverTime, int effectDuration, CardType cardType) {
		this.name = name;
		this.cardText = cardText;
		this.element = element;
		this.actionPointCost = actionPointCost;
		this.maxInDeck = maxInDeck;
		this.cardNumber = cardNumber;
		this.immediateEffect = immediateEffect;
		this.effectOverTime = effectOverTime;
		this.effectDuration = effectDuration;
		this.cardType = cardType;
		this.requiredTargetType = requiredTargetType;
	}
	
	public CardData(CardData source) {
		name = source.name;
		cardText = source.cardText;
		element = source.element;
		actionPointCost = source.actionPointCost;
		maxInDeck = source.maxInDeck;
		cardNumber = source.cardNumber;
		immediateEffect = source.immediateEffect;
		effectOverTime = source.effectOverTime;
		effectDuration = source.effectDuration;
		cardType = source.cardType;
		requiredTargetType = source.requiredTargetType;
		OnEndEffectOverTime = source.OnEndEffectOverTime;
		target = source.target;
	}
	
	public CardData Clone() {
		return new CardData(this);
	}
}
