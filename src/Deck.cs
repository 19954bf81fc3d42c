/*
 * Holds an ordered list of card copies, each cloned by name from EnemyCards or FriendlyCards. It
 * counts copies by name, removes single copies, builds fixed starter and test lists, and writes a
 * semicolon-separated string that LoadFriendlyDeck reads back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Deck {
	public List<CardData> cardsInDeck;

	public Deck() {
		cardsInDeck = new List<CardData>();
	}
	
	/// <summary>
	/// Each copy is a separate clone, so per-copy state such as target stays independent.
	/// </summary>
	public void AddEnemyCardClonesByName(string name, int amount = 1) {
		for(int i = 0; i < amount; i++) {
			cardsInDeck.Add(EnemyCards.CardCloneByName(name));
		}
	}
	public void AddFriendlyCardClonesByName(string name, int amount = 1) {
		for(int i = 0; i < amount; i++) {
			cardsInDeck.Add(FriendlyCards.CardCloneByName(name));
		}
	}
	/// <summary>
	/// Builds 5 Attack, 2 Poison, 1 Firewall, 1 Heal party, 2 Heal ally, 2 Defend and 2 Shatter
	/// armor, for 15 cards.
	/// </summary>
	public static Deck CreateTestPlayerDeck() {
		Deck deck = new Deck();
		for(int i = 0; i < 5; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Attack"));
		}
		for(int i = 0; i < 2; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Poison"));
		}
		for(int i = 0; i < 1; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Firewall"));
		}
		for(int i = 0; i < 1; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Heal party"));
		}
		for(int i = 0; i < 2; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Heal ally"));
		}
		for(int i = 0; i < 2; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Defend"));
		}
		for(int i = 0; i < 2; i++) {
			deck.cardsInDeck.Add(FriendlyCards.CardCloneByName("Shatter armor"));
		}
		return deck;
	}
	
	/// <summary>
	/// Builds its own Attack and Poison cards here instead of reading EnemyCards, then adds 4 and 2
	/// clones, for 6 cards.
	/// </summary>
	public static Deck CreateTestEnemyDeck() {
		Deck deck = new Deck();
		
		CardData attackCard = new CardData("Attack", "Attack with your default weapon", CardData.TargetType.Friendly, CardData.Element.None, 1, -1, 0, CardActions.AttackPlayer, null, 0, CardData.CardType.PhysicalAttack);
		
		for(int i = 0; i < 4; i++) {
			deck.cardsInDeck.Add(attackCard.Clone());
		}
		
		CardData Poison = new CardData("Poison", "Damage over time.", CardData.TargetType.Friendly, CardData.Element.None, 1, -1, 0, CardActions.AddEffectOverTimeToPlayer, CardActions.DoDamageToSpecificPlayer, 3, CardData.CardType.Spell);
		for(int i = 0; i < 2; i++) {
			deck.cardsInDeck.Add(Poison.Clone());
		}
		
		return deck;
	}
	
	public int CopiesInDeckOfCard(string cardName) {
		int total = 0;
		for(int i = 0; i < cardsInDeck.Count; i++) {
			if(cardsInDeck[i].name == cardName) {
				total ++;
			}
		}
		return total;
	}
	
	public void AddCardToDeck(string cardName) {
		cardsInDeck.Add(FriendlyCards.CardCloneByName(cardName));
	}
	
	/// <summary>
	/// Removes only the first copy whose name matches; returns false when no copy matches.
	/// </summary>
	public bool RemoveCardFromDeck(string cardName) {
		if(CopiesInDeckOfCard(cardName) == 0) {
			return false;
		}
		
		for(int i = 0; i < cardsInDeck.Count; i++) {
			if(cardsInDeck[i].name == cardName) {
				cardsInDeck.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// For the default starter deck this gives Attack 10, Defend 4, Firewall 1.
	/// </summary>
	public Dictionary<string, int> GetCardsInDeckDictionary() {
		Dictionary<string, int> dict = new Dictionary<string, int>();
		foreach(CardData card in cardsInDeck) {
			if(dict.ContainsKey(card.name)) {
				dict[card.name]++;
			}
			else {
				dict.Add(card.name, 1);
			}
		}
		return dict;
	}
	
	/// <summary>
	/// Appends 15 cards without clearing the existing ones.
	/// </summary>
	public void AddDefaultFriendlyDeckCards() {
		for(int i = 0; i < 10; i++) {
			AddCardToDeck("Attack");
		}
		for(int i = 0; i < 4; i++) {
			AddCardToDeck("Defend");
		}
		AddCardToDeck("Firewall");
	}
	
	/// <summary>
	/// Replaces the current list, keeping the string's order and skipping the empty segment after
	/// the final ';', so "Attack;Defend;" gives 2 cards. Names are looked up only in FriendlyCards.
	/// </summary>
	public bool LoadFriendlyDeck(string deckString) {
		cardsInDeck.Clear();
		string[] split = deckString.Split(new char[] { ';' });
		foreach(string s in split) {
			if(s != string.Empty) {
				Debug.Log("Found card: " + s);
				cardsInDeck.Add(FriendlyCards.CardCloneByName(s));
			}
		}
		return true;
	}
	
	public string SaveFriendlyDeck() {
		string s = string.Empty;
		foreach(CardData card in cardsInDeck) {
			s += card.name + ";";
		}
		return s;
	}
}
