/*
 * Represents one combatant. Stats come from an attached StatsBasedCharacter when there is one and
 * from private fields otherwise. Cards go from the deck into a shuffled library, then to the hand
 * through DrawCard, and out through PlayCard. A turn runs as the Act coroutine, which clears
 * hasActed and waits until PlayCard sets it again or the actor dies; CanPlayCard also needs
 * CombatManager.instance to name this actor as current. Effects over time are stacked by card name
 * and ticked by PerformEffectsOverTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CombatActor {
	public string name = "default";
	
	public StatsBasedCharacter character; // if this is not null, call character methods/fields when getting/setting stats
	
	public event Action<CardData> OnDrawCard;
	public event Action<CombatActor, CardData> OnPlayCard;
	public event Action<CardData> OnRemoveCardFromHand;
	public event Action<CombatActor, EffectOverTime> OnEffectOverTime;
	public event Action<int> OnDamage;
	public event Action OnDeath;
	public event Action<CombatActor> OnShuffleDeck;
	public event Action<CombatActor> OnNoCardsToPlay;

	private int _maxHitPoints = 10;
	
	public int experienceOnDefeat;
	public int goldOnDefeat;

	private CardData.Element _element;
	
	public int MaxHitPoints{ 
		get {
			if(character != null) {
				return character.currMaxHPs;
			}
			else {
				return _maxHitPoints;
			}}
	}

	public CardData.Element Element {
	get {
		if(character != null) {
			return character.element;
		}
		else {
			return _element;
		}
		}
	set {
		if(character != null) {
			character.element = value;
		}
		else {
			_element = value;
		}}
	}
	
	private int _remainingHitPoints;
	public int RemainingHitPoints {
		get {
			if(character != null) {
				return character.currHPs;
			}
			else {
				return _remainingHitPoints;
			}}
	set {
		if(character != null) {
			character.currHPs = value;
		}
		else {
			_remainingHitPoints = value;
		}}
	}
	public bool isAlive = true;
	public Deck deck { get; protected set;}
	public List<CardData> library = new List<CardData>();
	public List<CardData> hand = new List<CardData>();
	public List<EffectOverTime> effectsOverTime = new List<EffectOverTime>();
	
	private float _attackDamage = 5;
	private float _defense = 3;
	private float _magic = 5;
	private float _magicDefense = 5;
	private float _speed = 5;
	
	public float AttackDamage {
		get {
			if(character != null) {
				return character.currAtk;
			}
			else {
				return _attackDamage;
			}}
		// Also writes the private field, so a clone, which copies private fields and not the
		// character, gets the last value set.
		set {
			if(character != null) {
				character.currAtk = value;
			}
			_attackDamage = value;
		}
	}
	public float Defense {
		get {
			if(character != null) {
				return character.currDfs;
			}
			else {
				return _defense;
			}}
		set {
			if(character != null) {
				character.currDfs = value;
			}
			_defense = value;
		}
	}
	public float Magic {
		get {
			if(character != null) {
				return character.currMag;
			}
			else {
				return _magic;
			}}
		set {
			if(character != null) {
				character.currMag = value;
			}
			_magic = value;
		}
	}
	public float MagicDefense {
		get {
			if(character != null) {
				return character.currMDfs;
			}
			else {
				return _magicDefense;
			}}
		set {
			if(character != null) {
				character.currMDfs = value;
			}
			_magicDefense = value;
		}
	}
	public float Speed {
		get {
			if(character != null) {
				return character.currSpd;
			}
			else {
				return _speed;
			}}
		set {
			if(character != null) {
				character.currSpd = value;
			}
			_speed = value;
		}
	}
	
	public bool hasActed = true;
	
	public CombatActor(string name, int maxHitPoints, CardData.Element element = CardData.Element.None) {
		this.name = name;
		this._maxHitPoints = maxHitPoints;
		this._element = element;
		this._remainingHitPoints = maxHitPoints;
	}

	public CombatActor(string name, StatsBasedCharacter sbc) {
		this.name = name;
		character = sbc;
	}
	
	/// <summary>
	/// The copy starts at full hit points and has no character. It is given the source's Deck
	/// object itself, so its library holds the same CardData instances.
	/// </summary>
	public CombatActor(CombatActor source) {
		name = source.name;
		_maxHitPoints = source._maxHitPoints;
		_element = source._element;
		_remainingHitPoints = _maxHitPoints;
		_attackDamage = source._attackDamage;
		_defense = source._defense;
		_magic = source._magic;
		_magicDefense = source._magicDefense;
		_speed = source._speed;
		experienceOnDefeat = source.experienceOnDefeat;
		goldOnDefeat = source.goldOnDefeat;
		AssignDeck(source.deck);
	}
	
	public CombatActor Clone() {
		return new CombatActor(this);
	}
	
	/// <summary>
	/// Subtracts Defense for physical attacks and MagicDefense otherwise, truncates the result and
	/// clamps it to [0, damage]. For example, 6 damage against Defense 2 removes 4, and against
	/// Defense 9 removes 0. A lethal hit calls Die and does not raise OnDamage.
	/// </summary>
	public void TakeDamage(int damage, CardData.CardType cardType = CardData.CardType.PhysicalAttack) {
		int trueDamage = 0;
		if(cardType == CardData.CardType.PhysicalAttack) {
			trueDamage = (int)(damage - Defense);
		}
		else {
			trueDamage = (int)(damage - MagicDefense);
		}
		trueDamage = Mathf.Clamp(trueDamage, 0, damage);
		RemainingHitPoints -= trueDamage;
		Debug.Log("Took " + damage + " damage. I now have " + RemainingHitPoints + " hitpoints remaining.");
		if(RemainingHitPoints <= 0) {
			Die();
		}
		else {
			if(OnDamage != null) {
				OnDamage(trueDamage);
			}
		}
	}

	/// <summary>
	/// Clamps the result to [0, MaxHitPoints]: an actor at 8 of 10 healed by 5 ends at 10.
	/// </summary>
	public void Heal(int amount) {
		RemainingHitPoints += amount;
		RemainingHitPoints = Mathf.Clamp(RemainingHitPoints, 0, MaxHitPoints);
	}
	
	public void Die() {
		Debug.Log("CombatActor " + name + " died.");
		isAlive = false;
		effectsOverTime.Clear();
		if(OnDeath != null) {
			OnDeath();
		}
	}
	
	/// <summary>
	/// The library receives the deck's own CardData instances, not copies, and is shuffled; the
	/// hand is emptied.
	/// </summary>
	public void AssignDeck(Deck deck) {
		this.deck = deck;
		library.Clear();
		hand.Clear();
		foreach(CardData card in deck.cardsInDeck) {
			library.Add(card);
		}
		ShuffleLibrary();
	}
	
	/// <summary>
	/// Shares the list objects, so a draw or play by either actor changes both actors' library and
	/// hand.
	/// </summary>
	public void AssignSharedLibraryAndHand(CombatActor sourceActor) {
		library = sourceActor.library;
		hand = sourceActor.hand;
		deck = sourceActor.deck;
	}
	
	public void DrawCards(int amount) {
		for(int i = 0; i < amount;i++) {
			DrawCard();
		}
	}
	
	/// <summary>
	/// Takes the top card at index 0. On an empty library it returns false and does not reshuffle.
	/// </summary>
	public bool DrawCard() {
		if(library.Count < 1) {
			return false;
		}
		
		CardData newCard = library[0];
		hand.Add(newCard);
		library.Remove(newCard);
		
		if(OnDrawCard != null) {
			OnDrawCard(newCard);
		}
		return true;
	}
	
	/// <summary>
	/// Needs an open turn from Act and a passing CanPlayCard. The card leaves the hand before its
	/// immediate effect runs with this actor as source, and setting hasActed ends Act's wait loop.
	/// Played cards go back to the library only through ShuffleDeck.
	/// </summary>
	public bool PlayCard(CardData card) {
		if(hasActed) {
			return false;
		}
		if(!CanPlayCard(card)) {
			return false;
		}
		hand.Remove(card);

		if(OnRemoveCardFromHand != null) {
			OnRemoveCardFromHand(card);
		}
		if(card.immediateEffect != null) {
			card.immediateEffect(this, card);
		}
		if(OnPlayCard != null) {
			OnPlayCard(this, card);
		}
		hasActed = true;
		return true;
	}

	/// <summary>
	/// Example: a Fire card passes for the Fire-element Slime but fails for an actor of element
	/// None; cards of element None pass for every element.
	/// </summary>
	public bool CanPlayCard(CardData card) {
		if(!isAlive) {
			return false;
		}
		if(CombatManager.instance.currentActor != this) {
			return false;
		}
		if(card.element != CardData.Element.None) {
			if(card.element != Element) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so every pick is a valid index.
	/// </summary>
	private void ShuffleLibrary() {
		List<CardData> newLibraryList = new List<CardData>(library);
		library.Clear();
		while(newLibraryList.Count > 0) {
			CardData selectedCardData = newLibraryList[UnityEngine.Random.Range(0, newLibraryList.Count)];
			library.Add(selectedCardData);
			newLibraryList.Remove(selectedCardData);
		}
	}
	public void ShuffleDeck() {
		library.Clear();
		foreach(CardData card in deck.cardsInDeck) {
			library.Add(card);
			card.target = null;
		}
		ShuffleLibrary();

		if(OnShuffleDeck != null) {
			OnShuffleDeck(this);
		}
	}

	/// <summary>
	/// With no playable card in hand, hasActed is set back at once, so the loop below ends
	/// immediately. Otherwise the coroutine yields each frame until a card is played or the actor
	/// dies.
	/// </summary>
	public IEnumerator Act() {
		hasActed = false;
		if(NumberOfCardsToPlay() < 1) {
			Debug.Log("No valid cards for actor: " + name);
			hasActed = true;
			if(OnNoCardsToPlay != null) {
				OnNoCardsToPlay(this);
			}
		}
		while(!hasActed && isAlive) {
			yield return null;
		}
	}
	
	/// <summary>
	/// A card whose name is already active only adds its duration, and the first source actor is
	/// kept. For example, Poison with 1 turn left plus another 3-turn Poison gives 4. A new entry
	/// stores a clone of the card.
	/// </summary>
	public void AddEffectOverTime(CombatActor sourceActor, CardData card) {
		for(int i = 0; i < effectsOverTime.Count; i++) {
			if(effectsOverTime[i].card.name == card.name) {
				effectsOverTime[i].remainingTurns += card.effectDuration;
				return;
			}
		}
		EffectOverTime effect = new EffectOverTime(sourceActor, card.Clone(), card.effectDuration);
		effectsOverTime.Add(effect);
		if(OnDamage != null) {
			OnDamage(-1); // null effect
		}
	}

	public void PerformEffectsOverTime() {
		// Each delegate receives the effect's source actor and cloned card, not this actor. Every
		// effect counts down before any is removed.
		for(int i = 0; i < effectsOverTime.Count; i++) {
			EffectOverTime eot = effectsOverTime[i];
			eot.card.effectOverTime(eot.sourceActor, eot.card);
			if(OnEffectOverTime != null) {
				OnEffectOverTime(this, eot);
			}
			eot.remainingTurns--;
		}
		
		// Expired effects fire OnEndEffectOverTime and are removed; i-- keeps the next entry,
		// which shifts into slot i, from being skipped.
		for(int i = 0; i < effectsOverTime.Count; i++) {
			if(effectsOverTime[i].remainingTurns < 1) {
				EffectOverTime eot = effectsOverTime[i];
				if(eot.card.OnEndEffectOverTime != null) {
					eot.card.OnEndEffectOverTime(eot.sourceActor, eot.card);
				}
				effectsOverTime.RemoveAt(i);
				i--;
			}
		}
	}
	
	int NumberOfCardsToPlay() {
		int numberOfCardsToPlay = 0;
		foreach(CardData card in hand) {
			if(CanPlayCard(card)) {
				numberOfCardsToPlay++;
			}
		}
		return numberOfCardsToPlay;
	}
}
